/*
 * Shows how many training races remain, or hides the label once none are left.
 */
using UnityEngine;

public class TrainingRaceCountDisplay : MonoBehaviour {
	void Awake () {
		if(PlayerData.trainingRaces > 0)
			GetComponent<TextMesh>().text = 
				PlayerData.trainingRaces+" training\nrace left!";
		else
			gameObject.SetActive(false);
	}
}
