using UnityEngine;
using System.Collections;

public class LoadingOverlay : MonoBehaviour {
	
	// The overlay object stays active in the scene with its Renderer disabled, so Awake sets instance.
	static LoadingOverlay
		instance;
	
	public float fadeTime = 0.5f;
	
	void Awake() {
		instance = this;
	}
	
	/// <summary>
	/// Shows the overlay, fades its alpha from 0 to 1, then calls onDone.
	/// </summary>
	public static void FadeIn(System.Action onDone) {
		instance.renderer.enabled = true;
		instance.StartCoroutine(instance.Fade(onDone));
	}
	
	IEnumerator Fade(System.Action onDone) {
		Material mat = renderer.material;
		Color color = mat.color;
		for(float time = 0f; time < fadeTime; time += Time.deltaTime) {
			color.a = time / fadeTime;
			mat.color = color;
			yield return null;
		}
		color.a = 1f;
		mat.color = color;
		onDone();
	}
}
