using UnityEngine;
using System.Collections;

public static class Actions {
	/// <summary>
	/// Moves target's local position by a random offset within amount each frame for duration
	/// seconds, amount shrinking by decrease a second, then takes the offset off again (so two
	/// shakes at once still leave the object where it was).
	/// </summary>
	public static IEnumerator DoShake (GameObject target, float duration, float amount, float decrease) {
		Transform t = target.transform;
		Vector3 offset = Vector3.zero;
		while (duration > 0) {
			Vector3 next = new Vector3 (Random.Range (-amount, amount), Random.Range (-amount, amount), 0);
			t.localPosition += next - offset;
			offset = next;
			duration -= Time.deltaTime;
			amount -= decrease * Time.deltaTime;
			yield return null;
		}
		t.localPosition -= offset;
	}
}
