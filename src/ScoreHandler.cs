using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The GamePlay scene's balance label and the shadow PurchaseAnim counts on.
/// </summary>
public class ScoreHandler : MonoBehaviour {
	public static ScoreHandler Instance;
	public Text star, starShadow;
	void Awake () {
		Instance = this;
	}
	void Update () {
		star.text = "" + IStore.GetBalance ("vc");
	}
}
