/*
 * Integration tests that drive the game scene by scene through a host, clicking UI objects by
 * hierarchy path and checking inventory balances, PlayerPrefs, sprite names, camera state and
 * logged output. The static helpers at the top read that state, and OpenStore seeds owned items
 * between the menu and store scene loads. Each test loads its own scenes and asserts on what the
 * game shows or stores in response.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;
using Soomla.Profile;
using Xunit;

public class ShopTests : GameTest
{
	const string Gold = "game_currency_id";

	/// <summary>
	/// Reads the store inventory balance for an item or currency id, which the tests compare
	/// against prices and rewards.
	/// </summary>
	static int Balance(string id) => StoreInventory.GetItemBalance(id);
	/// <summary>
	/// Scans every Text component in the scene for an exact, whole-string match, so an expected
	/// message must equal the shown text character for character.
	/// </summary>
	static bool Shown(string text) => ((Text[])Object.FindObjectsOfType(typeof(Text))).Any(t => t.text == text);
	/// <summary>
	/// GameObject.Find only returns active objects, so this is false both for a missing object and
	/// for an inactive one.
	/// </summary>
	static bool Active(string path) => GameObject.Find(path) != null;
	static string Sprite(string path) => Find(path).GetComponent<Image>().sprite.name;
	/// <summary>
	/// Re-reads Camera.main on every access, so it follows whichever camera is tagged main at that
	/// moment.
	/// </summary>
	static Transform Cam => Camera.main.transform;

	/// <summary>
	/// Gives the items after the menu loads but before the store loads, so the store scene starts
	/// with them already owned when it builds its rows and pickers.
	/// </summary>
	static void OpenStore(params string[] owned)
	{
		Host.LoadScene("MenuScene");
		foreach (string id in owned)
			StoreInventory.GiveItem(id, 1);
		Host.LoadScene("store");
	}

	/// <summary>
	/// The detail box is an instantiated prefab clone under CanvasShop, hence the "(Clone)" segment
	/// in every popup path.
	/// </summary>
	const string Popup = "CanvasShop/DetailItemPopUp(Clone)/Box/";

	// Opens the row's detail box and presses its Buy button.
	static void Buy(string id)
	{
		Click("CanvasShop/Item" + id);
		Click(Popup + "BuyBtn");
	}

	/// <summary>
	/// Returns the sprite names of pickers Select{kind}0 to n-1; for example Picks("Character", 3)
	/// reads SelectCharacter0, 1 and 2 in that order.
	/// </summary>
	static string[] Picks(string kind, int n) => Enumerable.Range(0, n).Select(i => Sprite("CanvasShop/Select" + kind + i)).ToArray();

	[Fact]
	public void PickupsAddGoldAndHp()
	{
		PlayFirstLevel();
		HealthScript health = One<PlayerBehaviour>().GetComponent<HealthScript>();
		Object.Instantiate(Resources.Load<GameObject>("Prefaps/Coins/CoinBonus"));
		// One frame lets the spawned bonus be picked up before the balance and hp are read.
		Host.RunFrames(1);
		Assert.Equal(1, Balance(Gold));
		Assert.Equal(2, health.hp);
		// The heart raises hp from 2 to 3 and must leave the gold balance at 1.
		Object.Instantiate(Resources.Load<GameObject>("Prefaps/HeartBonus"));
		Host.RunFrames(1);
		Assert.Equal(3, health.hp);
		Assert.Equal(1, Balance(Gold));
	}

	[Fact]
	public void GameOverShowsScoresCountsDeathsAndRetries()
	{
		PlayFirstLevel();
		GameController game = One<GameController>();
		// With no input the run ends within seven seconds, and the score shown then must exceed 50
		// once its "m" suffix is trimmed.
		Host.RunSeconds(7);
		Assert.Equal(GameStates.GAMEOVER, game.GetCurrentState());
		string score = Text("Canvas/InGame/ScoreInGame");
		Assert.True(float.Parse(score.TrimEnd('m')) > 50, score);
		Assert.Equal(score, Text("Canvas/GameOver/WoodPalate/FinalScore"));
		// On the first run the best score equals the final score, and a run this short earns no
		// award.
		Assert.Equal(score, Text("Canvas/GameOver/WoodPalate/BestScore"));
		Assert.False(Active("Canvas/GameOver/WoodPalate/Award"));
		Assert.Equal(1, PlayerPrefs.GetInt("DEADCOUNT"));
		Assert.Equal(1, PlayerPrefs.GetInt("DEADCOUNTSESSION"));
		Click("Canvas/GameOver/WoodPalate/Retry");
		Host.RunFrames(1);
		Assert.Equal("GameLevel1", Host.SceneName);
		// Unity's overloaded equality reports a destroyed object as null, so this proves Retry
		// reloaded the scene instead of reusing the old controller.
		Assert.True(game == null);
		Assert.Equal(GameStates.READY, One<GameController>().GetCurrentState());
	}

	[Fact]
	public void GameOverAwardsByLevelAndKeepsTheBestScore()
	{
		StartFirstLevel();
		GameOverController over = Find("Canvas").transform.Find("GameOver").GetComponent<GameOverController>();
		// Score is level times ten; levels 3 and 7 map to tier C, 8 and 12 to B, and 13 to A, so
		// the last call also sets the best score to 130.
		foreach (var (level, tier) in new[] { (3, "C"), (7, "C"), (8, "B"), (12, "B"), (13, "A") })
		{
			over.SetGameOver(level * 10, level);
			Assert.Equal("AwardHang" + tier, over.Award.GetComponent<Image>().sprite.name);
			Assert.True(over.Award.activeSelf);
		}
		// Level 2 is below every tier, so the award is hidden, while the best score stays 130; the
		// six SetGameOver calls leave DEADCOUNT at 6.
		over.SetGameOver(5, 2);
		Assert.False(over.Award.activeSelf);
		Assert.Equal("5m", over.finalScore.text);
		Assert.Equal("130m", over.bestScore.text);
		Assert.Equal(6, PlayerPrefs.GetInt("DEADCOUNT"));
	}

	[Fact]
	public void ShopShowsRowsOpensDetailAndBuys()
	{
		OpenStore("Character1");
		// Gold is given after the store has loaded; with 60 gold the 50-gold Big Ball purchase
		// leaves 10.
		StoreInventory.GiveItem(Gold, 60);
		Assert.Equal("Big Ball", Text("CanvasShop/ItemBall1/Name"));
		Assert.Equal("50", Text("CanvasShop/ItemBall1/Price/Text"));
		Assert.True(Active("CanvasShop/ItemBall1/Price/Icon/Currency"));
		Assert.False(Active("CanvasShop/ItemBall1/Price/Icon/Gem"));
		// The gold pack is priced in gems and the gem pack in dollars, so each row shows a
		// different currency icon or text.
		Assert.Equal("100 Gold", Text("CanvasShop/Itemgold_pack_100/Name"));
		Assert.True(Active("CanvasShop/Itemgold_pack_100/Price/Icon/Gem"));
		Assert.False(Active("CanvasShop/Itemgold_pack_100/Price/Icon/Currency"));
		Assert.Equal("$ 0.99", Text("CanvasShop/Itemgem_pack_10/Price/Text"));
		Assert.Equal("$ 0.99", Text("CanvasShop/ItemMarket/BuyBtnUSD/Text"));
		// An owned row replaces its price with "Bought" and hides the currency icon.
		Assert.Equal("Bought", Text("CanvasShop/ItemCharacter1/Price/Text"));
		Assert.False(Active("CanvasShop/ItemCharacter1/Price/Icon"));

		Click("CanvasShop/ItemBall1");
		Assert.Equal("Big Ball", Text(Popup + "Info/Name"));
		Assert.Equal("A bigger ball", Text(Popup + "Info/Des"));
		Assert.Equal("50", Text(Popup + "Price/Text"));
		Assert.Equal("Ball1", Sprite(Popup + "Avatar"));
		Click(Popup + "BuyBtn");
		Assert.Equal(10, Balance(Gold));
		Assert.Equal(1, Balance("Ball1"));
		Assert.True(Shown("You have bought [Big Ball] successfully!"));
		Assert.False(Active("CanvasShop/DetailItemPopUp(Clone)"));
		Assert.Equal("Bought", Text("CanvasShop/ItemBall1/Price/Text"));
	}

	[Fact]
	public void ShopRefusesWhenShortOrMissingTheRequiredItem()
	{
		// With an empty inventory both currency checks fail and no balance changes.
		OpenStore();
		Buy("Ball1");
		Assert.True(Shown("You dont' have enough Gold"));
		Assert.Equal(0, Balance("Ball1"));
		Click(Popup + "Close");
		Assert.False(Active("CanvasShop/DetailItemPopUp(Clone)"));
		Buy("gold_pack_100");
		Assert.True(Shown("You dont' have enough Gem"));
		Assert.Equal(0, Balance(Gold));
		Click(Popup + "Close");
		// Even with 300 gold the Character2 purchase is refused and nothing is spent.
		StoreInventory.GiveItem(Gold, 300);
		Buy("Character2");
		Assert.True(Shown("You need to buy [Striker] first"));
		Assert.Equal(0, Balance("Character2"));
		Assert.Equal(300, Balance(Gold));
	}

	[Fact]
	public void ShopKnowsOwnedGoods()
	{
		Host.LoadScene("MenuScene");
		// Character0 is absent in the menu and present after the store loads, so the store scene
		// itself grants it.
		Assert.Equal(0, Balance("Character0"));
		Host.LoadScene("store");
		Assert.Equal(1, Balance("Character0"));
		StoreInventory.GiveItem("Character1", 1);
		Host.LoadScene("store");
		Click("CanvasShop/ItemCharacter1");
		Assert.True(Shown("You have bought this Item already"));
		Assert.False(Active("CanvasShop/DetailItemPopUp(Clone)"));
		ItemInShop ball = Find("CanvasShop/ItemBall1").GetComponent<ItemInShop>();
		// Selecting an unowned ball writes no SelectedItem key; only after Ball1 is given does the
		// same call store it.
		ball.SelectItem();
		Assert.False(PlayerPrefs.HasKey("SelectedItem"));
		StoreInventory.GiveItem("Ball1", 1);
		ball.SelectItem();
		Assert.Equal("Ball1", PlayerPrefs.GetString("SelectedItem"));
	}

	[Fact]
	public void MarketPackPaysOnlyWhenBillingPays()
	{
		OpenStore();
		Click("CanvasShop/Itemgem_pack_10");
		// Billing starts unpaid, so the first click is logged as not paid, shows the connection
		// message and credits no gems.
		Assert.True(Logged("[billing] gem_pack_10 $0.99: not paid"));
		Assert.True(Shown("Please check connection and try again"));
		Assert.Equal(0, Balance("game_gem_id"));
		Billing.SetPaid(true);
		// After SetPaid(true) the same click credits ten gems.
		Click("CanvasShop/Itemgem_pack_10");
		Assert.Equal(10, Balance("game_gem_id"));
		Assert.True(Shown("You have bought [10 Gems] successfully!"));
	}

	[Fact]
	public void PickersLockHighlightAndChangeTheShownCharacterAndBall()
	{
		OpenStore("Character1", "Ball3");
		// Character0 and Ball0 are unlocked without purchase, as are the seeded Character1 and
		// Ball3, while Character2 and Ball2 stay locked.
		Assert.False(Active("CanvasShop/SelectCharacter0/Lock"));
		Assert.True(Active("CanvasShop/SelectCharacter2/Lock"));
		Assert.False(Active("CanvasShop/SelectBall0/Lock"));
		Assert.True(Active("CanvasShop/SelectBall2/Lock"));
		Assert.False(Active("CanvasShop/SelectBall3/Lock"));
		Assert.Equal(new[] { "Character0_on", "Character1_off", "Character2_off" }, Picks("Character", 3));

		Click("CanvasShop/SelectCharacter1");
		// One frame lets the store replace the preview character before the scene is searched for
		// exactly one PlayerEquipment.
		Host.RunFrames(1);
		Assert.Equal("Character1", PlayerPrefs.GetString("SelectedCharacter"));
		Assert.Equal(new[] { "Character0_off", "Character1_on", "Character2_off" }, Picks("Character", 3));
		PlayerEquipment shown = Assert.Single((PlayerEquipment[])Object.FindObjectsOfType(typeof(PlayerEquipment)));
		Assert.Equal("Character1(Clone)", shown.name);
		Assert.Equal("Character1Body", shown.transform.Find("Character/Body").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Character1UpperBody", shown.transform.Find("Character/Body/UpperBody").GetComponent<SpriteRenderer>().sprite.name);
		// The preview has its PlayerBehaviour disabled, and the choice is also stored under
		// BASEDCHARACTER.
		Assert.False(shown.GetComponent<PlayerBehaviour>().enabled);
		Assert.Equal("Character1", PlayerPrefs.GetString("BASEDCHARACTER"));

		Click("CanvasShop/SelectBall3");
		Assert.Equal("Ball3", PlayerPrefs.GetString("SelectedBall"));
		Assert.Equal(new[] { "Ball0_off", "Ball1_off", "Ball2_off", "Ball3_on" }, Picks("Ball", 4));
		Assert.Equal("Ball3Pack", shown.transform.Find("Ball").GetComponent<SpriteRenderer>().sprite.name);
		Host.LoadScene("GameLevel2");
		// After Ball3 is chosen, the goal-ball prefab spawned in GameLevel2 must end its first
		// frame with local scale (2, 2, 1).
		GameObject goalBall = Object.Instantiate(Resources.Load<GameObject>("Prefaps/BallGoalGame"));
		Host.RunFrames(1);
		Assert.Equal(new Vector3(2, 2, 1), goalBall.transform.localScale);
	}

	[Fact]
	public void LockedPickerAsksToBuyAndStoresNothing()
	{
		OpenStore();
		Click("CanvasShop/SelectCharacter2");
		Assert.True(Shown("You have to buy this player in STORE"));
		Click("CanvasShop/SelectBall2");
		Assert.True(Shown("You have to buy this item in STORE"));
		// Locked pickers leave the stored choices at their Character0 and Ball0 values and keep
		// their off sprites.
		Assert.Equal("Character0", PlayerPrefs.GetString("SelectedCharacter"));
		Assert.Equal("Ball0", PlayerPrefs.GetString("SelectedBall"));
		Assert.Equal("Character2_off", Sprite("CanvasShop/SelectCharacter2"));
		Assert.Equal("Ball2_off", Sprite("CanvasShop/SelectBall2"));
	}

	[Fact]
	public void CameraFollowsThePlayerAndShakesOnHits()
	{
		PlayFirstLevel();
		Transform player = One<PlayerBehaviour>().transform;
		float camX = Cam.position.x, playerX = player.position.x;
		Host.RunSeconds(1);
		// In one second the camera and the player must each move 9 to 11 units along x, so the
		// camera tracks the player.
		Assert.InRange(Cam.position.x - camX, 9, 11);
		Assert.InRange(player.position.x - playerX, 9, 11);
		bool shook = false;
		// Polls up to 100 frames for any rotation other than identity, which counts as a shake;
		// afterwards the player's hp must be 1.
		for (int i = 0; i < 100 && !shook; i++)
		{
			Host.RunFrames(1);
			shook = Cam.rotation.z != 0 || Cam.rotation.w != 1;
		}
		Assert.True(shook);
		Assert.Equal(1, player.GetComponent<HealthScript>().hp);
	}

	[Fact]
	public void CameraTurnsToTheGoalAndZoomsDuringTheShot()
	{
		PlayFirstLevel();
		Transform player = One<PlayerBehaviour>().transform;
		// Moving the player to x 97 brings it near the goal, and the loop waits at most 200 frames
		// for the zoom to reach 11.
		player.position = new Vector3(97, player.position.y, 0);
		Transform target = Find("GoalGameGroup/TargetForCamera").transform;
		Camera cam = Camera.main;
		for (int i = 0; i < 200 && cam.orthographicSize < 11; i++)
			Host.RunFrames(1);
		Assert.Equal(11, cam.orthographicSize);
		Host.RunSeconds(0.5f);
		// Half a second later the camera must sit within one unit of the target's x at height 8.
		Assert.InRange(Vector3.Distance(new Vector3(Cam.position.x, Cam.position.y), new Vector3(target.position.x, 8)), 0, 1);
		Host.PointerDown(Find("Canvas/InGame/ButtonControlPlayer"));
		Host.RunSeconds(1);
		// Pressing the control button starts the shot, and within a second the zoom must settle
		// between 5 and 9.
		Assert.InRange(cam.orthographicSize, 5, 9);
	}

	[Fact]
	public void CameraFlashesLightningWhenSamSetIsOn()
	{
		PlayFirstLevel();
		GameObject storm = new GameObject("Storm");
		// A separate camera with samSet enabled is polled for up to 150 frames for a near-white
		// background, all channels above 0.8.
		Camera cam = storm.AddComponent<Camera>();
		storm.AddComponent<CameraController>().samSet = true;
		Color sky = cam.backgroundColor;
		bool flash = false;
		for (int i = 0; i < 150 && !flash; i++)
		{
			Host.RunFrames(1);
			flash = cam.backgroundColor.r > 0.8f && cam.backgroundColor.g > 0.8f && cam.backgroundColor.b > 0.8f;
		}
		Assert.True(flash);
		// The main camera's red channel must still equal the storm camera's starting red.
		Assert.Equal(sky.r, Camera.main.backgroundColor.r);
	}

	[Fact]
	public void PauseButtonStopsAndResumesGameTime()
	{
		PlayFirstLevel();
		Vector3 pause = Camera.main.WorldToScreenPoint(Find("Pause").transform.position);
		// Taps away from the pause button never change time scale; taps on it toggle between 1 and
		// 0.
		Host.Tap(100, 100);
		Assert.Equal(1, Time.timeScale);
		Host.Tap(pause.x, pause.y);
		Assert.Equal(0, Time.timeScale);
		Host.Tap(100, 100);
		Assert.Equal(0, Time.timeScale);
		Host.Tap(pause.x, pause.y);
		Assert.Equal(1, Time.timeScale);
		// A drag that starts on the pause button and ends elsewhere does not toggle.
		Host.Drag(pause.x, pause.y, 100, 100);
		Assert.Equal(1, Time.timeScale);
		Host.Tap(pause.x, pause.y);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void SoundsFollowTheGame()
	{
		PlayFirstLevel();
		var log = Host.Log;
		// Menu music must be logged before level music, and "go" after the level music.
		int menu = log.IndexOf("[audio] music music"), level = log.IndexOf("[audio] music inGameMusic");
		Assert.True(menu >= 0 && level > menu);
		// Exactly three countdown sounds play, and a jump sound is logged only once the control
		// button is pressed.
		Assert.Equal(3, log.Count(l => l == "[audio] countdown"));
		Assert.True(log.IndexOf("[audio] go") > level);
		Assert.False(Logged("[audio] jump"));
		Host.PointerDown(Find("Canvas/InGame/ButtonControlPlayer"));
		Assert.True(Logged("[audio] jump"));
	}

	[Fact]
	public void StorePurchasesAndSignInAreReported()
	{
		Host.LoadScene("MenuScene");
		// Loading the menu starts a Google login that is then cancelled, and both steps are
		// logged.
		Assert.True(Logged("onLoginStarted----provider:GOOGLE"));
		Assert.True(Logged("onLoginCancelled----provider:GOOGLE"));
		StoreInventory.GiveItem(Gold, 20);
		Click("Start");
		Host.RunFrames(2);
		// With 20 gold, accepting the Ready prompt buys one MoreHP without leaving a message box
		// active.
		Click("Canvas/Ready/Group/Yes");
		Assert.Equal(1, Balance("MoreHP"));
		Assert.False(Active("GlobalCanvas/MessageBox"));
		Assert.True(Logged("MoreHP now has a balance of 1"));
		Host.LoadScene("store");
		Buy("MoreLife");
		Assert.True(Shown("You have bought [More Life] successfully!"));
		Assert.True(Logged("MoreLife now has a balance of 1"));
	}

	[Fact]
	public void SocialResultsAreShown()
	{
		Host.LoadScene("MenuScene");
		// Only a Google login shows the greeting; the Facebook login shows none.
		ProfileEvents.OnLoginFinished(new UserProfile(Provider.GOOGLE, "ann"), false, "");
		Assert.True(Shown("Hi,ann .Successfully logged in"));
		ProfileEvents.OnLoginFinished(new UserProfile(Provider.FACEBOOK, "bob"), false, "");
		Assert.False(Shown("Hi,bob .Successfully logged in"));
		ProfileEvents.OnSocialActionFinished(Provider.GOOGLE, SocialActionType.UPDATE_STATUS, "Posted!");
		Assert.True(Shown("Posted!"));
		// A failed social action shows its error text inside a fixed message.
		ProfileEvents.OnSocialActionFailed(Provider.GOOGLE, SocialActionType.UPDATE_STATUS, "offline", "");
		Assert.True(Shown("Sorry,offline.This function is maintaining, please use MORE button instead"));
		ProfileEvents.OnLogoutFinished(Provider.GOOGLE);
		Assert.True(Shown("Successfully logged out"));
	}
}
