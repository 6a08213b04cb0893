/*
 * Spawns and scrolls the objects of a lane game: pins, bottles, bulbs, stars, spikes, slow-motion
 * pickups and lives, all taken from object pools preloaded in Start. In Update, once a timer
 * passes the current interval and few enough pins are out, one weighted random roll picks what to
 * spawn at x = -4, and the interval for the next spawn is re-rolled as a short burst or a longer
 * gap. Active objects then move along their local right axis and are deactivated past x = 10. In
 * MIX play mode each object is paired with a pooled hole through listObs, and AddRoundPlatform
 * raises the object out of its hole and keeps the hole under it. ChangePlatform shows the
 * platform, hole and camera variants for the saved platform index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PinManager : MonoBehaviour
{
		/// <summary>
		/// One pool per kind; Update walks each list every frame to move its active members.
		/// </summary>
		public List<GameObject> pinList = new List<GameObject>();
		public List<GameObject> bottleList = new List<GameObject>();
		public List<GameObject> bulbList = new List<GameObject>();
		public List<GameObject> spikesList = new List<GameObject>();
		public List<GameObject> starList = new List<GameObject>();
		public List<GameObject> pwList = new List<GameObject>();
		public List<GameObject> lifeList = new List<GameObject>();
		public List<GameObject> holeList = new List<GameObject>();
		/// <summary>
		/// In MIX play mode, maps a spawned object to the hole taken from holeList for it; an entry
		/// is added only if the object has none and removed once the object leaves, so a reused
		/// pooled object gets a fresh hole.
		/// </summary>
		public Dictionary<GameObject,GameObject> listObs = new Dictionary<GameObject,GameObject>();

		public GameObject platform;
		public GameObject camera;

		public GameObject prefab;
		public GameObject bottlePref;
		public GameObject bulbPref;
		public GameObject spikesPref;
		public GameObject starPrefs;
		public GameObject pwPrefs;
		public GameObject bombExplosion;
		public GameObject hitParticle;
		public GameObject tapHand;
		public GameObject dontTapHand;
		public GameObject starParticle;
		public GameObject pwParticle;
		public GameObject lifePrefs;
		public GameObject lifeParticle;
		public GameObject holePrefs;
		public Text modeName;
		/// <summary>
		/// Copied from CURRENT_MOVE_SPEED in Start; zero or less stops Update entirely, both
		/// spawning and movement.
		/// </summary>
		public float moveSpeed = 6.5f; //Pins move speed
		public static  float MOVE_SPEED_CLASSIC = 6.5f; //Pins move speed
		public static  float MOVE_SPEED_WHACK = 4.5f; //Pins move speed
		/// <summary>
		/// Set in Start from the play mode; for a play mode other than CLASSIC or MIX it keeps
		/// whatever value it already held.
		/// </summary>
		public static float CURRENT_MOVE_SPEED;
		[HideInInspector]
		public float relSpeed = 1f; //Relative speed
		/// <summary>
		/// Counts only pins, bottles and bulbs: raised when one spawns, lowered when one passes x =
		/// 10; stars, spikes, pickups and lives leave it unchanged.
		/// </summary>
		public int currentPins = 0; //Current spawned pins, used for calculating next spawned pins

		public static PinManager Instance;
		public Renderer ps1;
		public Renderer ps2;
		public Transform lightSrc;
		/// <summary>
		/// Spawning is allowed while currentPins &lt;= minPin, so with 3 up to four pin-type
		/// objects can be out at once.
		/// </summary>
		public int minPin = 3;
		[HideInInspector]
		public bool powerupFound = false;
		public float stayTime = .5f;
		/// <summary>
		/// Counts consecutive short-interval spawns; a new burst can only start while it is at most
		/// the score divided by 10.
		/// </summary>
		int shortBurst = 0;
		public bool doNotDie = false;

		//config value if pin will moved or not at first time
		public bool isToMove = true;
		/// <summary>
		/// Re-rolled after every spawn attempt; fixed at 0.65 in the tutorial.
		/// </summary>
		public float minTimeIntervalToActivePin = 1f; //Minimum time ti get next spawned pins
		/// <summary>
		/// Starts at 5, above any interval used here, so the first attempt happens on the first
		/// eligible frame.
		/// </summary>
		public float deltaTime = 5f; //current timer
		/// <summary>
		/// Widths of the four roll bands used by IsTimeNow; with these values they add up to 100.
		/// </summary>
		public static int PIN_PERCENT = 65;
		public static int STAR_PERCENT = 20;
		public static int TIME_PERCENT = 7;
		public static int BOMB_PERCENT = 8;
		public static int test = 65;

		/// <summary>
		/// Remaining attempts in the current burst; decremented once per attempt and can go below
		/// zero.
		/// </summary>
		int burst = 0;

		public static GamePlayMode gPlayMode;
		public Color[] particleColor;

		[HideInInspector]
		public bool canProduce = true;
		[HideInInspector]
		public bool lifeFound = false;
		[HideInInspector]
		public bool noLife = false;
		/// <summary>
		/// Starts true, so the first attempt takes the pin branch; each non-pin spawn sets it
		/// again, making sure a pin follows unless Hammer's gotLife is set.
		/// </summary>
		bool lastWasNotPin = true;
		[HideInInspector]
		public int lastScore;
		public int scoreToGetLife = 20;

		Vector3 pinChildPos;
		[HideInInspector]
		public int fromRevival = 0;

		void Awake ()
		{
				// The first instance to wake becomes the shared Instance; later ones leave it
				// unchanged.
				if (Instance == null)
						Instance = this;
		}

		// Use this for initialization
		void Start ()
		{
				if (GameModeManager.GetPlayMode () == GamePlayMode.CLASSIC) {
						CURRENT_MOVE_SPEED = MOVE_SPEED_CLASSIC;
				} else if (GameModeManager.GetPlayMode () == GamePlayMode.MIX) {
						CURRENT_MOVE_SPEED = MOVE_SPEED_WHACK;
				}

				// When MODE_SET is 1 the label shows the current game mode, with the MIX play mode
				// overriding it as WHACK; otherwise it shows a localized game-modes text.
				if (PlayerPrefs.GetInt ("MODE_SET") == 1) {
						if (GameModeManager.GetGameMode () == GameMode.CLASSIC)
								modeName.text = "CLASSIC";
						else if (GameModeManager.GetGameMode () == GameMode.BOTTLE)
								modeName.text = "BOTTLE";
						else if (GameModeManager.GetGameMode () == GameMode.BULB)
								modeName.text = "BULB";

						if (GameModeManager.GetPlayMode () == GamePlayMode.MIX)
								modeName.text = "WHACK";
				} else
						modeName.text = Localize.Instance.GetTextValue (Localize.GetMemberName<string> (() => Messages.game_modes));

				moveSpeed = CURRENT_MOVE_SPEED;

				lifeFound = false;
				//preload obj from pool
				ObjectPool.PreloadObjects (10, prefab, transform, pinList);
				ObjectPool.PreloadObjects (10, bottlePref, transform, bottleList);
				ObjectPool.PreloadObjects (10, bulbPref, transform, bulbList);
				ObjectPool.PreloadObjects (3, starPrefs, transform, starList);
				ObjectPool.PreloadObjects (3, spikesPref, transform, spikesList);
				ObjectPool.PreloadObjects (3, pwPrefs, transform, pwList);
				// Reads the static gPlayMode rather than GameModeManager.GetPlayMode as above; in
				// MIX the light is tilted to 145 degrees on x.
				if (gPlayMode == GamePlayMode.MIX) {
						lightSrc.eulerAngles = new Vector3 (145f, lightSrc.eulerAngles.y, lightSrc.eulerAngles.z);
				}
				ChangePlatform ();
				// Holes are preloaded only after ChangePlatform has switched on the chosen variant
				// inside holePrefs.
				ObjectPool.PreloadObjects (30, holePrefs, transform, holeList);
		}

		/// <summary>
		/// Hides every child of the platform, of the hole prefab's first child and of the camera,
		/// then shows the child at the saved CURRENT_PLATFORM index in each and tints both particle
		/// renderers with the matching particleColor entry; that index must exist in all three
		/// hierarchies and in particleColor, and PlayerPrefs.GetInt gives 0 when the key is absent.
		/// </summary>
		public void ChangePlatform ()
		{
				for (int i=0; i<platform.transform.childCount; i++) {
						platform.transform.GetChild (i).gameObject.SetActive (false);
				}

				for (int i=0; i<holePrefs.transform.GetChild(0).childCount; i++) {
						holePrefs.transform.GetChild(0).GetChild(i).gameObject.SetActive (false);
				}
				for (int i=0; i<camera.transform.childCount; i++) {
						camera.transform.GetChild (i).gameObject.SetActive (false);
				}
				platform.transform.GetChild (PlayerPrefs.GetInt ("CURRENT_PLATFORM")).gameObject.SetActive (true);
				holePrefs.transform.GetChild (0).GetChild (PlayerPrefs.GetInt ("CURRENT_PLATFORM")).gameObject.SetActive (true);
				camera.transform.GetChild (PlayerPrefs.GetInt ("CURRENT_PLATFORM")).gameObject.SetActive (true);

				ps1.material.SetColor ("_Color", particleColor[PlayerPrefs.GetInt ("CURRENT_PLATFORM")]);
				ps2.material.SetColor ("_Color", particleColor[PlayerPrefs.GetInt ("CURRENT_PLATFORM")]);
		}

		//reset to find powerup again
		void ResetPowerup ()
		{
				powerupFound = false;
		}

		/// <summary>
		/// Keeps an object's hole in step with it in MIX mode; does nothing while canProduce is
		/// false or when the object has no hole in listObs.
		/// </summary>
		void AddRoundPlatform (GameObject go)
		{
				if (!canProduce)
						return;

				GameObject hole;
				if (listObs.TryGetValue (go, out hole)) {
						hole.SetActive (true);
						// Rigidbody mass doubles as a state flag: 1 means still in its hole, 2
						// means risen. Once the object passes x = -1 it is marked 2 and tweened up
						// 2 units over 0.2 s; this happens once, since the mass check fails
						// afterwards.
						if (go.transform.position.x > -1 && go.GetComponent<Rigidbody> ().mass == 1) {
								go.GetComponent<Rigidbody> ().mass = 2f;
								LeanTween.moveLocalY (go, go.transform.localPosition.y + 2, .2f);
						}
						
						// A mass-1 object and its hole share a local position; after rising, the
						// hole follows only on x and keeps its own height and depth, so it stays
						// below the raised object.
						if (go.GetComponent<Rigidbody> ().mass == 1)
								hole.transform.localPosition = go.transform.localPosition;
						else if (go.GetComponent<Rigidbody> ().mass == 2)
								hole.transform.localPosition = new Vector3 (go.transform.localPosition.x, hole.transform.localPosition.y, hole.transform.localPosition.z);
				}
		}

		//converter random.range result to percentage
		bool IsTimeNow (float rand, int percentage)
		{
				// The four widths are sorted ascending (7, 8, 20, 65) and laid end to end as bands
				// [0,7], [7,15], [15,35], [35,100]; the result is true when rand lies in the band
				// whose width equals percentage. For example rand 50 with PIN_PERCENT lands in
				// [35,100] and returns true, while rand above 100 matches no band. Bounds are
				// inclusive, so a value such as 7 lies in two bands.
				List<int> listBorderPer = new List<int> ();
				listBorderPer.Add (PIN_PERCENT);
				listBorderPer.Add (STAR_PERCENT);
				listBorderPer.Add (TIME_PERCENT);
				listBorderPer.Add (BOMB_PERCENT);
				listBorderPer.Sort (delegate(int a, int b) {
						return a.CompareTo (b);
				});
				int actual = 0;
				for (int i=0; i<listBorderPer.Count; i++) {
						if (rand >= actual && rand <= actual + listBorderPer [i] && listBorderPer [i] == percentage) {
								return true;
						}
						actual += listBorderPer [i];
				}
				return false;
		}

		// Update is called once per frame
		void Update ()
		{
				// Nothing spawns or moves outside gameplay or when moveSpeed is zero or negative.
				if (!GlobalData.isInGamePlay || moveSpeed <= 0) {
						return;
				}

				if (canProduce) {
						deltaTime += Time.deltaTime;//increment timer
				}

				//produce random pin if timer reach minimum time to active
				if (deltaTime > minTimeIntervalToActivePin && currentPins <= minPin && canProduce) {
						// The integer overload returns 1 to 100. The same roll is tested against
						// each branch in order, so at most one object spawns per attempt; if no
						// branch matches, nothing spawns and the timer keeps running, so the next
						// frame tries again.
						float rand = Random.Range (1, 101);//rand number random attribute
						int add = 0;
						// In the tutorial the roll is shifted up by 20 times a per-branch factor
						// (50 for pins, 35 for stars, 30 for pickups, none for spikes); a roll of
						// 10 becomes 60 for the pin test and lands in the pin band.
						if (GlobalData.isInTutorial) {
								add = 20;
						}
						// Hammer.Instance.gotLife blocks this branch until a star spawn clears it.
						if ((IsTimeNow (rand + add * 2.5f, PIN_PERCENT) || lastWasNotPin) && !Hammer.Instance.gotLife) {//65% chance
								//life
								//add to pool
								if (!noLife && ScoreManager.score > lastScore + scoreToGetLife && !GlobalData.isInTutorial) {
										noLife = true;
										GameObject go = ObjectPool.Get.Object (lifePrefs, transform, lifeList);
										go.GetComponent<Rigidbody> ().mass = 1f;
										go.GetComponent<BoxCollider> ().enabled = true;
										go.transform.GetChild (0).gameObject.SetActive (true);
										// CLASSIC places objects on the lane surface; otherwise
										// they start below it at y = -1.4 with a hole from
										// holeList, and AddRoundPlatform raises them later.
										if (gPlayMode == GamePlayMode.CLASSIC)
												go.transform.position = new Vector3 (-4f, 0.22f, 0.05f);
										else {
												if (!listObs.ContainsKey (go))
														listObs.Add (go, ObjectPool.Get.Object (holePrefs, transform, holeList));
												go.transform.position = new Vector3 (-4f, -1.4f, -0.3f);
										}
										go.SetActive (true);
										deltaTime = 0;
								} else {
										lastWasNotPin = false;
										// CLASSIC play uses the stored Stat.CURRENT_MODE; MIX
										// alternates between GameMode values 1 and 2 as GamePassed
										// is even or odd, e.g. GamePassed 3 gives (GameMode)2.
										GameMode gMode = GameMode.CLASSIC;
										if (gPlayMode == GamePlayMode.CLASSIC)
												gMode = Stat.CURRENT_MODE;
										else if (gPlayMode == GamePlayMode.MIX) {
												gMode = (GameMode)(1 + GlobalData.GamePassed % 2);
										}
										if (gMode == GameMode.BOTTLE) {
												//add to pool
												GameObject go = ObjectPool.Get.Object (bottlePref, transform, bottleList);
												// Because the object comes from a pool, the spawn
												// resets its child visibility, position, y and z
												// rotation, mass 1 (the not-yet-risen flag),
												// collider and the Pin layer.
												go.transform.GetChild (0).gameObject.SetActive (true);
												go.transform.GetChild (1).gameObject.SetActive (false);
												if (gPlayMode == GamePlayMode.CLASSIC)
														go.transform.position = new Vector3 (-4f, 0.365f, 0);
												else {
														if (!listObs.ContainsKey (go))
																listObs.Add (go, ObjectPool.Get.Object (holePrefs, transform, holeList));
														go.transform.position = new Vector3 (-4f, -1.4f, -0.3f);
												}
												go.transform.localEulerAngles = new Vector3 (go.transform.localEulerAngles.x, 0, 0);
												go.GetComponent<Rigidbody> ().mass = 1;
												go.SetActive (true);
												go.GetComponent<Collider> ().enabled = true;
												go.layer = LayerMask.NameToLayer ("Pin");
										} else if (gMode == GameMode.CLASSIC) {
												//add to pool
												GameObject go = ObjectPool.Get.Object (prefab, transform, pinList);
												if (gPlayMode == GamePlayMode.CLASSIC)
														go.transform.position = new Vector3 (-4f, 0.12f, 0);
												else {
														if (!listObs.ContainsKey (go))
																listObs.Add (go, ObjectPool.Get.Object (holePrefs, transform, holeList));
														go.transform.position = new Vector3 (-4f, -1.4f, -0.3f);
												}
												go.transform.localEulerAngles = new Vector3 (go.transform.localEulerAngles.x, 0, 0);
												go.GetComponent<Rigidbody> ().mass = 1;
												go.SetActive (true);
												go.GetComponent<Collider> ().enabled = true;
												go.layer = LayerMask.NameToLayer ("Pin");
										} else if (gMode == GameMode.BULB) {
												//add to pool
												GameObject go = ObjectPool.Get.Object (bulbPref, transform, bulbList);
												go.transform.GetChild (0).gameObject.SetActive (true);
												go.transform.GetChild (1).gameObject.SetActive (false);
												if (gPlayMode == GamePlayMode.CLASSIC)
														go.transform.position = new Vector3 (-4f, 0.48f, 0);
												else {
														if (!listObs.ContainsKey (go))
																listObs.Add (go, ObjectPool.Get.Object (holePrefs, transform, holeList));
														go.transform.position = new Vector3 (-4f, -1.4f, 0f);
												}
												go.transform.localEulerAngles = new Vector3 (go.transform.localEulerAngles.x, 0, 0);
												go.GetComponent<Rigidbody> ().mass = 1;
												go.SetActive (true);
												go.GetComponent<Collider> ().enabled = true;
												go.layer = LayerMask.NameToLayer ("Pin");
										}
										// Only pin-type spawns count here, which is what minPin
										// limits.
										currentPins++;//increment pin
										deltaTime = 0;//reset timer
								}
						} else if (IsTimeNow (rand + add * 1.75f, STAR_PERCENT) || fromRevival > 0) {//20% chance
								//stars
								lastWasNotPin = true;
								// This can drop below zero; the > 0 test above treats that as no
								// forced stars.
								fromRevival--;
								// Clearing gotLife lets the pin branch run again.
								Hammer.Instance.gotLife = false;
								//add stars to game
								GameObject go = ObjectPool.Get.Object (starPrefs, transform, starList);
								go.transform.position = new Vector3 (-4f, 0.22f, 0.05f);
								go.GetComponent<BoxCollider> ().enabled = true;
								go.transform.GetChild (0).gameObject.SetActive (true);
								go.GetComponent<Rigidbody> ().mass = 1f;
								if (gPlayMode == GamePlayMode.CLASSIC)
										go.transform.position = new Vector3 (-4f, 0.22f, 0.05f);
								else {
										if (!listObs.ContainsKey (go))
												listObs.Add (go, ObjectPool.Get.Object (holePrefs, transform, holeList));
										go.transform.position = new Vector3 (-4f, -1.4f, -0.3f);
								}
								go.SetActive (true);
								deltaTime = 0;//reset timer
						} else if (IsTimeNow (rand + add * 1.5f, TIME_PERCENT) && !powerupFound && ScoreManager.score > 5) {//7% chance
								//SLOWMO POWERUP
								Invoke ("ResetPowerup", 10f);
								lastWasNotPin = true;
								powerupFound = true;
								GameObject go = ObjectPool.Get.Object (pwPrefs, transform, pwList);
								go.GetComponent<BoxCollider> ().enabled = true;
								go.transform.GetChild (0).gameObject.SetActive (true);
								go.GetComponent<Rigidbody> ().mass = 1f;
								if (gPlayMode == GamePlayMode.CLASSIC)
										go.transform.position = new Vector3 (-4f, 0.22f, 0.05f);
								else {
										if (!listObs.ContainsKey (go))
												listObs.Add (go, ObjectPool.Get.Object (holePrefs, transform, holeList));
										go.transform.position = new Vector3 (-4f, -1.4f, -0.3f);
								}
								go.SetActive (true);
								deltaTime = 0;//reset timer
						} else if (IsTimeNow (rand, BOMB_PERCENT)) {//8% chance
								//Spikes
								lastWasNotPin = true;
								GameObject go = ObjectPool.Get.Object (spikesPref, transform, spikesList);
								go.transform.position = new Vector3 (-4f, 0.094f, -0.45f);
								go.GetComponent<Rigidbody> ().mass = 1f;
								go.GetComponent<BoxCollider> ().enabled = true;
								go.transform.GetChild (0).gameObject.SetActive (true);
								if (gPlayMode == GamePlayMode.CLASSIC)
										go.transform.position = new Vector3 (-4f, 0.094f, -0.45f);
								else {
										if (!listObs.ContainsKey (go))
												listObs.Add (go, ObjectPool.Get.Object (holePrefs, transform, holeList));
										go.transform.position = new Vector3 (-4f, -1.4f, -0.3f);
										// In MIX the spikes' first child is recentred on its
										// parent.
										go.transform.GetChild(0).localPosition=Vector3.zero;
								}
								go.SetActive (true);
								deltaTime = 0;//reset timer
						}

						//short time consecutive pins
						if (!GlobalData.isInTutorial) {
								// A burst starts on a 16 in 50 chance (Random.Range(0, 50) gives 0
								// to 49) while shortBurst is at most score / 10, or continues
								// while burst is positive; during it the interval is 0.43 s.
								if (burst > 0  || (Random.Range (0, 50) <= 15 && shortBurst <= ScoreManager.score / 10)) {
										shortBurst++;
										minTimeIntervalToActivePin = .43f;
										if (burst <= 0) {
												// The burst length is an integer from 2 up to but
												// not including score / 10; at a score of 50 it is
												// 2, 3 or 4.
												burst = Random.Range (2, ScoreManager.score / 10);
										}
								} else {
										shortBurst = 0;
										//long time interval between pins
										minTimeIntervalToActivePin = .2f + Random.Range (.3f, .45f); //Minimum travel timer to get next pins
								}
								// Decremented on every attempt, even outside a burst.
								burst--;
								if (gPlayMode == GamePlayMode.MIX) {
										// MIX stretches the interval, e.g. 0.43 becomes about 0.60
										// s.
										minTimeIntervalToActivePin *= 1.4f;
								}
						} else {
								minTimeIntervalToActivePin=.65f;
						}
				}
				//check isToMove or not
				if (isToMove) {
						//handling movement
						for (int i = 0; i < pinList.Count; i++) {
								if (pinList [i].activeSelf) {
										pinList [i].transform.Translate (Vector3.right * moveSpeed * Time.deltaTime * relSpeed, Space.Self);
										if (gPlayMode == GamePlayMode.MIX)
												AddRoundPlatform (pinList [i]);
										// Past x = 10 a pin is deactivated, which returns it to
										// its pool, and leaves the currentPins count.
										if (pinList [i].transform.position.x > 10) {
												pinList [i].SetActive (false);
												currentPins--;//decrement pins
										}
								} else {
										// Inactive pins drop their hole pairing, so the next spawn
										// of the same object fetches a new hole.
										if (gPlayMode == GamePlayMode.MIX)
												if (listObs.ContainsKey (pinList [i]))
														listObs.Remove (pinList [i]);
								}
						}
						for (int i = 0; i < bottleList.Count; i++) {
								if (bottleList [i].activeSelf) {
										bottleList [i].transform.Translate (Vector3.right * moveSpeed * Time.deltaTime * relSpeed, Space.Self);
										if (gPlayMode == GamePlayMode.MIX)
												AddRoundPlatform (bottleList [i]);
										if (bottleList [i].transform.position.x > 10) {
												bottleList [i].SetActive (false);
												currentPins--;//decrement pins
												// Bottles and bulbs drop the pairing as soon as they
												// leave, as well as while inactive.
												if (gPlayMode == GamePlayMode.MIX)
														listObs.Remove (bottleList [i]);
										}
								} else {
										if (gPlayMode == GamePlayMode.MIX)
												if (listObs.ContainsKey (bottleList [i]))
														listObs.Remove (bottleList [i]);
								}
						}
						for (int i = 0; i < bulbList.Count; i++) {
								if (bulbList [i].activeSelf) {
										bulbList [i].transform.Translate (Vector3.right * moveSpeed * Time.deltaTime * relSpeed, Space.Self);
										if (gPlayMode == GamePlayMode.MIX)
												AddRoundPlatform (bulbList [i]);
										if (bulbList [i].transform.position.x > 10) {
												bulbList [i].SetActive (false);
												currentPins--;//decrement pins
												if (gPlayMode == GamePlayMode.MIX)
														listObs.Remove (bulbList [i]);
										}
								} else {
										if (gPlayMode == GamePlayMode.MIX)
												if (listObs.ContainsKey (bulbList [i]))
														listObs.Remove (bulbList [i]);
								}
						}
						//other objects that is to be modified
						for (int i = 0; i < starList.Count; i++) {
								if (starList [i].activeSelf) {
										starList [i].transform.Translate (Vector3.right * moveSpeed * Time.deltaTime * relSpeed, Space.Self);
										if (starList [i].transform.position.x > 10) {
												starList [i].SetActive (false);
										}
								}
								// For stars, spikes, pickups and lives the pairing is dropped by
								// position, past x = 10, whether or not the object is active;
								// until then AddRoundPlatform keeps running on it.
								if (gPlayMode == GamePlayMode.MIX) {
										if (starList [i].transform.position.x > 10) {
												if (gPlayMode == GamePlayMode.MIX)
														if (listObs.ContainsKey (starList [i]))
																listObs.Remove (starList [i]);
										} else
												AddRoundPlatform (starList [i]);
								}
						}
						for (int i = 0; i < spikesList.Count; i++) {
								if (spikesList [i].activeSelf) {
										spikesList [i].transform.Translate (Vector3.right * moveSpeed * Time.deltaTime * relSpeed, Space.Self);
										if (spikesList [i].transform.position.x > 10) {
												spikesList [i].SetActive (false);
										}
								}
								if (gPlayMode == GamePlayMode.MIX) {
										// Spikes keep their hole up to x = 12, beyond the x = 10
										// point where they are deactivated.
										if (spikesList [i].transform.position.x > 12) {
												if (gPlayMode == GamePlayMode.MIX)
														if (listObs.ContainsKey (spikesList [i]))
																listObs.Remove (spikesList [i]);
										} else
												AddRoundPlatform (spikesList [i]);
								}
						}
						for (int i = 0; i < pwList.Count; i++) {
								if (pwList [i].activeSelf) {
										pwList [i].transform.Translate (Vector3.right * moveSpeed * Time.deltaTime * relSpeed, Space.Self);
										if (pwList [i].transform.position.x > 10) {
												pwList [i].SetActive (false);
										}
								}
								if (gPlayMode == GamePlayMode.MIX) {
										if (pwList [i].transform.position.x > 10) {
												if (gPlayMode == GamePlayMode.MIX)
														if (listObs.ContainsKey (pwList [i]))
																listObs.Remove (pwList [i]);
										} else
												AddRoundPlatform (pwList [i]);
								}
						}
						// Lives follow the same movement and hole handling as stars.
						for (int i = 0; i < lifeList.Count; i++) {
								if (lifeList [i].activeSelf) {
										lifeList [i].transform.Translate (Vector3.right * moveSpeed * Time.deltaTime * relSpeed, Space.Self);
										if (lifeList [i].transform.position.x > 10) {
												lifeList [i].SetActive (false);
										}
								}
								if (gPlayMode == GamePlayMode.MIX) {
										if (lifeList [i].transform.position.x > 10) {
												if (gPlayMode == GamePlayMode.MIX)
														if (listObs.ContainsKey (lifeList [i]))
																listObs.Remove (lifeList [i]);
										} else
												AddRoundPlatform (lifeList [i]);
								}
						}
				}
		}
}
