/*
 * Sets up the main menu when it starts: it switches to menu music, shows a small banner ad, and
 * may show one interstitial ad. The ad is chosen by comparing the session's death count with five
 * dash-separated values read from a store item's description. It then shows or hides the free-gift
 * object from the stored ISRATE flag, stores a random enemy skin, saves prefs, logs the screen to
 * analytics, and writes a label from another store item's description. StartGame only passes
 * control on to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Sole;
using Soomla.Store;
using System.Text.RegularExpressions;
using UnityEngine.Analytics;


public class MenuScreen : MonoBehaviour {
	public GameObject FreeGift;
	// Use this for initialization
	void Start () {
		SoundController.changeMusicSound ();
		Debug.Log ("Using: " + PlayerPrefs.GetString ("SelectedCharacter"));
			AdsController.ShowSmallBanner (AdsController.Provider.AdMod);

		// PlayerPrefs.GetInt returns 0 when the key has never been set, so a fresh session
		// compares "0" against the ad values.
		int deadCountSession = PlayerPrefs.GetInt ("DEADCOUNTSESSION");
		Debug.Log ("+++++++++++++++++++++++++++++++++"+deadCountSession);
		VirtualGood interstitialAdShow = (VirtualGood)StoreInfo.GetItemByItemId("InterstitialAdShow");
		string interstitialAdShowCounts = interstitialAdShow.Description;
		// The description needs at least five dash-separated parts for the indexing below, for
		// example "3-6-9-12-15" gives ad0="3" through ad4="15". The comparisons that follow are
		// exact string matches, so a part like " 3" would never match.
		string[] adCounts = Regex.Split (interstitialAdShowCounts, "-");
		string ad0 = adCounts [0];
		string ad1 = adCounts [1];
		string ad2 = adCounts [2]; 
		string ad3 = adCounts [3];
		string ad4 = adCounts [4];


		Debug.Log(";ad0="+ad0+";ad1="+ad1+";ad2="+ad2+";ad3="+ad3+";ad4="+ad4 );
		// The chain is else-if and every branch makes the same call, so at most one interstitial
		// is requested per Start.
		if(deadCountSession.ToString()==ad0)
		{
			Debug.Log("deadCountSession="+deadCountSession+"|| Show ad0");
			AdsController.ShowInterstitial(AdsController.Provider.ChartBoost, 0.3f, true);
		}
		else if(deadCountSession.ToString()==ad1)
		{
			Debug.Log("deadCountSession="+deadCountSession+"|| Show ad1");
			AdsController.ShowInterstitial(AdsController.Provider.ChartBoost, 0.3f, true);

		}
		else if(deadCountSession.ToString()==ad2)
		{
			Debug.Log("deadCountSession="+deadCountSession+"|| Show ad2");
			AdsController.ShowInterstitial(AdsController.Provider.ChartBoost, 0.3f, true);
		}
		else if(deadCountSession.ToString()==ad3)
		{
			Debug.Log("deadCountSession="+deadCountSession+"|| Show ad3");
			AdsController.ShowInterstitial(AdsController.Provider.ChartBoost, 0.3f, true);
		}
		else if(deadCountSession.ToString()==ad4)
		{
			Debug.Log("deadCountSession="+deadCountSession+"|| Show ad4");
			AdsController.ShowInterstitial(AdsController.Provider.ChartBoost, 0.3f, true);
		}


		// A value of 0, which includes an unset key, shows the free gift. Any other value hides
		// it.
		if(PlayerPrefs.GetInt("ISRATE")==0)
		{
			FreeGift.SetActive(true);
		}
		else
		{
			FreeGift.SetActive(false);
		}
		ChooseEnemySkin ();
		// This flushes the ENEMYSKIN value that ChooseEnemySkin has just written.
		PlayerPrefs.Save ();

		if (GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogScreen("MenuScene");
		}
		Analytics.CustomEvent("MenuScene", new Dictionary<string, object>
			{
				{ "UserAtMenuScene", "MenuScene" }
			});
		VirtualGood osChecker = (VirtualGood)StoreInfo.GetItemByItemId ("OSChecker");
		// The label exists only in some scenes, so it is looked up first and written only when
		// found.
		if (GameObject.Find("OSChecker")!=null) {
			GameObject.Find("OSChecker").GetComponent<Text>().text="RenneNo-"+ osChecker.Description;
		}
	}

	// Update is called once per frame
	void Update () {
	}
	
	public void StartGame(){
		GameManager.StartGame ();
	}

	void ChooseEnemySkin() {
		
		// The integer overload of Random.Range excludes its upper bound, so the skin is always 0
		// or 1.
		int enemyRandom=Random.Range(0, 2);

		PlayerPrefs.SetInt("ENEMYSKIN", enemyRandom);
		Debug.Log ("ENEMYSKIN=" + enemyRandom);
	}

}
