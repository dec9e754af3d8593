/*
 * Runs one level scene of a side-scrolling run and carries the run from scene to scene. Start
 * resets the combo and calls NewLevelSetup. NewLevelSetup caches scene objects, reads the level
 * number from the scene name and the carried score from key-value storage. It then resets the
 * whole run on GameLevel1, ends it on GameLevel17, or otherwise restores the saved HP and starts
 * the level. Update shows the score every frame, recomputing it from the player's x position only
 * while INGAME. goToNextLevel saves the current score before loading the next scene, which reads
 * it back as ScoreLastLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using System.Text.RegularExpressions;
using UnityEngine.UI;


using Soomla;
using Soomla.Store;
using Soomla.Profile;
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set by goToWaiting, goToInGame, StartGame and GoToGameOver; Update switches on it every
    /// frame.
    /// </summary>
    private GameStates currentState;
    private float Score;
    /// <summary>
    /// Distance carried from earlier levels, read in NewLevelSetup from "THANGSCORELASTLEVEL". It
    /// is added to this level's distance so the shown score keeps growing across scenes.
    /// </summary>
    private float ScoreLastLevel;
    public int ScoreSubmit;
    private PlayerBehaviour playerBehaviour;
    private CameraController cameraController;
    private GameObject GameOver;
    private GameObject Continue;
    private GameObject Ready;
    private GameObject PlayerButtonController;

    private Text ScoreGame;

    private int gameLevel = 1;
    /// <summary>
    /// Seconds since GoToGameOver; it is reset there so the panel appears about one second after
    /// each game over.
    /// </summary>
    private float currentTimeToPopUpScoreSum; //Lượng thời gian đếm đến popGameOver hiện ra

    public int DeadCount; //Số Lần Chết nè
    public int countdown;
    private Vector3 startPosition;
    private Text countDownText;


    // Use this for initialization
    void Start()
    {
        Sole.AdsController.HideSmallBanner();
        Sole.GameManager.ResetGameCombo();
        NewLevelSetup();


    }

    // Update is called once per frame
    void Update()
    {

        switch (currentState)
        {
            case GameStates.READY:
                ScoreGame.text = Score.ToString() + "m";
                break;

            case GameStates.WAITING:
                ScoreGame.text = Score.ToString() + "m";
                break;

            case GameStates.INGAME:
                AddScore();
                ScoreGame.text = Score.ToString() + "m";
                break;

            // Once more than a second has passed and the panel is still hidden, the panel is shown
            // and filled. It happens only once, because activeSelf is then true and the check
            // fails.
            case GameStates.GAMEOVER:
                currentTimeToPopUpScoreSum += Time.deltaTime;
                if (currentTimeToPopUpScoreSum > 1 && GameOver.activeSelf == false)
				{ 
					GameOver.SetActive (true); 
					GameOver.GetComponent<GameOverController> ().SetGameOver (Score, gameLevel); 
				}
         

                break;
        }




    }

    public void AddScore() // Tính khoảng cách trong game
    {
        if (playerBehaviour != null)
        {
            // Score is the run total. For example, a player at x 120.456 with ScoreLastLevel 300
            // and startPosition.x 0 gives 420.456, which is rounded below to 420.46.
            Score = playerBehaviour.transform.position.x - startPosition.x + ScoreLastLevel;

            // While the player is left of x 0, only the carried score is shown, so this level adds
            // nothing instead of subtracting.
            if (playerBehaviour.transform.position.x < 0)//Fix lỗi Score = 0 (k dc âm) hihi :P
            { Score = ScoreLastLevel; }

            Score = (float)Math.Round(Score, 2); // Làm tròn đến độ chính xác thớ 2

        }
    }

    public GameStates GetCurrentState()
    {

        return currentState;
    }

    public void Retry() // Chơi Lại
    {
        Sole.GameManager.MenuScene();

    }

    public void ShowBuyLifeBox()
    {
        Continue.SetActive(true);
    }

    /// <summary>
    /// Restarts the popup timer, so Update waits another second before showing the panel, and saves
    /// the score as the run total in both stores.
    /// </summary>
    public void GoToGameOver()
    {

        currentState = GameStates.GAMEOVER;
        currentTimeToPopUpScoreSum = 0;

        PlayerPrefs.SetFloat("SCORETOTAL", Score);
        KeyValueStorage.SetValue("THANGSCORETOTAL", Score.ToString());
    }

    public void StartGame() // Chơi Mới
    {

        currentState = GameStates.WAITING;
        Score = 0;

    }

    public void goToWaiting()
    {
        currentState = GameStates.WAITING;
    }

    public void goToInGame()
    {
        currentState = GameStates.INGAME;
        Debug.Log("INGAME");
    }


    /// <summary>
    /// Saves the score as the carried value, then loads the next numbered scene. From level 4, for
    /// example, it loads "GameLevel5", whose NewLevelSetup reads the stored score back as
    /// ScoreLastLevel.
    /// </summary>
    public void goToNextLevel()
    {
        gameLevel++;

        PlayerPrefs.SetFloat("SCORELASTLEVEL", Score);

        KeyValueStorage.SetValue("THANGSCORELASTLEVEL", Score.ToString());
        Application.LoadLevel("GameLevel" + gameLevel);
        Debug.Log("---------------LoadLevel" + gameLevel);

    }

    private void NewLevelSetup()
    {

        playerBehaviour = FindObjectOfType(typeof(PlayerBehaviour)) as PlayerBehaviour;
        cameraController = FindObjectOfType(typeof(CameraController)) as CameraController;

        PlayerButtonController = GameObject.Find("Canvas/InGame/ButtonControlPlayer");

        // GameObject.Find only returns active objects, so the GameOver and Continue panels must be
        // active when the scene loads; each is hidden right after it is found.
        GameOver = GameObject.Find("Canvas/GameOver");
        GameOver.SetActive(false);

        Continue = GameObject.Find("Canvas/Continue");
        Continue.SetActive(false);

        Ready = GameObject.Find("Canvas/Ready");

        //current GameLevel
        string StrGameLevel = SceneManager.GetActiveScene().name;
        // Gets the level number from the scene name. "GameLevel5" splits into "" and "5"; the
        // empty part fails TryParse, so gameLevel becomes 5. A name with no number leaves
        // gameLevel unchanged.
        string[] levelNameParts = Regex.Split(StrGameLevel, "GameLevel");
        foreach (string thisNumber in levelNameParts)
        {
            int valueInt;
            if (int.TryParse(thisNumber, out valueInt))
            {
                gameLevel = valueInt;
                Debug.Log("----------------------current Level:" + valueInt);
            }
        }


        // Writes "0" when the key is missing or empty, so float.Parse below always has a number to
        // read.
        if (KeyValueStorage.GetValue("THANGSCORELASTLEVEL") == null || KeyValueStorage.GetValue("THANGSCORELASTLEVEL") == string.Empty)
        {
            KeyValueStorage.SetValue("THANGSCORELASTLEVEL", "0");
        }
        ScoreLastLevel = float.Parse(KeyValueStorage.GetValue("THANGSCORELASTLEVEL"));

        ScoreGame = GameObject.Find("ScoreInGame").GetComponent<Text>();
        countDownText = GameObject.Find("CountDownNumber").GetComponent<Text>();


        // GameLevel1 starts a fresh run, GameLevel17 ends the run with the carried score without
        // playing, and every other scene continues the run.
        if (SceneManager.GetActiveScene().name == "GameLevel1")
        {
            Debug.Log("GameLevel1 - resetGame");
            ResetGame();
            StartCoroutine(GetReady());

        }
        else if (SceneManager.GetActiveScene().name == "GameLevel17")
        {
            Debug.Log("GameLevel17 - finish Game");
            Score = ScoreLastLevel;
            GoToGameOver();
            StartCoroutine(FinishGame());

        }
        else
        {
            // PlayerPrefs returns 0 for a missing PLAYERHP. Values above 5 are cut to 5 and saved
            // back before being applied to the player's HealthScript.
            int HP = PlayerPrefs.GetInt("PLAYERHP");
			if (HP > 5) { HP = 5; PlayerPrefs.SetInt ("PLAYERHP", HP); Debug.Log( "HP lon hon 5 => doi sang hp =" +  PlayerPrefs.GetInt ("PLAYERHP") ); }
            playerBehaviour.GetComponent<HealthScript>().setupHP(HP);
			Debug.Log( "1111setup Player HP=" +  PlayerPrefs.GetInt ("PLAYERHP") );
            StartCoroutine(StartLevel());

        }

    }

    /// <summary>
    /// Clears all run progress in both stores and allows one life purchase. PLAYERHP is written as
    /// 2 here, but ResetLife at the end writes it again, so the saved HP ends up as the player's
    /// hpOriginal.
    /// </summary>
    public void ResetGame() {
        KeyValueStorage.SetValue("CANBUYLIFETIMES", "1");

        PlayerPrefs.SetInt("PLAYERHP", 2);
		Debug.Log( "aaaaaaasetup Player HP=" +  PlayerPrefs.GetInt ("PLAYERHP") );
        PlayerPrefs.SetFloat("SCORELASTLEVEL", 0);
        KeyValueStorage.SetValue("THANGSCORELASTLEVEL", "0");
        PlayerPrefs.SetFloat("SCORETOTAL", 0);
        KeyValueStorage.SetValue("THANGSCORETOTAL", "0");
        gameLevel = 1;
        ScoreLastLevel = 0;
        Score = 0;
		Sole.GameManager.ResetGameCombo();

        playerBehaviour.GetComponent<HealthScript>().ResetLife();
		Debug.Log( "22222setup Player HP=" +  PlayerPrefs.GetInt ("PLAYERHP") );
    }

    /// <summary>
    /// Intro for the first level. Controls stay off and scrolling stays stopped through READY, 3,
    /// 2, 1 and GO!, each shown for 0.5 seconds, with one more second when a happy star is used.
    /// After that, running starts, the state becomes INGAME and the controls return.
    /// </summary>
    private IEnumerator GetReady()
    {
		Sole.GameManager.ResetGameCombo();
		SoundController.changeInGameSound();
        PlayerButtonController.SetActive(false);
        playerBehaviour.gameObject.GetComponent<ScrollingScript>().DeadSpeed();
        // A pending happy star moves the player ahead to x 300 and clears the flag so it applies
        // only once. It also spawns the star prefab when that resource exists.
        if (KeyValueStorage.GetValue("USINGHAPPYSTAR") == "1")
        {
			playerBehaviour.transform.position = new Vector3(300, playerBehaviour.transform.position.y, playerBehaviour.transform.position.z);
			KeyValueStorage.SetValue("USINGHAPPYSTAR","0");

			if (Resources.Load("Prefaps/HappyStar") != null) {
				GameObject happyStar = (GameObject)Resources.Load ("Prefaps/HappyStar");
				Instantiate (happyStar, playerBehaviour.transform.position, transform.rotation);
			}

            yield return new WaitForSeconds(1);
        }
        // When the player cannot afford the "MoreHP" item, the Ready popup is hidden and a toast
        // shows the item's price, taken from its virtual-currency purchase amount.
        if (!StoreInventory.CanAfford("MoreHP"))
        
        {
            Ready.SetActive(false);
            VirtualGood myVG = StoreInfo.GetItemByItemId("MoreHP") as VirtualGood;
            PurchaseWithVirtualItem pwvi = myVG.PurchaseType as PurchaseWithVirtualItem;
            int priceOfVG = pwvi.Amount;
            Sole.GlobalCanvas.Toast (priceOfVG+ " gold to buy 1 more HP. Buy gold in Store" );
        }

        countDownText.text = "READY";
        yield return new WaitForSeconds(0.5f);
        Sole.GlobalCanvas.HowtoPlayBoxShow("Guide/" +PlayerPrefs.GetString("BASEDCHARACTER"));

        Sole.GameManager.FreezeGame(true);
        yield return new WaitForSeconds(0.5f);

        countDownText.text = "3";
        SoundController.PlaySound(soundsGame.countdown);
        yield return new WaitForSeconds(0.5f);

        countDownText.text = "2";
        SoundController.PlaySound(soundsGame.countdown);
        yield return new WaitForSeconds(0.5f);

        countDownText.text = "1";
        SoundController.PlaySound(soundsGame.countdown);
        yield return new WaitForSeconds(0.5f);



        countDownText.text = "GO!";
        SoundController.PlaySound(soundsGame.go);
        yield return new WaitForSeconds(0.5f);

        playerBehaviour.StartRun();
        goToInGame();
        countDownText.gameObject.SetActive(false);
        Sole.Useful.AnimState(playerBehaviour.GetComponent<Animator>(), "isRun");

        Animator OngRua = GameObject.Find("OngRua").GetComponent<Animator>();
        Sole.Useful.AnimState(OngRua, "isOff");

        HideReadyPopUp();
        PlayerButtonController.SetActive(true);

    }

    public void HideReadyPopUp()
    {
        if (Ready.activeSelf)
        {
            Ready.SetActive(false);
        }


    }

    /// <summary>
    /// Intro for later levels, with no countdown. The player plays its start animation while
    /// scrolling at 130 percent for one second. Then the camera target resets and running and
    /// INGAME begin, and the controls are enabled one second later.
    /// </summary>
    private IEnumerator StartLevel()
    {
        PlayerButtonController.SetActive(false); // Off nút bấm kiểm soát player trước
        Sole.Useful.AnimState(playerBehaviour.GetComponent<Animator>(), "isStartLevel");

        Ready.SetActive(false);
        countDownText.gameObject.SetActive(false);

        playerBehaviour.gameObject.GetComponent<ScrollingScript>().SpeedPercent(130);
        yield return new WaitForSeconds(1);
        cameraController.ResetDefaultTarget();

        playerBehaviour.StartRun();
        goToInGame();
        Sole.Useful.AnimState(playerBehaviour.GetComponent<Animator>(), "isRun");
        yield return new WaitForSeconds(1f);
        PlayerButtonController.SetActive(true);

    }

    /// <summary>
    /// Turns off the controls and stops the player, then shows the closing message after one
    /// second. GoToGameOver was already called, so Update also brings up the game-over panel.
    /// </summary>
    private IEnumerator FinishGame()
    {
        PlayerButtonController.SetActive(false); // Off nút bấm kiểm soát player trước
        Ready.SetActive(false);
        countDownText.gameObject.SetActive(false);
        playerBehaviour.gameObject.GetComponent<ScrollingScript>().DeadSpeed();
        yield return new WaitForSeconds(1f);
        Sole.GlobalCanvas.MessageBoxShow("Unbelievable !!! You are really SuperStar. Don't remove this game, new levels are going to be updated very soon!");

    }



}
