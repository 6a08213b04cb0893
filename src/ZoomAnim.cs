using UnityEngine;

public class ZoomAnim : MonoBehaviour {
	/// <summary>
	/// One pulse: grows to 1.2 times the scale, then back.
	/// </summary>
	public void PlayAnim () {
		Vector3 scale = transform.localScale;
		LeanTween.scale (gameObject, scale * 1.2f, 0.15f);
		LeanTween.scale (gameObject, scale, 0.15f).setDelay (0.15f);
	}
}
