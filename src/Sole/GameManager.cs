using UnityEngine;
using UnityEngine.SceneManagement;
using Soomla;

namespace Sole {
	/// <summary>
	/// Scene changes, the combo counter, bonus drops and pausing.
	/// </summary>
	public static class GameManager {
		// Starts at the level stored under STARTLEVEL.
		public static void StartGame () {
			SceneManager.LoadScene ("GameLevel" + KeyValueStorage.GetValue ("STARTLEVEL"));
		}

		public static void Retry () {
			StartGame ();
		}

		public static void MenuScene () {
			SceneManager.LoadScene ("MenuScene");
		}

		public static void AddCombo () {
			PlayerPrefs.SetInt ("GAME_COMBO", PlayerPrefs.GetInt ("GAME_COMBO") + 1);
		}

		public static void ResetGameCombo () {
			PlayerPrefs.SetInt ("GAME_COMBO", 0);
		}

		// Each copy pays out in its own BonusScript.Start.
		public static void BonusItem (GameObject prefab, Vector3 position, int count) {
			for (int i = 0; i < count; i++) {
				Object.Instantiate (prefab, position, prefab.transform.rotation);
			}
		}

		public static void FreezeGame (bool freeze) {
			Time.timeScale = freeze ? 0 : 1;
		}
	}
}
