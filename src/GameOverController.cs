/*
 * Fills the game-over panel at the end of a run. Start wires the Retry button. SetGameOver, called
 * by the level controller when the panel first appears, updates the stored best score and shows
 * the final and best scores. It also picks an award by the level reached, logs an analytics event
 * and counts deaths.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Analytics;
using System.Collections.Generic;
using Soomla;

public class GameOverController : MonoBehaviour
{

    public Text finalScore;
    public Text bestScore;
    public GameObject Award;
    public Sprite AwardHangC;
    public Sprite AwardHangB;
    public Sprite AwardHangA;



    // Use this for initialization
    void Start()
    {
        Button retryBtn = transform.Find("WoodPalate/Retry").GetComponent<Button>();
        retryBtn.onClick.AddListener(() =>
        {
			Sole.GameManager.Retry();
        });

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetGameOver(float scoreInGame, int gameLevelToShowAward)
    {
        if (!PlayerPrefs.HasKey("BESTSCORE")) //If we didn't have thanh PlayerPref[BESTSCORE], it' will automatically get = 0
        {
            PlayerPrefs.SetFloat("BESTSCORE", 0);
        }

        if (KeyValueStorage.GetValue("THANGBESTSCORE") == null || KeyValueStorage.GetValue("THANGBESTSCORE") == string.Empty)
        {
            KeyValueStorage.SetValue("THANGBESTSCORE", "0");
        }
        // The score is compared with the key-value copy of the best score and replaces it only
        // when strictly higher; the PlayerPrefs copy is written at the same time.
        if (scoreInGame > float.Parse(KeyValueStorage.GetValue("THANGBESTSCORE")))
        {
            PlayerPrefs.SetFloat("BESTSCORE", scoreInGame);
            KeyValueStorage.SetValue("THANGBESTSCORE", scoreInGame.ToString());
        }


        finalScore.text = scoreInGame.ToString() + "m";
        bestScore.text = KeyValueStorage.GetValue("THANGBESTSCORE") + "m";



        KeyValueStorage.SetValue("BESTLEVEL", gameLevelToShowAward.ToString()); //this key will be contain BestLevelForAward and send to AwardController	

        //GA - Level, Score
        Analytics.CustomEvent("GameOver", new Dictionary<string, object>
        {
            { "score-t-keyvaluestore", float.Parse(KeyValueStorage.GetValue("THANGSCORELASTLEVEL"))},
            { "score-t-playerprefs", PlayerPrefs.GetFloat("SCORE") },
            { "GameLevel-t",  SceneManager.GetActiveScene().name }
        });



        // Award bands by level: below 3 hides the award, 3 to 7 shows C, 8 to 12 shows B, and 13
        // and up shows A. For example, level 10 shows AwardHangB.
        if(gameLevelToShowAward>=3 && gameLevelToShowAward<8)
        { Award.GetComponent<Image>().sprite = AwardHangC; }
        else 
		if(gameLevelToShowAward>=8 && gameLevelToShowAward<13)
        { Award.GetComponent<Image>().sprite = AwardHangB; }
        else
		if(gameLevelToShowAward>=13)
        	{ Award.GetComponent<Image>().sprite = AwardHangA; }
        else
			{Award.SetActive(false);}

        // DEADCOUNT and DEADCOUNTSESSION each go up by one per call; a missing key reads as 0.
        int deathCount = PlayerPrefs.GetInt("DEADCOUNT");
        deathCount += 1;
        PlayerPrefs.SetInt("DEADCOUNT", deathCount);

        int deathCountSession = PlayerPrefs.GetInt("DEADCOUNTSESSION");
        deathCountSession += 1;
        PlayerPrefs.SetInt("DEADCOUNTSESSION", deathCountSession);

        
		KeyValueStorage.SetValue("STARTLEVEL","1");
    }

    public void HideGameOver()
    {
        gameObject.SetActive(false);
    }


}
