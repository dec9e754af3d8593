using System.Collections.Generic;
using System.IO;
using System.Linq;
using Soomla;
using Soomla.Store;
using Soomla.Store.ValmeraAssets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu and a level played through: start, menu, countdown, run, controls, hits, death and the shot.</summary>
public class PlayTests : GameTest
{
	static PlayerBehaviour Player => One<PlayerBehaviour>();
	static HealthScript Health => Player.GetComponent<HealthScript>();
	static GameStates State => One<GameController>().GetCurrentState();
	static int Gold => StoreInventory.GetItemBalance(ValmeraStoreAssets.GOLD_ID);
	static GameObject Control => Find("Canvas/InGame/ButtonControlPlayer");
	static float Meters => float.Parse(Text("ScoreInGame").TrimEnd('m'));
	static int Count(string line) => Host.Log.Count(l => l.Contains(line));
	static bool Shown(string path) => GameObject.Find(path) != null;
	static GameObject Child(string parent, string path) => Find(parent).transform.Find(path).gameObject;
	static void Place(GameObject g, float x) => g.transform.position = new Vector3(x, 0, 0);
	static void RunUntil(System.Func<bool> done, int frames = 300)
	{
		for (int i = 0; i < frames && !done(); i++) Host.RunFrames(1);
		Assert.True(done(), "condition not reached");
	}

	[Fact]
	public void StartSetsFirstRunValuesStartsStoreAndSignsInOnce()
	{
		Host.LoadScene("MenuScene");
		Assert.Equal("Character0", PlayerPrefs.GetString("SelectedCharacter"));
		Assert.Equal("1", KeyValueStorage.GetValue("STARTLEVEL"));
		Assert.Equal(2, PlayerPrefs.GetInt("PLAYERHP"));
		Assert.Equal("More Life", StoreInfo.GetItemByItemId("MoreLife").Name);
		Assert.True(One<InstallSoomla>().isSoomlaStoreInitialized);
		Assert.Equal("1", KeyValueStorage.GetValue("FIRSTLOGIN"));
		Host.LoadScene("MenuScene");
		Assert.Equal(1, Count("onLoginStarted----provider:GOOGLE"));
		Assert.Equal(1, Count("onLoginCancelled----provider:GOOGLE"));
		Assert.Equal(1, Count("Soomla Store has finished"));
	}

	[Fact]
	public void MenuPlaysMusicAndBannerShowsGiftSkinAndLabelAndStartsLevelOne()
	{
		Host.LoadScene("MenuScene");
		Assert.True(Logged("[audio] music music"));
		Assert.True(Logged("[ads] banner AdMod"));
		Assert.True(Shown("Canvas/FreeGift"));
		Assert.InRange(PlayerPrefs.GetInt("ENEMYSKIN", -1), 0, 1);
		Assert.Equal("RenneNo-1", Text("OSChecker"));
		PlayerPrefs.SetInt("ISRATE", 1);
		Host.LoadScene("MenuScene");
		Assert.False(One<MenuScreen>().FreeGift.activeSelf);
		Click("Start");
		Host.RunFrames(1);
		Assert.Equal("GameLevel1", Host.SceneName);
	}

	[Fact]
	public void SavedGameLastsToTheNextLaunchAndAFreshFolderStartsEmpty()
	{
		string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		try
		{
			Launch(Path.Combine(root, "a"));
			StoreInventory.GiveItem(ValmeraStoreAssets.GOLD_ID, 58);
			PlayerPrefs.SetString("SelectedBall", "Ball1");
			PlayerPrefs.Save();
			Launch(Path.Combine(root, "a"));
			Assert.Equal(58, Gold);
			Assert.Equal("Ball1", PlayerPrefs.GetString("SelectedBall"));
			Assert.Equal("1", KeyValueStorage.GetValue("FIRSTLOGIN"));
			Assert.False(Logged("onLoginStarted"));
			Launch(Path.Combine(root, "b"));
			Assert.Equal(0, Gold);
			Assert.Equal("Ball0", PlayerPrefs.GetString("SelectedBall"));
			Assert.True(Logged("onLoginStarted"));
		}
		finally
		{
			Directory.Delete(root, true);
		}
	}

	[Fact]
	public void InterstitialShowsOnTheMenuAfterTheThirdGameOverOfTheSession()
	{
		for (int deaths = 1; deaths <= 3; deaths++)
		{
			PlayFirstLevel();
			RunUntil(() => Shown("Canvas/GameOver"), 600);
			Click("GameOver/WoodPalate/Menu");
			Host.RunFrames(2);
			Assert.Equal("MenuScene", Host.SceneName);
			Assert.Equal(deaths == 3, Logged("[ads] interstitial"));
		}
	}

	[Fact]
	public void FirstLevelResetsRunCountsDownBehindGuideAndToastsHpPrice()
	{
		Host.LoadScene("MenuScene");
		PlayerPrefs.SetInt("PLAYERHP", 9);
		PlayerPrefs.SetInt("GAME_COMBO", 30);
		KeyValueStorage.SetValue("CANBUYLIFETIMES", "0");
		Click("Start");
		Host.RunFrames(2);
		Assert.Equal(2, PlayerPrefs.GetInt("PLAYERHP"));
		Assert.Equal(0, PlayerPrefs.GetInt("GAME_COMBO"));
		Assert.Equal("1", KeyValueStorage.GetValue("CANBUYLIFETIMES"));
		Assert.Equal("READY", Text("CountDownNumber"));
		Assert.Equal("5 gold to buy 1 more HP. Buy gold in Store", Text("GlobalCanvas/Toast"));
		Assert.False(Shown("Canvas/Ready"));
		Host.RunSeconds(2);
		Assert.True(Shown("HowtoPlayBox"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("READY", Text("CountDownNumber"));
		Assert.False(Shown("ButtonControlPlayer"));
		Text count = Find("CountDownNumber").GetComponent<Text>();
		Click("HowtoPlayBox/Close");
		var seen = new List<string> { count.text };
		for (int i = 0; i < 200 && State != GameStates.INGAME; i++)
		{
			Host.RunFrames(1);
			if (seen.Last() != count.text) seen.Add(count.text);
		}
		Assert.Equal(new[] { "READY", "3", "2", "1", "GO!" }, seen);
		Assert.Equal(GameStates.INGAME, State);
		Assert.True(Shown("ButtonControlPlayer"));
	}

	[Fact]
	public void LaterLevelCapsHpCarriesScoreAndStartsAtOnce()
	{
		Host.LoadScene("MenuScene");
		PlayerPrefs.SetInt("PLAYERHP", 7);
		KeyValueStorage.SetValue("THANGSCORELASTLEVEL", "100");
		Host.LoadScene("GameLevel2");
		Assert.Equal(5, Health.hp);
		Assert.Equal(5, PlayerPrefs.GetInt("PLAYERHP"));
		Assert.False(Shown("CountDownNumber"));
		Host.RunSeconds(1.1f);
		Assert.Equal(GameStates.INGAME, State);
		Assert.False(Shown("HowtoPlayBox"));
		Assert.True(Meters >= 100);
	}

	[Fact]
	public void Level17EndsTheGameWithItsMessageAndTheCarriedScore()
	{
		Host.LoadScene("MenuScene");
		KeyValueStorage.SetValue("THANGSCORELASTLEVEL", "160");
		Host.LoadScene("GameLevel17");
		Assert.Equal(GameStates.GAMEOVER, State);
		Host.RunSeconds(1.1f);
		Assert.StartsWith("Unbelievable !!!", Text("GlobalCanvas/MessageBox/Text"));
		Assert.Equal("160m", Text("Canvas/GameOver/WoodPalate/FinalScore"));
		Assert.Equal("160m", Text("Canvas/GameOver/WoodPalate/BestScore"));
	}

	[Fact]
	public void RunningShowsTheDistanceAndCombosRaiseTheSpeed()
	{
		PlayFirstLevel();
		ScrollingScript run = Player.GetComponent<ScrollingScript>();
		float start = Meters;
		Host.RunSeconds(1);
		Assert.InRange(Meters - start, 9.5f, 10.5f);
		Assert.InRange(Meters, Player.transform.position.x - 0.3f, Player.transform.position.x + 0.3f);
		Assert.Equal(10, run.speed.x);
		PlayerPrefs.SetInt("GAME_COMBO", 20);
		Host.RunFrames(3);
		Assert.Equal(11, run.speed.x, 3);
		PlayerPrefs.SetInt("GAME_COMBO", 50);
		Host.RunFrames(1);
		Assert.Equal(11.3f, run.speed.x, 3);
	}

	[Fact]
	public void PressJumpsReleaseCutsPressInAirSlidesAndLandingResets()
	{
		PlayFirstLevel();
		Rigidbody2D body = Player.GetComponent<Rigidbody2D>();
		Transform fire = Player.transform.Find("Character/Body/UpperBody/Equip/Fire/FireImg");
		Host.PointerDown(Control);
		Host.RunFrames(5);
		Assert.True(Player.transform.position.y > 1 && body.velocity.y > 0);
		Assert.Equal(1, Count("[audio] jump"));
		Host.PointerUp(Control);
		Assert.Equal(0, body.velocity.y);
		Host.PointerDown(Control);
		Assert.Equal(0.1f, body.gravityScale);
		Host.RunSeconds(0.5f);
		Assert.InRange(fire.localScale.x, 0.7f, 0.8f);
		Assert.True(Player.transform.position.y > 1);
		Host.PointerUp(Control);
		Host.RunSeconds(0.5f);
		Assert.Equal(0, Player.transform.position.y, 2);
		Assert.Equal(5, body.gravityScale);
		Host.PointerDown(Control);
		Host.RunFrames(2);
		Assert.Equal(2, Count("[audio] jump"));
		Assert.True(body.velocity.y > 0);
	}

	[Fact]
	public void AnEnemyCostsHpWithSafeModeAndDiesFromTheHit()
	{
		PlayFirstLevel();
		GameObject enemy = Find("Enemy");
		RunUntil(() => Health.hp < 2);
		Assert.True(Shown("Canvas/InGame/Game/Hurt"));
		Assert.True(enemy.GetComponent<HealthScript>().isDead);
		GameObject runner = Find("EnemyRunner");
		Place(runner, Player.transform.position.x + 1);
		Host.RunFrames(3);
		Assert.True(runner.GetComponent<HealthScript>().isDead);
		Assert.Equal(1, Health.hp);
		Host.RunSeconds(1.6f);
		Assert.False(Shown("Canvas/InGame/Game/Hurt"));
	}

	[Fact]
	public void PassingAnEnemyAliveCountsAComboAndTouchingOneResetsIt()
	{
		PlayFirstLevel();
		Place(Player.gameObject, 20);
		Host.PointerDown(Control);
		Host.RunSeconds(1);
		Assert.Equal(1, PlayerPrefs.GetInt("GAME_COMBO"));
		Assert.True(Logged("Combo:1"));
		Assert.Equal(2, Health.hp);
		RunUntil(() => Health.hp < 2);
		Assert.Equal(0, PlayerPrefs.GetInt("GAME_COMBO"));
	}

	[Fact]
	public void HitEnemiesExplodeOrArePushedBackAndLeaveSmokeWhereTheyLand()
	{
		PlayFirstLevel();
		Place(Find("EnemyBomb"), Player.transform.position.x + 1);
		Host.RunFrames(3);
		Assert.False(Shown("EnemyBomb"));
		Assert.True(Shown("Explosion(Clone)"));
		Assert.True(Logged("[audio] boom"));
		GameObject pushed = Find("EnemyPushed");
		Place(pushed, Player.transform.position.x + 1);
		Host.RunFrames(3);
		Rigidbody2D body = pushed.GetComponent<Rigidbody2D>();
		Assert.False(body.isKinematic);
		Assert.True(pushed.transform.position.y > 0);
		Assert.False(Shown("Smoke(Clone)"));
		RunUntil(() => Shown("Smoke(Clone)"), 100);
		Assert.Equal(0, pushed.transform.position.y, 1);
	}

	[Fact]
	public void EnemiesWakeNearThePlayerVanishBehindAndAutodropDropsItsRockInView()
	{
		PlayFirstLevel();
		GameObject enemy = Find("Enemy");
		Assert.False(Child("Enemy", "Head").activeSelf);
		Host.RunSeconds(0.5f);
		Assert.True(Child("Enemy", "Head").activeSelf);
		Place(Player.gameObject, 41.6f);
		Host.RunFrames(1);
		Assert.False(enemy);
		Rigidbody2D rock = Child("EnemyDrop", "Rock").GetComponent<Rigidbody2D>();
		Assert.True(rock.gameObject.activeSelf);
		Assert.True(rock.isKinematic);
		RunUntil(() => Find("EnemyDrop").GetComponent<MoveScript>().IsInScreenView(), 100);
		Host.RunFrames(1);
		Assert.False(rock.isKinematic);
		Assert.False(rock.GetComponent<HingeJoint2D>().enabled);
		float y = rock.transform.position.y;
		Host.RunFrames(5);
		Assert.True(rock.transform.position.y < y);
	}

	[Fact]
	public void TheBoyLetsHisSpringGoOnTouchingThePlayerAndDiesWhenADeadEnemyHitsHim()
	{
		PlayFirstLevel();
		GameObject pushed = Find("EnemyPushed"), part = Child("Enemy_Boy", "SpringsPoint/SpringPart");
		Place(Player.gameObject, 83.4f);
		RunUntil(() => pushed.GetComponent<HealthScript>().isDead, 20);
		Assert.True(part.GetComponent<Rigidbody2D>().isKinematic);
		RunUntil(() => !part.GetComponent<Rigidbody2D>().isKinematic, 60);
		Assert.False(part.GetComponent<SpringJoint2D>().enabled);
		Animator boy = Find("Enemy_Boy").GetComponent<Animator>();
		Assert.False(boy.GetBool("isDie"));
		Place(pushed, 92);
		Host.RunFrames(2);
		Assert.True(boy.GetBool("isDie"));
	}

	static void DieAtFirstEnemy(int gold)
	{
		PlayFirstLevel();
		StoreInventory.GiveItem(ValmeraStoreAssets.GOLD_ID, gold);
		Health.hp = 1;
		RunUntil(() => Health.isDead, 150);
	}

	[Fact]
	public void AtZeroHpThePlayerDiesAndContinueYesBuysALife()
	{
		DieAtFirstEnemy(10);
		Assert.Equal(GameStates.WAITING, State);
		Assert.True(Shown("Canvas/Continue"));
		Assert.Equal("7", Text("Continue/WoodPalate/LifeCost"));
		Click("Continue/WoodPalate/Yes");
		Assert.Equal(3, Gold);
		Assert.Equal(2, Health.hp);
		Assert.Equal(GameStates.INGAME, State);
		Assert.False(Shown("Canvas/Continue"));
		float x = Player.transform.position.x;
		Host.RunFrames(5);
		Assert.True(Player.transform.position.x > x);
	}

	[Fact]
	public void ContinueEndOrCloseGoesToGameOver()
	{
		foreach (string button in new[] { "End", "Close" })
		{
			Launch();
			DieAtFirstEnemy(10);
			Click("Continue/WoodPalate/" + button);
			Assert.Equal(GameStates.GAMEOVER, State);
			Assert.Equal(10, Gold);
			Host.RunSeconds(1.1f);
			Assert.True(Shown("Canvas/GameOver"));
		}
		Assert.False(Shown("Canvas/Continue"));
	}

	[Fact]
	public void ShortOfGoldAToastAndGameOver()
	{
		DieAtFirstEnemy(6);
		Assert.Equal("Seems you don't enough 7 gold to buy more life", Text("GlobalCanvas/Toast"));
		Assert.Equal(GameStates.GAMEOVER, State);
		Assert.False(Shown("Canvas/Continue"));
		Host.RunSeconds(1.1f);
		Assert.True(Shown("Canvas/GameOver"));
	}

	[Fact]
	public void ARunOffersOneLifeOnly()
	{
		DieAtFirstEnemy(20);
		Click("Continue/WoodPalate/Yes");
		Health.hp = 1;
		RunUntil(() => Health.isDead);
		Assert.Equal(GameStates.GAMEOVER, State);
		Assert.False(Shown("Canvas/Continue"));
		Assert.Equal(13, Gold);
	}

	[Fact]
	public void TheReadyBoxBuysOneHp()
	{
		Host.LoadScene("MenuScene");
		StoreInventory.GiveItem(ValmeraStoreAssets.GOLD_ID, 8);
		Click("Start");
		Host.RunFrames(2);
		Assert.Equal("5", Text("Ready/Group/Yes/HPCost"));
		Click("Ready/Group/Yes");
		Assert.Equal(3, Gold);
		Assert.Equal(3, Health.hp);
		Assert.False(Shown("Canvas/Ready"));
	}

	// From x=98 the banner starts the kick; the ball rises toward the goal.
	static void Kick()
	{
		Place(Player.gameObject, 98);
		RunUntil(() => One<Ball>() != null, 100);
		Ball ball = One<Ball>();
		Vector3 from = ball.transform.position;
		Host.RunSeconds(0.5f);
		Assert.True(ball.transform.position.x > from.x && ball.transform.position.y > from.y);
	}

	[Fact]
	public void ATappedShotScoresPaysGoldAndTheNextLevelCarriesTheScore()
	{
		PlayFirstLevel();
		Assert.InRange(Find("GoalGroup").transform.position.x, 105, 120);
		int gold = Gold;
		Kick();
		Host.PointerDown(Control);
		RunUntil(() => Shown("GoalResult"), 150);
		Assert.True(Shown("GoalResult/GoalText"));
		Assert.False(Shown("GoalResult/MissText"));
		Assert.Equal("GOAL!", Text("GoalText"));
		Host.RunFrames(1);
		Assert.InRange(Gold - gold, 7, 11);
		RunUntil(() => Host.SceneName == "GameLevel2", 200);
		float carried = float.Parse(KeyValueStorage.GetValue("THANGSCORELASTLEVEL"));
		Assert.True(carried > 100);
		Host.RunSeconds(1.1f);
		Assert.True(Meters >= carried);
	}

	[Fact]
	public void AnUntappedShotEndsOnceAsAMissOrAGoalAndTheNextLevelLoads()
	{
		foreach (bool scores in new[] { false, true })
		{
			Launch();
			PlayFirstLevel();
			int gold = Gold;
			Kick();
			Transform ball = One<Ball>().transform;
			if (scores) ball.position = Find("ScoreField").transform.position;
			RunUntil(() => ball.position.x > Find("GoalGroup").transform.position.x + 1, 400);
			Assert.Equal(scores, Shown("GoalResult/GoalText"));
			Assert.Equal(!scores, Shown("GoalResult/MissText"));
			RunUntil(() => Host.SceneName == "GameLevel2", 200);
			Assert.Equal(scores ? 1 : 0, Count("[audio] goal"));
			Assert.Equal(scores ? 0 : 1, Count("[audio] miss"));
			Assert.Equal(scores, Gold > gold);
		}
	}

	[Fact]
	public void AGoalMayBringAHeartOnlyBelow3Hp()
	{
		foreach (int hp in new[] { 2, 3 })
		{
			Launch();
			PlayFirstLevel();
			Health.setupHP(hp);
			Random.InitState(0); // this seed's heart draw is above 3
			Kick();
			Host.PointerDown(Control);
			RunUntil(() => Shown("GoalResult"), 150);
			Host.RunFrames(1);
			Assert.Equal(3, Health.hp);
		}
	}
}
