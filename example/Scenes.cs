/*
 * Builds every scene and every Resources entry in code. Register ties scene names to builder
 * methods through Host and fills the asset table once, so a later Host.LoadScene can run the
 * builder for a name. The builders share small helpers that make named, tagged and parented
 * objects. Scripts then find these objects by name, path or tag, so a renamed object or a changed
 * hierarchy breaks lookups such as Program's Find, Transform.Find in Level and PlayerEquipment's
 * skin paths.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Soomla.Store.ValmeraAssets;

/// <summary>
/// Plays the part of the project's scene files, asset folder and physics settings: each scene is
/// built in code with the objects, names, tags, layers and fields the scripts look for.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Ids that get an "Avatar/" + id sprite. They are the sold ids from ValmeraStoreAssets; the
	/// two config items, InterstitialAdShow and OSChecker, are left out.
	/// </summary>
	static readonly string[] ShopIds = { "MoreLife", "MoreHP", "SpringItem", "Character0", "Character1", "Character2",
		"Ball0", "Ball1", "Ball2", "Ball3", "gold_pack_100", "gem_pack_10" };

	public static void Register () {
		// Player turns its whole hierarchy to layer 8, so this call stops those objects from
		// colliding with anything on layer 9.
		Physics2D.IgnoreLayerCollision (8, 9);
		Host.RegisterScene ("FirstScene", First);
		Host.RegisterScene ("MenuScene", Menu);
		// Registers GameLevel1 to GameLevel17, all built by the same Level method.
		// GameManager.StartGame loads "GameLevel" + STARTLEVEL, so a stored value outside 1 to 17
		// names no registered scene.
		for (int i = 1; i <= 17; i++) {
			Host.RegisterScene ("GameLevel" + i, Level);
		}
		Host.RegisterScene ("store", Store);
		// Runs after the scenes are registered but before any scene is loaded, so "Characters/..."
		// exists by the time a level's SetupCharacter loads it.
		Assets ();
	}

	// ---- helpers
	static GameObject Obj (string name, GameObject parent = null, float x = 0, float y = 0, string tag = null) {
		GameObject g = new GameObject (name);
		if (parent != null) {
			// Passing false keeps local coordinates, so the localPosition set next is measured
			// from the parent.
			g.transform.SetParent (parent.transform, false);
		}
		// z is always 0 here; the camera, backgrounds and pause icon set their depth afterwards.
		g.transform.localPosition = new Vector3 (x, y, 0);
		if (tag != null) {
			g.tag = tag;
		}
		return g;
	}

	// A UI object: RectTransform first, then the parent.
	static GameObject Ui (string name, GameObject parent = null) {
		GameObject g = new GameObject (name);
		g.AddComponent<RectTransform> ();
		if (parent != null) {
			g.transform.SetParent (parent.transform, false);
		}
		return g;
	}

	static Text Txt (string name, GameObject parent, string text = "") {
		Text t = Ui (name, parent).AddComponent<Text> ();
		t.text = text;
		return t;
	}

	static Button Btn (string name, GameObject parent) {
		GameObject g = Ui (name, parent);
		g.AddComponent<Image> ();
		// The Image gives the button a graphic. Callers use the returned Button's gameObject as
		// the parent for labels.
		return g.AddComponent<Button> ();
	}

	static Image Img (string name, GameObject parent) {
		return Ui (name, parent).AddComponent<Image> ();
	}

	static BoxCollider2D Box (GameObject g, float w, float h, bool trigger = false) {
		BoxCollider2D b = g.AddComponent<BoxCollider2D> ();
		b.size = new Vector2 (w, h);
		b.isTrigger = trigger;
		return b;
	}

	static Rigidbody2D Body (GameObject g, bool kinematic, float gravity = 1) {
		Rigidbody2D r = g.AddComponent<Rigidbody2D> ();
		r.isKinematic = kinematic;
		r.gravityScale = gravity;
		return r;
	}

	static GameObject Spr (GameObject g) {
		// Each sprite is named after its object. CharacterReSkin matches renderers by this object
		// name, so a renderer named "UpperBody" with skin "Character1_B" loads
		// "Skins/Character1_B/UpperBody".
		g.AddComponent<SpriteRenderer> ().sprite = new Sprite (g.name);
		return g;
	}

	static GameObject Cam (float x, float y) {
		GameObject c = Obj ("Main Camera", null, x, y, "MainCamera");
		// Obj leaves z at 0. The camera needs z -10 to see the z 0 plane; orthographic size 5
		// shows 10 units of height.
		c.transform.position = new Vector3 (x, y, -10);
		c.AddComponent<Camera> ().orthographicSize = 5;
		return c;
	}

	// ---- scenes
	// The build's first scene, loaded once a launch: first-run values and the objects kept across scenes.
	static void First () {
		Obj ("FirstSetup").AddComponent<FirstSetup> ();
		Obj ("InstallSoomla").AddComponent<InstallSoomla> ();
		SoundController sound = Obj ("SoundController").AddComponent<SoundController> ();
		// The clip at index i is named after the i-th value from Enum.GetValues, since PlaySound
		// indexes sounds by (int)s.
		sound.sounds = Array.ConvertAll ((soundsGame[])Enum.GetValues (typeof(soundsGame)), s => new AudioClip (s.ToString ()));
		sound.inGameMusic = new AudioClip ("inGameMusic");
	}

	static void Menu () {
		Obj ("GoogleAnalytics").AddComponent<GoogleAnalytics> ();
		Cam (0, 0);
		GameObject canvas = Ui ("Canvas");
		MenuScreen menu = canvas.AddComponent<MenuScreen> ();
		menu.FreeGift = Img ("FreeGift", canvas).gameObject;
		// The button's persistent listener, as the scene file would keep it.
		Btn ("Start", canvas).onClick.AddListener (menu.StartGame);
		Txt ("OSChecker", canvas);
	}

	static void Level () {
		GameObject cam = Cam (0, 1);
		cam.AddComponent<CameraController> ().isSmoothFollow = true;
		GameObject pause = Spr (Obj ("Pause", cam));
		// The icon is a child of a camera at z -10, so local z 10 places it at world z 0, in front
		// of the view.
		pause.transform.localPosition = new Vector3 (0, 0, 10);
		Pause p = pause.AddComponent<Pause> ();
		p.defaultPauseImage = new Sprite ("pause");
		p.touchDownPauseImage = new Sprite ("pause_down");
		p.defaultResumeImage = new Sprite ("resume");
		p.touchDownResumeImage = new Sprite ("resume_down");
		pause.AddComponent<BoxCollider> ().size = new Vector3 (1, 1, 1);

		// The level builds no player itself: SetupCharacter instantiates the selected character
		// here at the origin.
		Obj ("SetupCharacter").AddComponent<SetupCharacter> ();
		// Width 260 centred on x 100 spans x -30 to 230. Height 1 at y -1 puts the top at -0.5,
		// where the player's collider bottom rests (offset 0.5 minus half of height 2).
		GameObject ground = Obj ("Ground", null, 100, -1, "Ground");
		ground.AddComponent<Ground> ();
		Box (ground, 260, 1);
		for (int i = 0; i < 3; i++) {
			GameObject bg = Spr (Obj ("Background" + i, null, 0, 2 + i, "Background"));
			// The backgrounds sit at z 5, 10 and 15 behind the play plane and move at x speeds 1,
			// 2 and 3.
			bg.transform.position = new Vector3 (0, 2 + i, 5 + 5 * i);
			bg.AddComponent<ScrollingScript> ().speed = new Vector2 (1 + i, 0);
		}

		// Enemies stand along x at 25, 40, 55, 70, 85 and 92, all before the goal game at x 100.
		Enemy ("Enemy", 25);
		Enemy ("EnemyRunner", 40).GetComponent<MoveScript> ().isStatic = false;
		GameObject dropper = Enemy ("EnemyDrop", 55);
		// The rock hangs 4 units above its dropper, kinematic and on a hinge, until AutoDrop
		// releases it.
		GameObject rock = Spr (Obj ("Rock", dropper, 0, 4));
		Body (rock, true);
		rock.AddComponent<HingeJoint2D> ();
		Box (rock, 1, 1);
		AutoDrop drop = dropper.AddComponent<AutoDrop> ();
		drop.autoDrop = true;
		drop.WhichObjectsDrop = new GameObject[] { rock };
		Enemy ("EnemyBomb", 70).GetComponent<HealthScript> ().deadExplosion = true;
		Enemy ("EnemyPushed", 85).GetComponent<HealthScript> ().PushBackIfColission = true;
		GameObject boy = Enemy ("Enemy_Boy", 92);
		boy.AddComponent<Animator> ();
		// SpringPart sits 0.5 above SpringsPoint, kinematic on a SpringJoint2D, until
		// Springs.Disable frees it; Enemy_Boy is added only after the spring is set up.
		GameObject springsPoint = Obj ("SpringsPoint", boy, 0, 1);
		GameObject part = Spr (Obj ("SpringPart", springsPoint, 0, 0.5f));
		part.AddComponent<SpringJoint2D> ();
		Body (part, true);
		springsPoint.AddComponent<Springs> ().SpringPart = part;
		boy.AddComponent<Enemy_Boy> ();
		Spr (Obj ("OngRua", null, -3, 0)).AddComponent<Animator> ();

		GameObject goalGame = Obj ("GoalGameGroup", null, 100, 0);
		goalGame.AddComponent<GoalGame> ();
		// A trigger 1 wide and 20 tall at world (100, 4), tall enough to span any jump height.
		Box (Spr (Obj ("ShotBanner", goalGame, 0, 4, "ShotBanner")), 1, 20, true);
		GameObject goal = Spr (Obj ("GoalGroup", goalGame, 15, 0));
		// The goal is at x 115, so this 3 by 5 trigger is centred at world (113.5, 2), just in
		// front of the keeper at x 115.3.
		Box (Obj ("ScoreField", goal, -1.5f, 2, "ScoreField"), 3, 5, true);
		GameObject keeper = Spr (Obj ("Keeper", goal, 0.3f, 0.5f));
		keeper.AddComponent<Animator> ();
		keeper.AddComponent<Keeper> ();
		Box (keeper, 0.6f, 2);
		Obj ("TargetForCamera", goalGame);
		GameObject result = Ui ("GoalResult", goalGame);
		Txt ("GoalText", result, "GOAL!");
		Txt ("MissText", result, "MISS");

		GameObject canvas = LevelCanvas ();
		GameController game = Obj ("GameController").AddComponent<GameController> ();
		// The buttons' persistent listeners, as the scene file would keep them.
		Btn ("Menu", canvas.transform.Find ("GameOver/WoodPalate").gameObject).onClick.AddListener (game.Retry);
		// The player is looked up when the button is clicked, not while the scene is built,
		// because SetupCharacter creates it at runtime.
		canvas.transform.Find ("Continue/WoodPalate/Close").GetComponent<Button> ().onClick.AddListener (() => {
			((PlayerBehaviour)UnityEngine.Object.FindObjectOfType (typeof(PlayerBehaviour))).CloseLifeBox ();
		});
	}

	/// <summary>
	/// A kinematic 1 by 1 enemy tagged "Enemy" with 1 hp, a head and a shadow; the root is returned
	/// so callers can add parts or change flags.
	/// </summary>
	static GameObject Enemy (string name, float x) {
		GameObject e = Spr (Obj (name, null, x, 0, "Enemy"));
		Body (e, true);
		Box (e, 1, 1);
		e.AddComponent<EnemyScript> ();
		HealthScript h = e.AddComponent<HealthScript> ();
		h.isEnemy = true;
		h.hp = 1;
		e.AddComponent<MoveScript> ();
		Spr (Obj ("Head", e, 0, 0.7f));
		Spr (Obj ("Shadow", e, 0, -0.5f));
		return e;
	}

	static GameObject LevelCanvas () {
		GameObject canvas = Ui ("Canvas");
		GameObject inGame = Ui ("InGame", canvas);
		// Program's "down" and "up" commands find this object by name, so the name must stay
		// unique among active objects.
		Img ("ButtonControlPlayer", inGame).gameObject.AddComponent<EventTrigger> ();
		Img ("Hurt", Ui ("Game", inGame));
		Txt ("ScoreInGame", inGame, "0m");
		Txt ("CountDownNumber", inGame);

		GameObject over = Ui ("GameOver", canvas);
		GameOverController gameOver = over.AddComponent<GameOverController> ();
		GameObject wood = Ui ("WoodPalate", over);
		gameOver.finalScore = Txt ("FinalScore", wood);
		gameOver.bestScore = Txt ("BestScore", wood);
		gameOver.Award = Img ("Award", wood).gameObject;
		gameOver.AwardHangC = new Sprite ("AwardHangC");
		gameOver.AwardHangB = new Sprite ("AwardHangB");
		gameOver.AwardHangA = new Sprite ("AwardHangA");
		Btn ("Retry", wood);

		GameObject cont = Ui ("Continue", canvas);
		// Tagged "Box" so GlobalCanvas.CloseBox hides it with the other open boxes.
		cont.tag = "Box";
		cont.AddComponent<MoreLife> ().moreHPType = MoreLife.MoreHPType.isMoreLife;
		wood = Ui ("WoodPalate", cont);
		Txt ("LifeCost", wood);
		Btn ("Yes", wood);
		Btn ("End", wood);
		Btn ("Close", wood);

		GameObject ready = Ui ("Ready", canvas);
		ready.AddComponent<MoreLife> ().moreHPType = MoreLife.MoreHPType.isMoreHP;
		Txt ("HPCost", Btn ("Yes", Ui ("Group", ready)).gameObject);
		return canvas;
	}

	static void Store () {
		Cam (0, 0);
		GameObject shop = Ui ("CanvasShop");
		Row (shop, "Ball1", ItemInShop.ItemType.LifeTimeVG);
		Row (shop, "Character1", ItemInShop.ItemType.LifeTimeVG);
		// Character2 can be bought only after Character1 is owned.
		ItemInShop c2 = Row (shop, "Character2", ItemInShop.ItemType.LifeTimeVG);
		c2.requireOtherItem = true;
		c2.needToBuyID = "Character1";
		Row (shop, "MoreLife", ItemInShop.ItemType.SingleUseVG);
		Row (shop, "gold_pack_100", ItemInShop.ItemType.VirtualCurrencyPack);
		Row (shop, "gem_pack_10", ItemInShop.ItemType.VirtualCurrencyPack);
		GameObject market = Ui ("ItemMarket", shop);
		// gem_pack_10 is the only item priced in real money, so it alone gets a market buy button.
		market.AddComponent<ItemMarket> ().ItemID = "gem_pack_10";
		Txt ("Text", Btn ("BuyBtnUSD", market).gameObject);
		for (int i = 0; i < 3; i++) {
			Pick (shop, "Character" + i, ItemSelect.ItemType.Character);
		}
		for (int i = 0; i < 4; i++) {
			Pick (shop, "Ball" + i, ItemSelect.ItemType.Ball);
		}
		// turnOffScripts makes the character stand still at (-5, -2) as a preview.
		Obj ("SetupCharacter", null, -5, -2).AddComponent<SetupCharacter> ().turnOffScripts = true;
	}

	/// <summary>
	/// The children Price/Text, Price/Icon/Currency, Price/Icon/Gem and Name are the parts an
	/// ItemInShop row expects under its button.
	/// </summary>
	static ItemInShop Row (GameObject shop, string id, ItemInShop.ItemType type) {
		Button b = Btn ("Item" + id, shop);
		GameObject price = Ui ("Price", b.gameObject);
		Txt ("Text", price);
		GameObject icon = Ui ("Icon", price);
		Img ("Currency", icon);
		Img ("Gem", icon);
		Txt ("Name", b.gameObject);
		ItemInShop item = b.gameObject.AddComponent<ItemInShop> ();
		item.IDNumber = id;
		item.itemType = type;
		return item;
	}

	static void Pick (GameObject shop, string id, ItemSelect.ItemType type) {
		Button b = Btn ("Select" + id, shop);
		Img ("Lock", b.gameObject);
		ItemSelect s = b.gameObject.AddComponent<ItemSelect> ();
		s.IDNumber = id;
		s.itemType = type;
		// Ids ending in "0" (Character0, Ball0) are the default picks; the catalog prices both at
		// 0 gold.
		s.defaultItem = id.EndsWith ("0");
		s.activeSprite = new Sprite (id + "_on");
		s.disapleSprite = new Sprite (id + "_off");
	}

	// ---- the Resources folder
	static void Assets () {
		GameObject coinEffect = Obj ("CoinEffect");
		coinEffect.AddComponent<ParticleSystem> ();
		// The same CoinEffect object is registered and also set as the Effect of both bonus
		// prefabs.
		Host.RegisterAsset ("Prefaps/Coins/CoinEffect", coinEffect);
		Host.RegisterAsset ("Prefaps/Coins/CoinBonus", Bonus ("CoinBonus", coinEffect, true));
		Host.RegisterAsset ("Prefaps/HeartBonus", Bonus ("HeartBonus", coinEffect, false));

		GameObject ball = Spr (Obj ("BallGoalGame", null, 0, 0, "Ball"));
		Body (ball, false, 1);
		Box (ball, 0.5f, 0.5f);
		ball.AddComponent<AutoChangeItem> ().itemType = AutoChangeItem.ItemType.BallDirection;
		Obj ("StartDirection", ball);
		Spr (Obj ("Direction", Obj ("UserDirection", ball), 1, 0));
		ball.AddComponent<Ball> ();
		Host.RegisterAsset ("Prefaps/BallGoalGame", ball);

		// Only KhoiParticle gets FollowThisObject, with no FollowObject set here.
		foreach (string name in new[] { "HurtParticle", "DatParticle", "KhoiParticle", "Smoke", "Explosion" }) {
			GameObject fx = Obj (name);
			fx.AddComponent<ParticleSystem> ();
			if (name == "KhoiParticle") {
				fx.AddComponent<FollowThisObject> ();
			}
			Host.RegisterAsset ("Prefaps/" + name, fx);
		}

		GameObject popup = Ui ("DetailItemPopUp");
		// The "Box" tag lets CloseBox, also wired to its Close button, hide the popup.
		popup.tag = "Box";
		GameObject box = Ui ("Box", popup);
		Btn ("BuyBtn", box);
		Img ("Avatar", box);
		GameObject info = Ui ("Info", box);
		Txt ("Name", info);
		Txt ("Des", info);
		GameObject price = Ui ("Price", box);
		Txt ("Text", price);
		GameObject icon = Ui ("Icon", price);
		Img ("Currency", icon);
		Img ("Gem", icon);
		Btn ("Close", box).onClick.AddListener (Sole.GlobalCanvas.CloseBox);
		Host.RegisterAsset ("Prefaps/DetailItemPopUp", popup);

		for (int i = 0; i < 3; i++) {
			Host.RegisterAsset ("Characters/Character" + i, Player ("Character" + i));
			Host.RegisterAsset ("Guide/Character" + i, new Sprite ("Guide" + i));
			// Each character gets 3 variants times 2 parts, six skin sprites. SetupCharacter
			// strips "_B" or "_C" to find the prefab, while skin paths keep the variant.
			foreach (string v in new[] { "", "_B", "_C" }) {
				foreach (string part in new[] { "Body", "UpperBody" }) {
					Host.RegisterAsset ("Skins/Character" + i + v + "/" + part, new Sprite ("Character" + i + v + part));
				}
			}
		}
		foreach (string id in ShopIds) {
			Host.RegisterAsset ("Avatar/" + id, new Sprite (id));
		}
		for (int i = 0; i < 4; i++) {
			Host.RegisterAsset ("Avatar/Ball" + i + "Pack", new Sprite ("Ball" + i + "Pack"));
		}
	}

	static GameObject Bonus (string name, GameObject effect, bool coin) {
		GameObject g = Spr (Obj (name));
		Body (g, false);
		BonusScript b = g.AddComponent<BonusScript> ();
		b.isCoinBonus = coin;
		// Exactly one of the two flags is true, chosen by coin.
		b.isHeartBonus = !coin;
		b.value = 1;
		b.Effect = effect;
		return g;
	}

	// The player: stands on the ground (collider bottom at y - 0.5 + offset), runs by ScrollingScript.
	static GameObject Player (string id) {
		GameObject p = Obj (id, null, 0, 0, "Player");
		// A dynamic body with gravity scale 5, so jumps fall back quickly.
		Body (p, false, 5);
		Box (p, 1, 2).offset = new Vector2 (0, 0.5f);
		p.AddComponent<Animator> ();
		PlayerBehaviour pb = p.AddComponent<PlayerBehaviour> ();
		pb.TypeControl1 = true;
		HealthScript h = p.AddComponent<HealthScript> ();
		h.isEnemy = false;
		h.hpOriginal = 2;
		h.hp = 2;
		h.saveHPToPlayerPref = true;
		// The player moves forward at 10 units a second, reaching the goal game at x 100 in about
		// 10 seconds.
		p.AddComponent<ScrollingScript> ().speed = new Vector2 (10, 0);
		p.AddComponent<PlayerEquipment> ();
		GameObject body = Spr (Obj ("Body", Obj ("Character", p), 0, 0.5f));
		GameObject upper = Spr (Obj ("UpperBody", body, 0, 0.5f));
		Spr (Obj ("FireImg", Obj ("Fire", Obj ("Equip", upper))));
		// The renderer named "Ball" has no "Skins/.../Ball" entry, so CharacterReSkin keeps its
		// current sprite.
		Spr (Obj ("Ball", p, 0.6f, -0.2f)).AddComponent<AutoChangeItem> ().itemType = AutoChangeItem.ItemType.Ball;
		// Runs last, so every child made above also lands on layer 8.
		Sole.Useful.SetLayerRecursively (p, 8);
		return p;
	}
}
