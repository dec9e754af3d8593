/*
 * Runs in Awake, before other scripts' Start methods read these values. It rewrites per-launch
 * settings in PlayerPrefs and the Soomla KeyValueStorage, fills first-run defaults, and
 * initializes OneSignal push notifications.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla;
using Soomla.Store;

public class FirstSetup : MonoBehaviour {
	void Awake () {		
		// The game name, share text and links are rewritten on every launch, so an edit here takes
		// effect on the next run.
		PlayerPrefs.SetString ("GAMENAME","Dragon Football");

		//==== FACEBOOK SHARE
		PlayerPrefs.SetString ("FACEBOOK_ID", "YOUR_FACEBOOK_ID");

		//share message, url with facebook
		PlayerPrefs.SetString ("URL_GAME_HTTP_ANDROID", "https://play.google.com/store/apps/details?id=com.dorvevio.dragonfootball");
		PlayerPrefs.SetString ("URL_GAME_HTTP_IOS", "https://itunes.apple.com/app/idYOUR_APPSTORE_ID");
		PlayerPrefs.SetString ("SHARE_MESS", "Android: https://play.google.com/store/apps/details?id=com.dorvevio.dragonfootball or IOS: https://itunes.apple.com/app/idYOUR_APPSTORE_ID");


		PlayerPrefs.SetString ("URL_GAME", "market://details?id=com.dorvevio.dragonfootball");

		PlayerPrefs.SetString ("URL_FACEBOOK_APP", "fb://page/YOUR_FACEBOOK_ID");
		PlayerPrefs.SetString ("URL_FACEBOOK", "https://www.facebook.com/dorvevio");
		PlayerPrefs.SetString ("URL_MYADS", "market://details?id=com.dorvevio.dkxx");

		PlayerPrefs.SetString ("SOCIAL_LOGIN", "GOOGLE");//SOCIAL_FB,SOCIAL_GOOGLE

		// Reset on every launch: HP goes to 2, last-level and total score to 0 in both stores,
		// start level to 1, and the session death count to 0.
		PlayerPrefs.SetInt ("PLAYERHP", 2);
		PlayerPrefs.SetFloat ("SCORELASTLEVEL", 0);
		KeyValueStorage.SetValue ("THANGSCORELASTLEVEL", "0");
		PlayerPrefs.SetFloat ("SCORETOTAL", 0);
		KeyValueStorage.SetValue ("THANGSCORETOTAL", "0");
		KeyValueStorage.SetValue ("STARTLEVEL", "1");
		PlayerPrefs.SetInt ("DEADCOUNTSESSION", 0);

		// HasKey guards keep a saved character, ball, lifetime death count and rating flag across
		// runs. Only a first launch gets Character0, Ball0 and zeros.
		if (!PlayerPrefs.HasKey ("SelectedCharacter")) {
			PlayerPrefs.SetString ("SelectedCharacter", "Character0");
		}

		if (!PlayerPrefs.HasKey ("SelectedBall")) {
			PlayerPrefs.SetString ("SelectedBall", "Ball0");
		}

		if (!PlayerPrefs.HasKey ("DEADCOUNT")) {
			PlayerPrefs.SetInt ("DEADCOUNT", 0);
		}
		if (!PlayerPrefs.HasKey ("ISRATE")) {
			PlayerPrefs.SetInt ("ISRATE", 0);
		}
		// Set to the string "true" on every launch.
		PlayerPrefs.SetString ("FIRSTLOADGAMESESSTION", "true");
		// HandleNotification is the callback for received notifications, and its body is empty.
		OneSignal.Init("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);
	}

	void Update()
	{
	
	}

	private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {
	}
}
