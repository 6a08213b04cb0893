using UnityEngine;
using System.Collections;

// Plays the hammer's hit clip as Unity's Animator would: a drop onto the pins' line, then the clip's event.
public class HammerClip : MonoBehaviour {
	Animator animator;
	void Start () {
		animator = GetComponent<Animator> ();
	}
	void Update () {
		if (animator.GetBool (Hammer.HAMMER_HIT_KEY)) {
			animator.ResetTrigger (Hammer.HAMMER_HIT_KEY);
			StartCoroutine (Hit ());
		}
	}
	IEnumerator Hit () {
		transform.localPosition += Vector3.down * 1.8f;
		yield return null;
		Hammer.Instance.CheckHit ();
		transform.localPosition += Vector3.up * 1.8f;
	}
}
