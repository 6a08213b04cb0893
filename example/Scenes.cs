/*
 * Builds every scene's objects in code. Boot hooks Build to scene loads once, loads the social
 * graph, seeds Random, makes the persistent FB root and loads Splash; each later load runs Build,
 * which builds by scene name. Roots are made inactive, given their components and fields, and
 * activated last, so components wake with their fields set. Roots lists each parentless object
 * made, for Program's show command.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using Notification;

// Builds each scene in code, as the scene files would: roots inactive until their fields are set.
public static class Scenes {
	public static List<GameObject> Roots = new List<GameObject> ();
	/// <summary>
	/// Keeps a second Boot from adding Build to sceneLoaded twice, which would build each scene
	/// twice.
	/// </summary>
	static bool hooked;

	public static void Boot (string graphJson, int seed) {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if (!hooked) {
			hooked = true;
			SceneManager.sceneLoaded += Build;
		}
		FB.LoadGraph (graphJson);
		Random.InitState (seed);
		// The root is made before the first scene load, and Navigation's DontDestroyOnLoad keeps
		// it, with all its children, through later loads.
		Root ();
		SceneManager.LoadScene ("Splash");
	}

	static void Build (Scene s) {
		// Objects destroyed by the load test false and are dropped, while the kept FB root stays.
		Roots.RemoveAll (r => !r);
		if (s.name == "Splash")
			Make ("Splash").AddComponent<SwitchScene> ();
		else if (s.name == "GamePlay")
			GamePlay ();
		else if (s.name == "Purchase") {
			// Inactive so nothing here wakes before the wallet is wired; it is activated at the
			// end of this branch.
			GameObject g = Make ("Shop", null, false);
			PurchasePage p = g.AddComponent<PurchasePage> ();
			// Balance also fills UIStarShadow through its out parameter, and both labels sit under
			// one Wallet.
			p.UIStarBalance = Balance (g, out p.UIStarShadow);
			GameObject wallet = p.UIStarBalance.transform.parent.gameObject;
			wallet.AddComponent<Animation> ();
			wallet.AddComponent<ShakeAnim> ().isScale = true;
			g.SetActive (true);
		} else if (s.name == "IncentiveWheel") {
			GameObject g = Make ("Bonus", null, false);
			IncentiveWheel w = g.AddComponent<IncentiveWheel> ();
			w.UIBalance = Balance (g, out w.UIBalanceShadow);
			// Wheel is active itself but only becomes active in the hierarchy once Bonus is.
			GameObject wheel = Make ("Wheel", g.transform);
			wheel.AddComponent<Rigidbody2D> ();
			wheel.AddComponent<RotateFortuneWheel> ();
			g.SetActive (true);
		}
	}

	/// <summary>
	/// Parentless objects are added to Roots and children are not. With active true under an
	/// inactive parent, the object stays inactive in the hierarchy until the parent turns on.
	/// </summary>
	static GameObject Make (string name, Transform parent = null, bool active = true) {
		GameObject g = new GameObject (name);
		if (parent)
			g.transform.SetParent (parent);
		else
			Roots.Add (g);
		g.SetActive (active);
		return g;
	}
	static GameObject Place (GameObject g, float x, float y) {
		g.transform.localPosition = new Vector3 (x, y, 0);
		return g;
	}
	static Text Label (string name, Transform parent, string text = "", bool active = true) {
		Text t = Make (name, parent, active).AddComponent<Text> ();
		t.text = text;
		return t;
	}
	static GameObject Box (GameObject g, float w, float h, bool trigger) {
		BoxCollider b = g.AddComponent<BoxCollider> ();
		b.size = new Vector3 (w, h, 1);
		b.isTrigger = trigger;
		return g;
	}
	// The balance and its shadow under one "Wallet", which PurchaseAnim never hides.
	static Text Balance (GameObject g, out Text shadow) {
		Transform w = Make ("Wallet", g.transform).transform;
		shadow = Label ("BalanceShadow", w, "", false);
		return Label ("Balance", w);
	}
	// A prefab: child 0 with a variant per platform, child 1 with a child; a body unless layer is null.
	static GameObject Item (string n, string layer, string tag = "Untagged") {
		// Inactive so the prefab itself never shows or runs; a null layer also skips the tag
		// argument and adds no Rigidbody or BoxCollider, as for Hole.
		GameObject g = Make (n, null, false);
		Transform c = Make ("Body", g.transform).transform;
		Make ("V0", c);
		Make ("V1", c);
		Make ("Shard", Make ("Bits", g.transform).transform);
		if (layer != null) {
			g.tag = tag;
			g.layer = LayerMask.NameToLayer (layer);
			g.AddComponent<Rigidbody> ();
			g.AddComponent<BoxCollider> ();
		}
		return g;
	}

	/// <summary>
	/// The FB root holds the social and app-wide components and their UI; it is activated only at
	/// the end, once every field is set.
	/// </summary>
	static void Root () {
		GameObject root = Make ("FB", null, false);
		Transform rootTransform = root.transform;
		FBActionHandler handler = root.AddComponent<FBActionHandler> ();
		handler.fbAppId = "1234567890";
		handler.giftId = "555";
		handler.appLinkId = "hammer";
		handler.fbShareImageLink = "https://example.com/hammer.png";
		root.AddComponent<FBEventReceiver> ();
		root.AddComponent<Navigation> ();
		root.AddComponent<PurchaseAnim> ();
		SoundManager sound = root.AddComponent<SoundManager> ();
		sound.source = root.AddComponent<AudioSource> ();
		// Reflection gives each public AudioClip field of SoundManager a clip named after it, so
		// blast gets a clip named blast.
		foreach (FieldInfo fi in typeof (SoundManager).GetFields ())
			if (fi.FieldType == typeof (AudioClip))
				fi.SetValue (sound, new AudioClip { name = fi.Name });
		GameObject social = Make ("FBUI", rootTransform);
		FBUI fbui = social.AddComponent<FBUI> ();
		fbui.loadingIcon = Make ("Loading", social.transform, false);
		fbui.connectButton = Make ("Connect", social.transform);
		Label ("ConnectLabel", fbui.connectButton.transform, "Connect");
		fbui.container = Make ("Board", social.transform);
		// Row sits under the inactive Prefabs, so the template never shows; the copies
		// FBUI.ShowFriends makes under the active Board are active, since Row's own flag is on.
		GameObject row = Make ("Row", Make ("Prefabs", rootTransform, false).transform);
		DataFB rowData = row.AddComponent<DataFB> ();
		rowData.userName = Label ("Player", row.transform);
		rowData.scoreText = Label ("Points", row.transform);
		rowData.picture = Make ("Picture", row.transform).AddComponent<Image> ();
		fbui.rowPrefab = row;
		GameObject giftRoot = Make ("Gift", rootTransform);
		GiftNotification gift = giftRoot.AddComponent<GiftNotification> ();
		// GiftPanel starts hidden until ShowGiftNotif turns it on, as Popup does below until
		// OpenPopUp.
		gift.panel = Make ("GiftPanel", giftRoot.transform, false);
		gift.fromName = Label ("GiftFrom", gift.panel.transform);
		gift.amount = Label ("GiftAmount", gift.panel.transform);
		gift.picture = Make ("GiftPicture", gift.panel.transform).AddComponent<Image> ();
		GameObject notifyRoot = Make ("Notify", rootTransform);
		Notify notify = notifyRoot.AddComponent<Notify> ();
		notify.popup = Make ("Popup", notifyRoot.transform, false);
		notify.title = Label ("PopupTitle", notify.popup.transform);
		notify.message = Label ("PopupMessage", notify.popup.transform);
		root.SetActive (true);
	}

	/// <summary>
	/// Makes the four GamePlay roots inactive and activates them last, stage first, so Manager's
	/// Awake sets the play mode before anything on pins wakes.
	/// </summary>
	static void GamePlay () {
		GameObject stage = Make ("Stage", null, false), camera = Make ("Camera", null, false), pins = Make ("PinManager", null, false), arm = Make ("HammerArm", null, false);
		GameObject hammer = Place (Make ("Hammer", arm.transform), 0, 2), skins = Make ("Skins", hammer.transform);
		Transform stageTransform = stage.transform;
		stage.AddComponent<Manager> ();
		ScoreHandler balance = stage.AddComponent<ScoreHandler> ();
		balance.star = Label ("Stars", stageTransform);
		balance.starShadow = Label ("StarsShadow", stageTransform, "", false);
		// The MainCamera tag lets Camera.main find this object.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		camera.AddComponent<CameraShake> ();
		GameObject platform = Make ("Platform", stageTransform), shadow = Make ("Shadow", stageTransform);
		// Two of each: sky, skin, shadow, and a table whose Top is a solid box 20 wide and 0.6
		// high at y -0.5, on the Platform layer that Hammer's layerMask selects.
		for (int i = 0; i < 2; i++) {
			Make ("Sky" + i, camera.transform);
			Make ("Skin" + i, skins.transform);
			Make ("Shadow" + i, shadow.transform);
			Box (Place (Make ("Top", Make ("Table" + i, platform.transform).transform), 0, -0.5f), 20, 0.6f, false).layer = LayerMask.NameToLayer ("Platform");
		}
		shadow.transform.localScale = new Vector3 (5, 5, 1);
		// The landing trigger lies under the hammer: the arm at (2, 0) puts the hammer at (2, 2),
		// and HammerClip's 1.8 drop brings it to y 0.2, the trigger's height.
		Box (Place (Make ("Landing", stageTransform), 2, 0.2f), 1, 1, true).AddComponent<TutorialCollider> ();

		PinManager pinManager = pins.AddComponent<PinManager> ();
		pinManager.platform = platform;
		pinManager.camera = camera;
		// Pins, bottles and bulbs share the Pin layer and differ only by tag; spikes, stars,
		// slowmo and hearts get the separate layers TutorialCollider tells apart, with the default
		// tag.
		pinManager.prefab = Item ("Pin", "Pin", "Pin");
		pinManager.bottlePref = Item ("Bottle", "Pin", "Bottle");
		pinManager.bulbPref = Item ("Bulb", "Pin", "Bulb");
		pinManager.spikesPref = Item ("Spikes", "Spikes");
		pinManager.starPrefs = Item ("Star", "Star");
		pinManager.pwPrefs = Item ("Slowmo", "Powerup");
		pinManager.lifePrefs = Item ("Heart", "Life");
		pinManager.holePrefs = Item ("Hole", null);
		pinManager.starParticle = Make ("StarPop", null, false);
		pinManager.pwParticle = Make ("SlowmoPop", null, false);
		pinManager.lifeParticle = Make ("HeartPop", null, false);
		pinManager.bombExplosion = Make ("Blast", stageTransform, false);
		pinManager.hitParticle = Make ("Sparks", stageTransform, false);
		pinManager.tapHand = Make ("TapHand", stageTransform, false);
		pinManager.dontTapHand = Make ("DontTapHand", stageTransform, false);
		pinManager.modeName = Label ("Mode", stageTransform);
		pinManager.ps1 = Make ("Glow1", stageTransform).AddComponent<Renderer> ();
		pinManager.ps2 = Make ("Glow2", stageTransform).AddComponent<Renderer> ();
		pinManager.lightSrc = Make ("Light", stageTransform).transform;
		pinManager.particleColor = new Color[] { Color.white, new Color (1, 0.5f, 0) };

		Place (arm, 2, 0);
		Make ("Head", hammer.transform);
		Make ("Big", hammer.transform, false);
		Box (hammer, 1, 1, true);
		Hammer hammerScript = hammer.AddComponent<Hammer> ();
		hammerScript.hammerAnimator = hammer.AddComponent<Animator> ();
		hammer.AddComponent<HammerClip> ();
		hammerScript.shadow = shadow;
		// The Sparks object is shared by the pin manager and the hammer.
		hammerScript.hitParticle = pinManager.hitParticle;
		hammerScript.lifeUI = Make ("LifeUI", stageTransform, false);
		hammerScript.lifeUI.AddComponent<ZoomAnim> ();
		hammerScript.lifeUI.AddComponent<Animator> ();
		hammerScript.layerMask = LayerMask.GetMask ("Platform");
		hammerScript.whackBroken = Make ("Broken", stageTransform, false).transform;
		Make ("Image", Make ("Canvas", hammerScript.whackBroken).transform).AddComponent<Image> ();
		hammerScript.brokenSprite = Make ("Crack", stageTransform, false);
		hammerScript.brokenSprite.AddComponent<SpriteRenderer> ();
		hammerScript.pe = Make ("Dust", stageTransform, false).AddComponent<ParticleEffects> ();
		// ParticleEffects restarts its children by toggling them, so Puff is what the dust effect
		// replays.
		Make ("Puff", hammerScript.pe.transform);
		hammerScript.cameraOb = camera;
		stage.SetActive (true);
		camera.SetActive (true);
		pins.SetActive (true);
		arm.SetActive (true);
	}
}
