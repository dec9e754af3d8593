using UnityEngine;
using Soomla.Store;

namespace Sole {
	/// <summary>
	/// Small helpers shared by the scripts.
	/// </summary>
	public static class Useful {
		// The object and everything below it.
		public static void SetLayerRecursively (GameObject obj, int layer) {
			obj.layer = layer;
			foreach (Transform child in obj.transform) {
				SetLayerRecursively (child.gameObject, layer);
			}
		}

		public static void AddCurrency (int n) {
			StoreInventory.GiveItem ("game_currency_id", n);
		}

		public static GameObject PlayerDefault () {
			PlayerBehaviour player = Object.FindObjectOfType (typeof(PlayerBehaviour)) as PlayerBehaviour;
			return player.gameObject;
		}

		public static void AddHP (GameObject player, int n) {
			player.GetComponent<HealthScript> ().AddHP (n);
		}

		// Turns the given bool parameter on and every other bool parameter off.
		public static void AnimState (Animator animator, string state) {
			foreach (AnimatorControllerParameter p in animator.parameters) {
				if (p.type == AnimatorControllerParameterType.Bool) {
					animator.SetBool (p.name, false);
				}
			}
			animator.SetBool (state, true);
		}
	}
}
