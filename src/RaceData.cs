/*
 * Holds one race's setup: the player's car, the track, and opponents with random models that
 * EqualizeOpponents can match to the player's.
 */
using UnityEngine;

public class RaceData {
	
	public CarInfo playerCar;
	public TrackInfo trackInfo;
	public CarInfo[] opponents;
	
	/// <summary>
	/// Opponents get random models and names from NameManager (Global.Init must have run).
	/// </summary>
	public RaceData(CarInfo playerCar, int opponentCount) {
		this.playerCar = playerCar;
		playerCar.name = "You";
		string[] names = NameManager.GetRandomNames(opponentCount);
		int modelCount = System.Enum.GetValues(typeof(CarModel)).Length;
		opponents = new CarInfo[opponentCount];
		for(int i = 0; i < opponentCount; i++) {
			// Integer Random.Range excludes its upper bound, so indexes 0 to modelCount - 1 are
			// drawn.
			opponents[i] = new CarInfo((CarModel)Random.Range(0, modelCount), 0);
			opponents[i].name = names[i];
		}
	}
	
	public void EqualizeOpponents() {
		foreach(CarInfo opponent in opponents)
			opponent.model = playerCar.model;
	}
}
