/*
 * Plays clips on one AudioSource with PlayOneShot, so overlapping sounds mix instead of cutting
 * each other off.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public static SoundManager Instance;
	public AudioSource source;
	public AudioClip notEnoughCurrency, scoreCollect, glassBreak, lifeCollect, slowdown, giveStar, heartbeat, charFail, blast;
	void Awake () {
		Instance = this;
	}
	public void PlaySound (AudioClip clip) {
		source.PlayOneShot (clip);
	}
	public void PlayBlastSound () {
		PlaySound (blast);
	}
}
