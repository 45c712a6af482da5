/*
 * Shows the first floor(progress × bar count) bars and hides the rest; with 5 bars, a progress of
 * 0.5 shows 2.
 */
using UnityEngine;

public class StatBars : MonoBehaviour {
	
	public GameObject[]
		bars;
	
	bool
		initialized;
	
	public void SetProgress(float progress) {		
		int shownBarCount = Mathf.FloorToInt(progress * bars.Length);			
		for(int i = 0; i < shownBarCount; i++)
			bars[i].SetActive(true);
		for(int i = shownBarCount; i < bars.Length; i++)
			bars[i].SetActive(false);
	}
}
