/*
 * One shared 0.04 second wait, reused instead of made anew for each yield.
 */
using UnityEngine;

public static class Wait {
	public static readonly WaitForSeconds SP_04 = new WaitForSeconds (0.04f);
}
