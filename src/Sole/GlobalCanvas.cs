using UnityEngine;
using UnityEngine.UI;

namespace Sole {
	/// <summary>
	/// A canvas kept across scenes for toasts, message boxes and the how-to-play box. It is made
	/// on first use.
	/// </summary>
	public static class GlobalCanvas {
		private static GameObject canvas;

		private static Transform Canvas {
			get {
				if (canvas == null) {
					canvas = new GameObject ("GlobalCanvas");
					Object.DontDestroyOnLoad (canvas);
				}
				return canvas.transform;
			}
		}

		private static GameObject NewChild (string name, Transform parent) {
			GameObject obj = new GameObject (name);
			obj.transform.SetParent (parent, false);
			return obj;
		}

		// Gone after 2 seconds.
		public static void Toast (string text) {
			GameObject obj = NewChild ("Toast", Canvas);
			obj.AddComponent<Text> ().text = text;
			Object.Destroy (obj, 2);
		}

		// Not tagged "Box", so CloseBox leaves it; its OK button destroys it.
		public static void MessageBoxShow (string text) {
			GameObject box = NewChild ("MessageBox", Canvas);
			NewChild ("Text", box.transform).AddComponent<Text> ().text = text;
			NewChild ("OK", box.transform).AddComponent<Button> ().onClick.AddListener (() => {
				Object.Destroy (box);
			});
		}

		public static void HowtoPlayBoxShow (string path) {
			GameObject box = NewChild ("HowtoPlayBox", Canvas);
			box.tag = "Box";
			box.AddComponent<Image> ().sprite = Resources.Load<Sprite> (path);
			NewChild ("Close", box.transform).AddComponent<Button> ().onClick.AddListener (CloseBox);
		}

		// Hides every open box and lets game time run again.
		public static void CloseBox () {
			foreach (GameObject box in GameObject.FindGameObjectsWithTag ("Box")) {
				box.SetActive (false);
			}
			GameManager.FreezeGame (false);
		}
	}
}
