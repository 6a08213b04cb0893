using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Purchase scene's balance label and the shadow PurchaseAnim counts on.
/// </summary>
public class PurchasePage : MonoBehaviour {
	public static PurchasePage Instance;
	public Text UIStarBalance, UIStarShadow;
	void Awake () {
		Instance = this;
	}
	void Update () {
		UIStarBalance.text = "" + IStore.GetBalance ("vc");
	}
}
