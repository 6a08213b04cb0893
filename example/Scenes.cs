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
			O ("Splash").AddComponent<SwitchScene> ();
		else if (s.name == "GamePlay")
			GamePlay ();
		else if (s.name == "Purchase") {
			GameObject g = O ("Shop", null, false);
			PurchasePage p = g.AddComponent<PurchasePage> ();
			p.UIStarBalance = Balance (g, out p.UIStarShadow);
			GameObject wallet = p.UIStarBalance.transform.parent.gameObject;
			wallet.AddComponent<Animation> ();
			wallet.AddComponent<ShakeAnim> ().isScale = true;
			g.SetActive (true);
		} else if (s.name == "IncentiveWheel") {
			GameObject g = O ("Bonus", null, false);
			IncentiveWheel w = g.AddComponent<IncentiveWheel> ();
			w.UIBalance = Balance (g, out w.UIBalanceShadow);
			GameObject wheel = O ("Wheel", g.transform);
			wheel.AddComponent<Rigidbody2D> ();
			wheel.AddComponent<RotateFortuneWheel> ();
			g.SetActive (true);
		}
	}

	static GameObject O (string n, Transform p = null, bool on = true) {
		GameObject g = new GameObject (n);
		if (p)
			g.transform.SetParent (p);
		else
			Roots.Add (g);
		g.SetActive (on);
		return g;
	}
	static GameObject P (GameObject g, float x, float y) {
		g.transform.localPosition = new Vector3 (x, y, 0);
		return g;
	}
	static Text T (string n, Transform p, string s = "", bool on = true) {
		Text t = O (n, p, on).AddComponent<Text> ();
		t.text = s;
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
		Transform w = O ("Wallet", g.transform).transform;
		shadow = T ("BalanceShadow", w, "", false);
		return T ("Balance", w);
	}
	// A prefab: child 0 with a variant per platform, child 1 with a child; a body unless layer is null.
	static GameObject Item (string n, string layer, string tag = "Untagged") {
		GameObject g = O (n, null, false);
		Transform c = O ("Body", g.transform).transform;
		O ("V0", c);
		O ("V1", c);
		O ("Shard", O ("Bits", g.transform).transform);
		if (layer != null) {
			g.tag = tag;
			g.layer = LayerMask.NameToLayer (layer);
			g.AddComponent<Rigidbody> ();
			g.AddComponent<BoxCollider> ();
		}
		return g;
	}

	static void Root () {
		GameObject r = O ("FB", null, false);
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
		GameObject u = O ("FBUI", t);
		FBUI ui = u.AddComponent<FBUI> ();
		ui.loadingIcon = O ("Loading", u.transform, false);
		ui.connectButton = O ("Connect", u.transform);
		T ("ConnectLabel", ui.connectButton.transform, "Connect");
		ui.container = O ("Board", u.transform);
		GameObject row = O ("Row", O ("Prefabs", t, false).transform);
		DataFB d = row.AddComponent<DataFB> ();
		d.userName = T ("Player", row.transform);
		d.scoreText = T ("Points", row.transform);
		d.picture = O ("Picture", row.transform).AddComponent<Image> ();
		ui.rowPrefab = row;
		GameObject gn = O ("Gift", t);
		GiftNotification gift = gn.AddComponent<GiftNotification> ();
		gift.panel = O ("GiftPanel", gn.transform, false);
		gift.fromName = T ("GiftFrom", gift.panel.transform);
		gift.amount = T ("GiftAmount", gift.panel.transform);
		gift.picture = O ("GiftPicture", gift.panel.transform).AddComponent<Image> ();
		GameObject nn = O ("Notify", t);
		Notify nf = nn.AddComponent<Notify> ();
		nf.popup = O ("Popup", nn.transform, false);
		nf.title = T ("PopupTitle", nf.popup.transform);
		nf.message = T ("PopupMessage", nf.popup.transform);
		r.SetActive (true);
	}

	static void GamePlay () {
		GameObject st = O ("Stage", null, false), cam = O ("Camera", null, false), pm = O ("PinManager", null, false), arm = O ("HammerArm", null, false);
		GameObject h = P (O ("Hammer", arm.transform), 0, 2), sk = O ("Skins", h.transform);
		Transform s = st.transform;
		st.AddComponent<Manager> ();
		ScoreHandler sh = st.AddComponent<ScoreHandler> ();
		sh.star = T ("Stars", s);
		sh.starShadow = T ("StarsShadow", s, "", false);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		cam.AddComponent<CameraShake> ();
		GameObject plat = O ("Platform", s), sd = O ("Shadow", s);
		for (int i = 0; i < 2; i++) {
			O ("Sky" + i, cam.transform);
			O ("Skin" + i, sk.transform);
			O ("Shadow" + i, sd.transform);
			Box (P (O ("Top", O ("Table" + i, plat.transform).transform), 0, -0.5f), 20, 0.6f, false).layer = LayerMask.NameToLayer ("Platform");
		}
		sd.transform.localScale = new Vector3 (5, 5, 1);
		Box (P (O ("Landing", s), 2, 0.2f), 1, 1, true).AddComponent<TutorialCollider> ();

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
		p.starParticle = O ("StarPop", null, false);
		p.pwParticle = O ("SlowmoPop", null, false);
		p.lifeParticle = O ("HeartPop", null, false);
		p.bombExplosion = O ("Blast", s, false);
		p.hitParticle = O ("Sparks", s, false);
		p.tapHand = O ("TapHand", s, false);
		p.dontTapHand = O ("DontTapHand", s, false);
		p.modeName = T ("Mode", s);
		p.ps1 = O ("Glow1", s).AddComponent<Renderer> ();
		p.ps2 = O ("Glow2", s).AddComponent<Renderer> ();
		p.lightSrc = O ("Light", s).transform;
		p.particleColor = new Color[] { Color.white, new Color (1, 0.5f, 0) };

		P (arm, 2, 0);
		O ("Head", h.transform);
		O ("Big", h.transform, false);
		Box (h, 1, 1, true);
		Hammer hm = h.AddComponent<Hammer> ();
		hm.hammerAnimator = h.AddComponent<Animator> ();
		h.AddComponent<HammerClip> ();
		hm.shadow = sd;
		hm.hitParticle = p.hitParticle;
		hm.lifeUI = O ("LifeUI", s, false);
		hm.lifeUI.AddComponent<ZoomAnim> ();
		hm.lifeUI.AddComponent<Animator> ();
		hm.layerMask = LayerMask.GetMask ("Platform");
		hm.whackBroken = O ("Broken", s, false).transform;
		O ("Image", O ("Canvas", hm.whackBroken).transform).AddComponent<Image> ();
		hm.brokenSprite = O ("Crack", s, false);
		hm.brokenSprite.AddComponent<SpriteRenderer> ();
		hm.pe = O ("Dust", s, false).AddComponent<ParticleEffects> ();
		O ("Puff", hm.pe.transform);
		hm.cameraOb = cam;
		st.SetActive (true);
		cam.SetActive (true);
		pm.SetActive (true);
		arm.SetActive (true);
	}
}
