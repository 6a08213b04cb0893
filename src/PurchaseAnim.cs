/*
 * Changes the "vc" currency balance and animates the change on the active scene's balance text.
 * GiveCurrency and TakeCurrency pick the main and shadow Text pair by scene name and run the
 * coroutine on Instance. The store is updated all at once at the start. The shadow text then
 * counts from the old balance in steps of amount/25, or 1 for amounts up to 25, with one step per
 * Wait.SP_04, while the main text is hidden.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PurchaseAnim : MonoBehaviour {
	/// <summary>
	/// Only the first instance to wake is kept; later ones leave it unchanged.
	/// </summary>
	public static PurchaseAnim Instance;
	void Awake(){
		if (Instance == null) {
			Instance = this;
		}
	}
	public void GiveCurrency (int amount) {
		if (SceneManager.GetActiveScene ().name == "GamePlay") {
			Instance.StartCoroutine (GiveS (amount, ScoreHandler.Instance.star,ScoreHandler.Instance.starShadow));
		} else if (SceneManager.GetActiveScene ().name == "Purchase") {
			Instance.StartCoroutine (GiveS (amount, PurchasePage.Instance.UIStarBalance,PurchasePage.Instance.UIStarShadow));
		} else if (SceneManager.GetActiveScene ().name == "IncentiveWheel") {
			Instance.StartCoroutine (GiveS (amount, IncentiveWheel.Instance.UIBalance,IncentiveWheel.Instance.UIBalanceShadow));
		} else {
			// In any other scene the store is still changed, but no label is animated.
			Instance.StartCoroutine (GiveS (amount, null,null));
		}
	}

	public void TakeCurrency (int amount) {
		if (SceneManager.GetActiveScene ().name == "GamePlay") {
			Instance.StartCoroutine (TakeS (amount, ScoreHandler.Instance.star,ScoreHandler.Instance.starShadow));
		} else if (SceneManager.GetActiveScene ().name == "Purchase") {
			Instance.StartCoroutine (TakeS (amount, PurchasePage.Instance.UIStarBalance,PurchasePage.Instance.UIStarShadow));
		} else if (SceneManager.GetActiveScene ().name == "IncentiveWheel") {
			Instance.StartCoroutine (TakeS (amount, IncentiveWheel.Instance.UIBalance,IncentiveWheel.Instance.UIBalanceShadow));
		} else {
			Instance.StartCoroutine (TakeS (amount,null,null));
		}
	}

	IEnumerator GiveS (int amount, Text main, Text shadow) {
		int lastBalance = IStore.GetBalance ("vc");
		IStore.Give ("vc", amount);
		// If either label is missing, the coroutine waits one frame and then carries on, skipping
		// each null label.
		if(!main || !shadow){yield return null;}
		if (main) { main.gameObject.SetActive (false); }
		if (shadow) { shadow.gameObject.SetActive (true); }
		// Example for 110: the step is 110/25 = 4, so the loop runs 27 times and ends at old+108
		// with i = 112. The final line then adds 110-112+4 = 2, giving old+110. For 0 the loop
		// never runs and the text is the old balance.
		int amountToGive = (amount > 25) ? amount / 25 : 1;
		int i = amountToGive;
		while (i <= amount) {
			lastBalance += amountToGive;
			if (shadow) { shadow.text = "" + lastBalance; }

			yield return Wait.SP_04;
			i = i + amountToGive;
		}
		if (main) { main.gameObject.SetActive (true); }
		if (shadow) { shadow.gameObject.SetActive (false); }
		if (i > amount) {
			// The exact total is written to the shadow text, which has just been hidden.
			if (shadow) { shadow.text = "" + (lastBalance + (amount - i + amountToGive)); }
		}
	}
		
	/// <summary>
	/// Mirrors GiveS with subtraction; the amount is taken from the store here without any check
	/// against the balance.
	/// </summary>
	IEnumerator TakeS (int amount, Text main, Text shadow) {
		int lastBalance = IStore.GetBalance ("vc");
		IStore.Take ("vc", amount);
		if(!main || !shadow){yield return null;}
		int amountToTake = (amount > 25) ? amount / 25 : 1;
		int i = amountToTake;
		if (main) { main.gameObject.SetActive (false); }
		if (shadow) { shadow.gameObject.SetActive (true); }
		while (i <= amount) {
			lastBalance -= amountToTake;
			if (shadow) { shadow.text = "" + lastBalance; }

			yield return Wait.SP_04;
			i = i + amountToTake;
		}
		if (main) { main.gameObject.SetActive (true); }
		if (shadow) { shadow.gameObject.SetActive (false); }
		if (i > amount) {
			if (shadow) { shadow.text = "" + (lastBalance - (amount - i + amountToTake)); }
		}
	}

	/// <summary>
	/// Applies the amount to the store itself in steps instead of all at once, then adds the
	/// remainder left by the integer step.
	/// </summary>
	IEnumerator Give (int amount) {
		int amountToGive = (amount>25)? amount/25:1;
		int i = amountToGive;
		while (i <= amount) {
			IStore.Give ("vc", amountToGive);
			yield return Wait.SP_04;
			i = i + amountToGive;
		}
		if (i > amount) {
			IStore.Give ("vc", amount - i + amountToGive);
		}
	}
		
	IEnumerator Take (int amount) {
		int amountToTake = (amount>25)? amount/25:1;
		int i = amountToTake;
		while (i <= amount) {
			IStore.Take ("vc", amountToTake);
			yield return Wait.SP_04;
			i = i + amountToTake;
		}
		if (i > amount) {
			IStore.Take ("vc", amount - i + amountToTake);
		}
	}
}
