using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The IncentiveWheel scene's balance label and the shadow PurchaseAnim counts on.
/// </summary>
public class IncentiveWheel : MonoBehaviour {
	public static IncentiveWheel Instance;
	public Text UIBalance, UIBalanceShadow;
	void Awake () {
		Instance = this;
	}
	void Update () {
		UIBalance.text = "" + IStore.GetBalance ("vc");
	}
}
