using UnityEngine;

/// <summary>
/// A trigger where the hammer lands: gotHit tells Hammer something to hit is under it.
/// </summary>
public class TutorialCollider : MonoBehaviour {
	public static bool gotHit;
	void OnTriggerEnter (Collider other) {
		int layer = other.gameObject.layer;
		if (layer == LayerMask.NameToLayer ("Spikes")) {
			if (GlobalData.isInTutorial)
				PinManager.Instance.dontTapHand.SetActive (true);
		} else if (layer == LayerMask.NameToLayer ("Pin") || layer == LayerMask.NameToLayer ("Star")
			|| layer == LayerMask.NameToLayer ("Powerup") || layer == LayerMask.NameToLayer ("Life")) {
			gotHit = true;
			if (GlobalData.isInTutorial)
				PinManager.Instance.tapHand.SetActive (true);
		}
	}
}
