/*
 * Shakes this object by running Actions.DoShake as its own coroutine.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
	public void ShakeCamera (float duration, float amount, float decrease) {
		StartCoroutine (Actions.DoShake (gameObject, duration, amount, decrease));
	}
}
