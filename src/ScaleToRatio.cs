/*
 * Scales the object by the screen aspect relative to 1.77777778; an aspect of 1.5 gives a factor
 * of 0.84375.
 */
using UnityEngine;

public class ScaleToRatio : MonoBehaviour {
	void Start () {
		transform.localScale *= Device.ScreenAspectRaw / 1.77777778f;
	}
}
