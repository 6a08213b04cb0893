/*
 * Drives the player's hammer: a tap starts the strike animation, trigger collisions during the
 * swing record what was struck, and CheckHit turns that record into score, stars, a slowdown, a
 * life, or a failure. OnTriggerEnter sets isHitted and hitBy and CheckHit reads and clears them,
 * so CheckHit must run after the swing's collisions, and a call with nothing recorded counts as a
 * miss. Both failure coroutines wait one second and then either revive through Reverse, if a life
 * was collected, or raise game over. Reverse clears every pooled pin and pickup and puts
 * PinManager back into a playable state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Hammer : MonoBehaviour {
	public enum HitBy
	{
		/// <summary>
		/// NONE means nothing has been recorded since the last CheckHit.
		/// </summary>
		PIN,STAR,SPIKES,POWERUP,LIFE,NONE
	}
	/// <summary>
	/// Assigned in Awake with no check, so the last hammer to wake is the one other code reaches.
	/// </summary>
	public static  Hammer Instance;
	GameMode mode;
	public Animator hammerAnimator;
	public GameObject shadow;
	public GameObject hitParticle;
	public GameObject lifeUI;
	/// <summary>
	/// Hashed once in Start and reused by every tap in Update.
	/// </summary>
	public static int HAMMER_HIT_KEY;
	public LayerMask layerMask;
	/// <summary>
	/// Each collision overwrites this, so if one swing touches several objects, the last collider
	/// entered decides the outcome.
	/// </summary>
	HitBy hitBy = HitBy.NONE;
	bool isRotating = false;
	bool gotPowerup = false;
	bool bigHammer = false;
	/// <summary>
	/// Pin hits left before Reset runs, while the big hammer is on or time runs at the slowdown's
	/// 0.7 speed or slower.
	/// </summary>
	int hitsBeforeReset = 6;
	bool notHere = false;
	Vector3 initRotation;
	Vector3 initPosition;
	public Transform whackBroken;
	/// <summary>
	/// Cleared on every accepted tap and set when a Platform collider is entered during the swing.
	/// </summary>
	bool hitPlatform = false;
	/// <summary>
	/// Keeps only the first platform entered in a swing; the failure coroutines place whackBroken
	/// at this transform's parent.
	/// </summary>
	Transform hitPlatformTransform;
	bool isHitted=false;
	public ParticleEffects pe;
	/// <summary>
	/// Guards Reverse so a second revival cannot start while one is still running.
	/// </summary>
	bool inReverse;
	public bool gotLife = false;
	public GameObject brokenSprite;
	public GameObject cameraOb;

	// Use this for initialization
	void Awake () {
		Instance = this;
	}
	void Start () {
		HAMMER_HIT_KEY = Animator.StringToHash ("isToHit");
		ChangeHammer ();
	}
	/// <summary>
	/// Hides every skin under child 0 and every shadow child, then shows the one indexed by the
	/// CURRENT_HAMMER pref; that index must be below both child counts. The shadow is shown only in
	/// NONSTOP mode. Both broken visuals are tinted from particleColor indexed by CURRENT_PLATFORM.
	/// The hammer's current local pose is stored as the pose Reverse restores, so calling this
	/// after the hammer has moved changes that pose.
	/// </summary>
	public void ChangeHammer(){
		//changing skin
		for (int i = 0; i < transform.GetChild (0).childCount; i++) {
			transform.GetChild (0).GetChild (i).gameObject.SetActive (false);
		}
		for(int i=0;i<shadow.transform.childCount;i++){
			shadow.transform.GetChild (i).gameObject.SetActive (false);
		}
		transform.GetChild (0).GetChild (PlayerPrefs.GetInt ("CURRENT_HAMMER")).gameObject.SetActive (true);
		if (PinManager.gPlayMode == GamePlayMode.NONSTOP) {

			shadow.transform.GetChild (PlayerPrefs.GetInt ("CURRENT_HAMMER")).gameObject.SetActive (true);
		}
		brokenSprite.GetComponent<SpriteRenderer> ().color = PinManager.Instance.particleColor [PlayerPrefs.GetInt ("CURRENT_PLATFORM")];
		whackBroken.GetChild (0).GetChild (0).GetComponent<Image> ().color = PinManager.Instance.particleColor [PlayerPrefs.GetInt ("CURRENT_PLATFORM")];
		// setting player position initially
		initPosition = transform.localPosition;
		initRotation = transform.localEulerAngles;
	}
	void KeepRotation()
	{
		// Stops the loop once pins stop moving, so that the next pin hit can start it again;
		// otherwise it calls itself again every 12 to 18 seconds.
		if (!PinManager.Instance.isToMove) {
			isRotating = false;
			return;
		}
		// With 1.5, each tween lasts 3 s: the parent turns +10° and then -10° after a 3 s delay,
		// while it moves to x 2 and then back to x 1.5.
		float speedFactor = 1.5f;
		if (PinManager.gPlayMode == GamePlayMode.NONSTOP) {
			LeanTween.rotateAround (transform.parent.gameObject, Vector3.up, 10f, 2f * speedFactor);
			LeanTween.rotateAround (transform.parent.gameObject, Vector3.up, -10f, 2f * speedFactor).setDelay (2f * speedFactor);
			LeanTween.moveX (transform.parent.gameObject, 2f, 2f * speedFactor);
			LeanTween.moveX (transform.parent.gameObject, 1.5f, 2f * speedFactor).setDelay (2f * speedFactor);
		}
		Invoke ("KeepRotation",Random.Range (8f,12f)*speedFactor);
	}
	// Update is called once per frame
	void Update () {
		// && binds tighter than ||. A tap counts when relSpeed is positive and the player is
		// outside the tutorial, or is in the tutorial and the tutorial collider has been hit. The
		// second clause needs no tap at all: outside the tutorial, doNotDie together with
		// TutorialCollider.gotHit triggers a swing by itself.
		if (Input.GetMouseButtonDown (0) && PinManager.Instance.relSpeed > 0f && (!GlobalData.isInTutorial || (GlobalData.isInTutorial && TutorialCollider.gotHit))
			|| (!GlobalData.isInTutorial && PinManager.Instance.doNotDie && TutorialCollider.gotHit)) {
			if (PinManager.Instance.isToMove && GlobalData.isInGamePlay && !GlobalData.isInPause) {
				hitPlatform = false;
				// Clearing gotHit means the no-tap path fires once for each time the flag is set.
				TutorialCollider.gotHit = false;
				PinManager.Instance.moveSpeed = PinManager.CURRENT_MOVE_SPEED;
				hammerAnimator.SetTrigger (HAMMER_HIT_KEY);
				PinManager.Instance.tapHand.SetActive (false);
				PinManager.Instance.dontTapHand.SetActive (false);
				// The original scale is captured before the tweens start, so the shadow squashes
				// to 80% over 0.05 s and then returns to this exact size over 0.08 s.
				Vector3 biggerScale = shadow.transform.localScale;
				LeanTween.scale (shadow, new Vector3 (shadow.transform.localScale.x*0.8f, shadow.transform.localScale.y*0.8f, 1), 0.05f);
				LeanTween.scale (shadow, biggerScale, 0.08f).setDelay (0.05f);
			}
		}
	}
	void FixedUpdate () {
		if (PinManager.gPlayMode==GamePlayMode.NONSTOP) {
			RaycastHit hit;
			// Casts up to 5 units straight down from child 1 against layerMask; on a miss the
			// shadow keeps its last position.
			if (Physics.Raycast (transform.GetChild (1).position, -Vector3.up, out hit, 5f, layerMask)) {
				shadow.transform.localPosition = hit.point;
			}
		}
	}
	void OnTriggerExit (Collider info) {
		
	}
	void OnTriggerEnter(Collider info)
	{
		// While canProduce is false, which the failure coroutines and Reverse set, every collision
		// is ignored and nothing is recorded.
		if (!PinManager.Instance.canProduce) {
			return;
		}
		// For Collide with Platform
		if (info.gameObject.layer == LayerMask.NameToLayer ("Platform")) {
			if (!hitPlatform) {
				hitPlatformTransform = info.transform;
			}
			hitPlatform = true;
		}
		// For collide with a simple Pin.
		if (info.gameObject.layer == LayerMask.NameToLayer ("Pin")) {
			// Disabling the collider first stops the same object from being counted again on a
			// later contact.
			info.GetComponent<Collider> ().enabled = false;
			if (info.gameObject.tag == "Pin") {
				Vector3 localPos = info.transform.position;
				if (PinManager.gPlayMode == GamePlayMode.NONSTOP) {
					localPos.y = -0.7f;
					LeanTween.moveY (info.gameObject, -Random.Range (0.65f, 0.72f), 0.08f);
				}
				else if (PinManager.gPlayMode == GamePlayMode.MIX) {
					localPos.y = 1.7f;
					LeanTween.moveLocalY (info.gameObject, info.transform.localPosition.y - 2, 0.15f);
				}
			
				// Random.Range with ints returns 0 to 9, so the hit particle shows on 70% of pin
				// hits; turning it off and on again restarts it.
				if (Random.Range (0, 10) < 7) {
					hitParticle.SetActive (false);
					hitParticle.SetActive (true);
					localPos.y = -0.7f;
					hitParticle.transform.localPosition = localPos;
				}
				SoundManager.Instance.PlaySound (SoundManager.Instance.scoreCollect);
			} else if (info.gameObject.tag == "Bottle") {
				// Both children are hidden and child 1 is then shown again, which restarts the
				// shattered version; in MIX mode its first child stays hidden.
				info.transform.GetChild (0).gameObject.SetActive (false);
				info.transform.GetChild (1).gameObject.SetActive (false);
				if (GameModeManager.GetPlayMode () == GamePlayMode.MIX) {
					info.transform.GetChild (1).GetChild (0).gameObject.SetActive (false);
				}
				info.transform.GetChild (1).gameObject.SetActive (true);
				SoundManager.Instance.PlaySound (SoundManager.Instance.glassBreak);
			} else if (info.gameObject.tag == "Bulb") {
				info.transform.GetChild (0).gameObject.SetActive (false);
				info.transform.GetChild (1).gameObject.SetActive (false);
				info.transform.GetChild (1).gameObject.SetActive (true);
				if (GameModeManager.GetPlayMode () == GamePlayMode.MIX) {
					info.transform.GetChild (1).GetChild (0).gameObject.SetActive (false);
				}
				SoundManager.Instance.PlaySound (SoundManager.Instance.glassBreak);
			}
			isHitted = true;
			hitBy = HitBy.PIN;
			// Shakes the camera on 60% of pin hits made with the big hammer.
			if (bigHammer && Random.Range (0, 10) < 6) {
				Camera.main.GetComponent<CameraShake> ().ShakeCamera (0.1f, 0.08f, 0.005f);
			}
		}
		// For collide with star.
		if (info.gameObject.layer == LayerMask.NameToLayer ("Star")) {
			info.GetComponent<BoxCollider>().enabled = false;
			info.transform.GetChild (0).gameObject.SetActive (false);
			GameObject pop = Instantiate<GameObject> (PinManager.Instance.starParticle);
			pop.SetActive (true);
			pop.transform.localPosition = info.transform.localPosition;
			// The spawned effect is destroyed after 4 s; the life and powerup effects below last 2
			// s.
			Destroy (pop,4);
			isHitted = true;
			hitBy = HitBy.STAR;
		}
		// For collide with Life.
		if (info.gameObject.layer == LayerMask.NameToLayer ("Life")) {
			info.GetComponent<BoxCollider>().enabled = false;
			info.transform.GetChild (0).gameObject.SetActive (false);
			SoundManager.Instance.PlaySound (SoundManager.Instance.lifeCollect);
			GameObject pop = Instantiate<GameObject> (PinManager.Instance.lifeParticle);
			pop.SetActive (true);
			pop.transform.localPosition = info.transform.localPosition;
			Destroy (pop,2);
			isHitted = true;
			hitBy = HitBy.LIFE;
		}
		// For collide with Spikes.
		if (info.gameObject.layer == LayerMask.NameToLayer ("Spikes")) {
			isHitted = true;
			hitBy = HitBy.SPIKES;
			info.GetComponent<BoxCollider>().enabled = false;
			info.transform.GetChild (0).gameObject.SetActive (false);
			SoundManager.Instance.PlayBlastSound ();
			// With the big hammer the spikes simply disappear, with no explosion, and CheckHit
			// then skips the failure path.
			if (bigHammer) {
				info.gameObject.SetActive (false);
			} else {
				PinManager.Instance.bombExplosion.transform.localPosition = info.transform.localPosition;
				PinManager.Instance.bombExplosion.SetActive (false);
				PinManager.Instance.bombExplosion.SetActive (true);
				Camera.main.GetComponent<CameraShake> ().ShakeCamera (0.2f, 0.1f, 0.004f);
			}
		}
		// For collide with PowerUp.
		if (info.gameObject.layer == LayerMask.NameToLayer ("Powerup")) {
			isHitted = true;
			hitBy = HitBy.POWERUP;
			info.GetComponent<BoxCollider>().enabled = false;
			info.transform.GetChild (0).gameObject.SetActive (false);
			gotPowerup = true;
			GameObject pop = Instantiate<GameObject> (PinManager.Instance.pwParticle);
			pop.SetActive (true);
			pop.transform.localPosition = info.transform.localPosition;
			Destroy (pop,2);
			SoundManager.Instance.PlaySound (SoundManager.Instance.slowdown);
		}
	}
	/// <summary>
	/// Resolves the swing once its collisions are in. Example for the pin counter: after a powerup
	/// sets timeScale to 0.7, each pin hit takes one off hitsBeforeReset, so the sixth hit calls
	/// Reset 0.05 s later. If the big hammer is also on, both checks below run and each hit takes
	/// off two, so three hits are enough.
	/// </summary>
	public void CheckHit () {
		if (isHitted) {
			isHitted = false;
			if (hitBy == HitBy.PIN) {
				Manager.ScoreIncreaseEvent ();
				if (bigHammer) {
					hitsBeforeReset--;
					if (hitsBeforeReset <= 0) {
						Invoke ("Reset", 0.05f);
					}
				}
				if (Time.timeScale <= 0.7f) {
					hitsBeforeReset--;
					if (hitsBeforeReset <= 0) {
						Invoke ("Reset", 0.05f);
					}
				}
				// Swaying starts after the score passes 10, again after it stops, and never in the tutorial.
				if (ScoreManager.score > 10 && !isRotating && !GlobalData.isInTutorial) {
					isRotating = true;
					Invoke ("KeepRotation",Random.Range (2f,4f));
				}
			} else if (hitBy == HitBy.STAR) {
				Manager.RubyScoreIncreaseEvent ();
				SoundManager.Instance.PlaySound (SoundManager.Instance.giveStar);
			} else if (hitBy == HitBy.SPIKES) {
				if (!bigHammer) {
					StartCoroutine (GOBySpike ());
				}
			} else if (hitBy == HitBy.POWERUP) {
				// The powerup slows time to 0.7. Invoke delays run on scaled time, so the 2.5 s
				// delay lasts about 3.6 real seconds, unless the pin counter triggers Reset
				// sooner.
				Time.timeScale = 0.7f;
				Invoke ("Reset", 2.5f);
			} else if (hitBy == HitBy.LIFE) {
				// The failure coroutines read lifeFound to choose between revival and game over.
				PinManager.Instance.lifeFound = true;
				lifeUI.SetActive (true);
				lifeUI.GetComponent<ZoomAnim> ().enabled = true;
				lifeUI.GetComponent<ZoomAnim> ().PlayAnim ();
				lifeUI.transform.localScale = Vector3.one;
				lifeUI.transform.localPosition = new Vector2(-275f,464f);
			}
		} else {
			// A swing that recorded nothing is a miss, and the miss starts the failure sequence.
			StartCoroutine (GO ());
		}
		hitBy = HitBy.NONE;
	}
	/// <summary>
	/// ZoomAnim is turned off so it does not fight the tween. The heart is reset to its corner
	/// spot, eases to the centre with an overshoot, and plays the heartbeat sound when it arrives.
	/// </summary>
	void PlayLifeAnimation () {
		lifeUI.GetComponent<ZoomAnim> ().enabled = false;
		lifeUI.transform.localScale = Vector3.one;
		lifeUI.transform.localPosition = new Vector2(-275f,464f);
		LeanTween.moveLocal (lifeUI,Vector3.zero, 0.3f).setEaseOutBack().setOnComplete(delegate (object success){
			SoundManager.Instance.PlaySound(SoundManager.Instance.heartbeat);
		});
		lifeUI.GetComponent<Animator> ().SetTrigger ("PlayAnim");
		LeanTween.delayedCall (0.1f, () => {
		});
	}
	/// <summary>
	/// Revives play after a failure when a life was found. canProduce stays false until the
	/// PinManager drop tween finishes, so no collision counts while the board is being cleared.
	/// </summary>
	public IEnumerator Reverse (float speed, float duration) {
		if (inReverse) {
			yield break;
		}
		inReverse = true;
		PinManager.Instance.fromRevival = 2;
		PinManager.Instance.canProduce = false;
		gotLife = true;
		PlayLifeAnimation ();
		transform.localPosition = initPosition;
		transform.localEulerAngles = initRotation;
		// Waits through the life animation before the board is cleared.
		yield return new WaitForSeconds (1.3f);
		lifeUI.SetActive (false);

			
		whackBroken.gameObject.SetActive (false);
		PinManager.Instance.isToMove = true;
		PinManager.Instance.relSpeed *= -speed;
		PinManager.Instance.canProduce = false;
		PinManager.Instance.relSpeed = 1;
		// currentPins is zeroed and every pooled pin, bottle and bulb is deactivated, so none
		// stays on the board after the revival.
		foreach (GameObject pin in PinManager.Instance.pinList) {
			PinManager.Instance.currentPins = 0;
			pin.SetActive (false);
		}
		foreach (GameObject pin in PinManager.Instance.bottleList) {
			PinManager.Instance.currentPins = 0;
			pin.SetActive (false);
		}
		foreach (GameObject pin in PinManager.Instance.bulbList) {
			PinManager.Instance.currentPins = 0;
			pin.SetActive (false);
		}
		// The pin board drops 6 units over 0.25 s and then snaps back to zero. Only then does
		// production resume, and every hole is hidden along with its child 1, the miss marker that
		// GO shows.
		LeanTween.moveLocalY (PinManager.Instance.gameObject, -6f, 0.25f).setOnComplete (delegate(object success) {
			PinManager.Instance.transform.localPosition = Vector3.zero;
			PinManager.Instance.canProduce = true;
			foreach (GameObject ob in PinManager.Instance.holeList) {
				ob.SetActive (false);
				ob.transform.GetChild(1).gameObject.SetActive (false);
			}
		});
		// Spikes, stars, powerups and lives are moved to -1000 and deactivated.
		foreach (GameObject pin in PinManager.Instance.spikesList) {
			pin.transform.localPosition = new Vector3 (-1000f, -1000f);
			pin.SetActive (false);
		}
		foreach (GameObject pin in PinManager.Instance.starList) {
			pin.transform.localPosition = new Vector3 (-1000f, -1000f);
			pin.SetActive (false);
		}
		foreach (GameObject pin in PinManager.Instance.pwList) {
			pin.transform.localPosition = new Vector3 (-1000f, -1000f);
			pin.SetActive (false);
		}
		foreach (GameObject pin in PinManager.Instance.lifeList) {
			pin.transform.localPosition = new Vector3 (-1000f, -1000f);
			pin.SetActive (false);
		}
		PinManager.Instance.lifeFound = false;
		// inReverse is cleared before the drop tween finishes, so a new revival could start while
		// canProduce is still false.
		inReverse = false;

		PinManager.Instance.lastScore = ScoreManager.score;
		PinManager.Instance.noLife = false;
	}
	void ResetTimeGradually () {
		// Adds 0.05 every 0.04 scaled seconds; starting from 0.7 this takes about six steps.
		// Nothing clamps the value, so the last step can leave timeScale slightly above 1.
		Time.timeScale += 0.05f;
		if (Time.timeScale < 1) {
			Invoke ("ResetTimeGradually", 0.04f);
		}
	}
	/// <summary>
	/// Ends the big hammer and powerup state. It restarts the pin counter at 6, hides child 2, and
	/// restores the sizes of child 1 and the shadow; time returns to normal gradually instead of at
	/// once.
	/// </summary>
	void Reset () {
		bigHammer = false;
		hitsBeforeReset = 6;
		if (Time.timeScale < 1) {
			Invoke ("ResetTimeGradually", 0.04f);
		}
		Instance.transform.GetChild (2).gameObject.SetActive (false);
		Instance.transform.GetChild (1).localScale = new Vector3 (0.7f, 0.55f, 0.85f);
		shadow.transform.localScale = new Vector3 (5, 5, 1);
		gotPowerup = false;
	}
	/// <summary>
	/// Failure caused by spikes. Unlike GO, it plays no fail sound or particle effect and never
	/// marks holes. timeScale is forced to 1 so that the one-second wait is not stretched by a
	/// slowdown.
	/// </summary>
	IEnumerator GOBySpike () {
		
		Time.timeScale = 1f;
		PinManager.Instance.canProduce = false;
		shadow.SetActive (false);
		// Pausing the parent's tweens freezes any sway that KeepRotation started.
		LeanTween.pause (transform.parent.gameObject);
		StartCoroutine (Actions.DoShake (cameraOb, 0.2f, 0.2f, 1f));
		PinManager.Instance.isToMove = false;

		brokenSprite.transform.localPosition = shadow.transform.localPosition;
		if (PinManager.gPlayMode == GamePlayMode.NONSTOP) {
			brokenSprite.SetActive (true);
		} else {
			// Outside NONSTOP, the broken marker appears only if a platform was struck during this
			// swing.
			if (hitPlatform) {
				whackBroken.gameObject.SetActive (true);
				whackBroken.localPosition = hitPlatformTransform.parent.localPosition;
			}
		}
		yield return new WaitForSeconds (1f);
		if (PinManager.Instance.lifeFound) {
			brokenSprite.SetActive (false);
			shadow.SetActive (true);
			StartCoroutine(Reverse (2.5f, 0.5f));
			yield break;
		}
		Manager.GameOverEvent ();
		yield return null;
	}

	/// <summary>
	/// Failure after a swing that recorded nothing.
	/// </summary>
	IEnumerator GO () {
		Time.timeScale = 1f;
		PinManager.Instance.canProduce = false;
		shadow.SetActive (false);
		LeanTween.pause (transform.parent.gameObject);
		SoundManager.Instance.PlaySound (SoundManager.Instance.charFail);
		StartCoroutine (Actions.DoShake (cameraOb, 0.2f, 0.2f, 1f));

		brokenSprite.transform.localPosition = shadow.transform.localPosition;
		if (PinManager.gPlayMode == GamePlayMode.NONSTOP) {
			brokenSprite.SetActive (true);
			pe.gameObject.SetActive (true);
			pe.PlayEffect ();
			pe.transform.localPosition = shadow.transform.localPosition;
		} else {
			if (hitPlatform) {
				whackBroken.gameObject.SetActive (true);
				whackBroken.localPosition = hitPlatformTransform.parent.localPosition;
			} else {
				// If no platform was struck, every hole shows its child 1 marker; Reverse hides
				// these again.
				foreach (GameObject ob in PinManager.Instance.holeList) {
					ob.transform.GetChild (1).gameObject.SetActive (true);
				}
			}
		}
		PinManager.Instance.isToMove = false;
		yield return new WaitForSeconds (1f);
		if (PinManager.Instance.lifeFound) {
			brokenSprite.SetActive (false);
			shadow.SetActive (true);
			pe.gameObject.SetActive (false);
			StartCoroutine(Reverse (2.5f, 0.5f));
			yield break;
		}
		Manager.GameOverEvent ();
		yield return null;
	}
}
