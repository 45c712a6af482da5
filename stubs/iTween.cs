// Stands in for the iTween tweening library: MoveTo (world position, or local with islocal) and FadeTo (material alpha), linear over time.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutBack, easeInBack, linear }

	Hashtable args;
	float time, elapsed, fromAlpha, toAlpha;
	Vector3 from, to;
	bool fade, local;

	public static Hashtable Hash(params object[] a)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < a.Length; i += 2) h[a[i]] = a[i + 1];
		return h;
	}

	static iTween Add(GameObject target, Hashtable h)
	{
		iTween tw = target.AddComponent<iTween>();
		tw.args = h;
		// Only time is read here; delay and easetype are never used, so tweens start at once and
		// run linearly, unlike iTween.
		tw.time = System.Convert.ToSingle(h["time"] ?? 1f);
		return tw;
	}

	public static void MoveTo(GameObject target, Hashtable h)
	{
		iTween tw = Add(target, h);
		tw.local = h["islocal"] is true;
		tw.from = tw.local ? target.transform.localPosition : target.transform.position;
		tw.to = (Vector3)h["position"];
	}

	public static void FadeTo(GameObject target, Hashtable h)
	{
		iTween tw = Add(target, h);
		tw.fade = true;
		tw.fromAlpha = target.renderer.material.color.a;
		tw.toAlpha = System.Convert.ToSingle(h["alpha"]);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tw in target.GetComponents<iTween>()) { tw.enabled = false; Destroy(tw); }
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float k = time > 0f ? Mathf.Min(1f, elapsed / time) : 1f;
		if (fade) { Color c = renderer.material.color; c.a = Mathf.Lerp(fromAlpha, toAlpha, k); renderer.material.color = c; }
		else if (local) transform.localPosition = Vector3.Lerp(from, to, k);
		else transform.position = Vector3.Lerp(from, to, k);
		if (k < 1f) return;
		enabled = false;
		Destroy(this);
		string method = (string)args["oncomplete"];
		if (method == null) return;
		GameObject target = (GameObject)args["oncompletetarget"] ?? gameObject;
		target.SendMessage(method, args["oncompleteparams"]);
	}
}
