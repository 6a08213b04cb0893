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
	static bool hooked;

	public static void Boot (string graphJson, int seed) {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if (!hooked) {
			hooked = true;
			SceneManager.sceneLoaded += Build;
		}
		FB.LoadGraph (graphJson);
		Random.InitState (seed);
		Root ();
		SceneManager.LoadScene ("Splash");
	}

	static void Build (Scene s) {
		Roots.RemoveAll (r => !r);
		if (s.name == "Splash")
			Make ("Splash").AddComponent<SwitchScene> ();
		else if (s.name == "GamePlay")
			GamePlay ();
		else if (s.name == "Purchase") {
			GameObject g = Make ("Shop", null, false);
			PurchasePage p = g.AddComponent<PurchasePage> ();
			p.UIStarBalance = Balance (g, out p.UIStarShadow);
			GameObject wallet = p.UIStarBalance.transform.parent.gameObject;
			wallet.AddComponent<Animation> ();
			wallet.AddComponent<ShakeAnim> ().isScale = true;
			g.SetActive (true);
		} else if (s.name == "IncentiveWheel") {
			GameObject g = Make ("Bonus", null, false);
			IncentiveWheel w = g.AddComponent<IncentiveWheel> ();
			w.UIBalance = Balance (g, out w.UIBalanceShadow);
			GameObject wheel = Make ("Wheel", g.transform);
			wheel.AddComponent<Rigidbody2D> ();
			wheel.AddComponent<RotateFortuneWheel> ();
			g.SetActive (true);
		}
	}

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

	static void Root () {
		GameObject r = Make ("FB", null, false);
		Transform t = r.transform;
		FBActionHandler f = r.AddComponent<FBActionHandler> ();
		f.fbAppId = "1234567890";
		f.giftId = "555";
		f.appLinkId = "hammer";
		f.fbShareImageLink = "https://example.com/hammer.png";
		r.AddComponent<FBEventReceiver> ();
		r.AddComponent<Navigation> ();
		r.AddComponent<PurchaseAnim> ();
		SoundManager sm = r.AddComponent<SoundManager> ();
		sm.source = r.AddComponent<AudioSource> ();
		foreach (FieldInfo fi in typeof (SoundManager).GetFields ())
			if (fi.FieldType == typeof (AudioClip))
				fi.SetValue (sm, new AudioClip { name = fi.Name });
		GameObject u = Make ("FBUI", t);
		FBUI ui = u.AddComponent<FBUI> ();
		ui.loadingIcon = Make ("Loading", u.transform, false);
		ui.connectButton = Make ("Connect", u.transform);
		Label ("ConnectLabel", ui.connectButton.transform, "Connect");
		ui.container = Make ("Board", u.transform);
		GameObject row = Make ("Row", Make ("Prefabs", t, false).transform);
		DataFB d = row.AddComponent<DataFB> ();
		d.userName = Label ("Player", row.transform);
		d.scoreText = Label ("Points", row.transform);
		d.picture = Make ("Picture", row.transform).AddComponent<Image> ();
		ui.rowPrefab = row;
		GameObject gn = Make ("Gift", t);
		GiftNotification gift = gn.AddComponent<GiftNotification> ();
		gift.panel = Make ("GiftPanel", gn.transform, false);
		gift.fromName = Label ("GiftFrom", gift.panel.transform);
		gift.amount = Label ("GiftAmount", gift.panel.transform);
		gift.picture = Make ("GiftPicture", gift.panel.transform).AddComponent<Image> ();
		GameObject nn = Make ("Notify", t);
		Notify nf = nn.AddComponent<Notify> ();
		nf.popup = Make ("Popup", nn.transform, false);
		nf.title = Label ("PopupTitle", nf.popup.transform);
		nf.message = Label ("PopupMessage", nf.popup.transform);
		r.SetActive (true);
	}

	static void GamePlay () {
		GameObject st = Make ("Stage", null, false), cam = Make ("Camera", null, false), pm = Make ("PinManager", null, false), arm = Make ("HammerArm", null, false);
		GameObject h = Place (Make ("Hammer", arm.transform), 0, 2), sk = Make ("Skins", h.transform);
		Transform s = st.transform;
		st.AddComponent<Manager> ();
		ScoreHandler sh = st.AddComponent<ScoreHandler> ();
		sh.star = Label ("Stars", s);
		sh.starShadow = Label ("StarsShadow", s, "", false);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		cam.AddComponent<CameraShake> ();
		GameObject plat = Make ("Platform", s), sd = Make ("Shadow", s);
		for (int i = 0; i < 2; i++) {
			Make ("Sky" + i, cam.transform);
			Make ("Skin" + i, sk.transform);
			Make ("Shadow" + i, sd.transform);
			Box (Place (Make ("Top", Make ("Table" + i, plat.transform).transform), 0, -0.5f), 20, 0.6f, false).layer = LayerMask.NameToLayer ("Platform");
		}
		sd.transform.localScale = new Vector3 (5, 5, 1);
		Box (Place (Make ("Landing", s), 2, 0.2f), 1, 1, true).AddComponent<TutorialCollider> ();

		PinManager p = pm.AddComponent<PinManager> ();
		p.platform = plat;
		p.camera = cam;
		p.prefab = Item ("Pin", "Pin", "Pin");
		p.bottlePref = Item ("Bottle", "Pin", "Bottle");
		p.bulbPref = Item ("Bulb", "Pin", "Bulb");
		p.spikesPref = Item ("Spikes", "Spikes");
		p.starPrefs = Item ("Star", "Star");
		p.pwPrefs = Item ("Slowmo", "Powerup");
		p.lifePrefs = Item ("Heart", "Life");
		p.holePrefs = Item ("Hole", null);
		p.starParticle = Make ("StarPop", null, false);
		p.pwParticle = Make ("SlowmoPop", null, false);
		p.lifeParticle = Make ("HeartPop", null, false);
		p.bombExplosion = Make ("Blast", s, false);
		p.hitParticle = Make ("Sparks", s, false);
		p.tapHand = Make ("TapHand", s, false);
		p.dontTapHand = Make ("DontTapHand", s, false);
		p.modeName = Label ("Mode", s);
		p.ps1 = Make ("Glow1", s).AddComponent<Renderer> ();
		p.ps2 = Make ("Glow2", s).AddComponent<Renderer> ();
		p.lightSrc = Make ("Light", s).transform;
		p.particleColor = new Color[] { Color.white, new Color (1, 0.5f, 0) };

		Place (arm, 2, 0);
		Make ("Head", h.transform);
		Make ("Big", h.transform, false);
		Box (h, 1, 1, true);
		Hammer hm = h.AddComponent<Hammer> ();
		hm.hammerAnimator = h.AddComponent<Animator> ();
		h.AddComponent<HammerClip> ();
		hm.shadow = sd;
		hm.hitParticle = p.hitParticle;
		hm.lifeUI = Make ("LifeUI", s, false);
		hm.lifeUI.AddComponent<ZoomAnim> ();
		hm.lifeUI.AddComponent<Animator> ();
		hm.layerMask = LayerMask.GetMask ("Platform");
		hm.whackBroken = Make ("Broken", s, false).transform;
		Make ("Image", Make ("Canvas", hm.whackBroken).transform).AddComponent<Image> ();
		hm.brokenSprite = Make ("Crack", s, false);
		hm.brokenSprite.AddComponent<SpriteRenderer> ();
		hm.pe = Make ("Dust", s, false).AddComponent<ParticleEffects> ();
		Make ("Puff", hm.pe.transform);
		hm.cameraOb = cam;
		st.SetActive (true);
		cam.SetActive (true);
		pm.SetActive (true);
		arm.SetActive (true);
	}
}
