// Stand-in for the Google Analytics plugin, not its code: screens are written to the log, nothing is sent.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour {
	public static GoogleAnalytics instance;

	void Awake() {
		instance = this;
	}

	public void LogScreen(string title) {
		Debug.Log("[analytics] screen: " + title);
	}
}
