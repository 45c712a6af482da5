/*
 * Keeps a stack of backables that Register and Deregister change, plus a lazily made poller object
 * that survives scene loads and sends each Escape press to the top entry.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The last registered backable gets the Escape key, once per press.
/// </summary>
public static class EscapeButtonHandler {
	
	static List<IEscapeBackable>
		backables = new List<IEscapeBackable>();
	static Poller
		poller;
	
	public static void Register(IEscapeBackable backable) {
		// The check uses the engine's object truth test, so a poller that has been destroyed
		// counts as missing and is made again.
		if(!poller) {
			GameObject go = new GameObject("EscapeButtonHandler");
			Object.DontDestroyOnLoad(go);
			poller = go.AddComponent<Poller>();
		}
		// Removing before adding keeps each backable in the list once and moves a re-registered
		// one to the top.
		backables.Remove(backable);
		backables.Add(backable);
	}
	
	public static void Deregister(IEscapeBackable backable) {
		backables.Remove(backable);
	}
	
	class Poller : MonoBehaviour {
		void Update() {
			if(Input.GetKeyDown(KeyCode.Escape) && backables.Count > 0)
				backables[backables.Count-1].EscapeButtonAction();
		}
	}
}
