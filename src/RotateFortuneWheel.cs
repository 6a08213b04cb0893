/*
 * Spins the attached 2D rigidbody with a random impulse of -15 to -24 torque, first after 2–5 s
 * and then every 8–12 s.
 */
using UnityEngine;

public class RotateFortuneWheel : MonoBehaviour {
	Rigidbody2D rb2d;
	// Use this for initialization
	void Start () {
		rb2d = GetComponent<Rigidbody2D> ();
		Invoke ("RandomRotate",Random.Range(2f,5f));
	}
	void RandomRotate () {
		rb2d.AddTorque (-Random.Range (15, 25), ForceMode2D.Impulse);
		Invoke ("RandomRotate",Random.Range(8f,12f));
	}
}
