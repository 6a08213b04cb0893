/*
 * While enabled, listens for the not-enough-money event and shakes this object: the sound always
 * plays, but the animation starts only if it is not already playing.
 */
using UnityEngine;
using System.Collections;

public class ShakeAnim : MonoBehaviour {
	Animation anim;
	public bool isScale;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animation> ();
	}
	void OnEnable()
	{
		PlayerInfo.onNotEnoughMoney += NotEnoughMoney;
	}

	void OnDisable()
	{
		PlayerInfo.onNotEnoughMoney -= NotEnoughMoney;
	}

	void NotEnoughMoney () {
		SoundManager.Instance.PlaySound (SoundManager.Instance.notEnoughCurrency);
		if (anim.isPlaying) {
			return;
		}
		if (isScale) {
			StartCoroutine (PlayAnim ());
		} else {
			anim.Play ();
		}
	}
	/// <summary>
	/// Grows the object to 1.7 over 0.1 s, plays the clip, then 0.7 s later scales it back and
	/// re-centres it.
	/// </summary>
	IEnumerator PlayAnim(){
		LeanTween.scale (gameObject, new Vector3 (1.7f, 1.7f, 1f), 0.1f);
		yield return new WaitForSeconds (0.1f);
		anim.Play ();
		yield return new WaitForSeconds (0.7f);
		LeanTween.scale (gameObject, Vector3.one, 0.1f);
		transform.localPosition = Vector3.zero;
		yield return null;
	}
	void ResetScale () {
	}
}
