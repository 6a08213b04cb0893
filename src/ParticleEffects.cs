using UnityEngine;

public class ParticleEffects : MonoBehaviour {
	/// <summary>
	/// Restarts the child effects by switching them off and on.
	/// </summary>
	public void PlayEffect () {
		for (int i = 0; i < transform.childCount; i++) {
			GameObject child = transform.GetChild (i).gameObject;
			child.SetActive (false);
			child.SetActive (true);
		}
	}
}
