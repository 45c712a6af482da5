/*
 * Makes the object pulse by fading its material alpha from 0 to 1 and back in an endless iTween
 * loop, so one full pulse takes glowTime.
 */
using UnityEngine;

public class Glow : MonoBehaviour {

	public float glowTime;

	// Use this for initialization
	void Start () {
		renderer.material.color = new Color(1,1,1,0);
		FadeIn();
	}
	
	void FadeIn()
	{
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 1f, "time", glowTime / 2, "oncompletetarget", gameObject, "oncomplete", "FadeOut"));
	}
	
	void FadeOut()
	{
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0f, "time", glowTime / 2, "oncompletetarget", gameObject, "oncomplete", "FadeIn"));
	}
}
