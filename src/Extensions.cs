/*
 * Extension helpers for random picks, changing one axis of a transform, and delegate forms of the
 * engine's name-based delayed calls and coroutines.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Method-taking forms of the engine's name-based calls; the method must belong to the behaviour.
/// </summary>
public static class Extensions {
	
	/// <summary>
	/// Random.Range with integers excludes its upper bound, so the index runs from 0 to Length-1;
	/// an empty array makes the read at index 0 throw.
	/// </summary>
	public static T GetRandom<T>(this T[] array) {
		return array[Random.Range(0, array.Length)];
	}
	
	public static void SetLocalPositionX(this Transform tf, float x) {
		// A Vector3 is copied out of the transform, so it is changed and then written back;
		// changing the property's x directly would not compile.
		Vector3 pos = tf.localPosition;
		pos.x = x;
		tf.localPosition = pos;
	}
	
	public static void SetLocalEulerZ(this Transform tf, float z) {
		Vector3 euler = tf.localEulerAngles;
		euler.z = z;
		tf.localEulerAngles = euler;
	}
	
	/// <summary>
	/// Only the delegate's method name goes on, so it resolves against mb's own methods by that
	/// name, not against the delegate's target.
	/// </summary>
	public static void Invoke(this MonoBehaviour mb, System.Action method, float time) {
		mb.Invoke(method.Method.Name, time);
	}
	
	public static void Reinvoke(this MonoBehaviour mb, System.Action method, float time) {
		// Cancelling first drops any pending call to the same method, so only one call stays
		// queued.
		mb.CancelInvoke(method.Method.Name);
		mb.Invoke(method.Method.Name, time);
	}
	
	public static void ReinvokeRepeating(this MonoBehaviour mb, System.Action method, float time, float repeatRate) {
		mb.CancelInvoke(method.Method.Name);
		mb.InvokeRepeating(method.Method.Name, time, repeatRate);
	}
	
	public static void CancelInvoke(this MonoBehaviour mb, System.Action method) {
		mb.CancelInvoke(method.Method.Name);
	}
	
	public static void StartCoroutine(this MonoBehaviour mb, System.Func<IEnumerator> method) {
		mb.StartCoroutine(method.Method.Name);
	}
}
