using UnityEngine;

/// <summary>
/// The player's progress, read from and written straight to PlayerPrefs.
/// </summary>
public static class PlayerData {
	
	public static event System.Action PremiumUnlockedEvent;
	
	/// <summary>
	/// Setting it true saves and raises PremiumUnlockedEvent.
	/// </summary>
	public static bool premiumVersion {
		get { return PlayerPrefs.GetInt("PremiumVersion", 0) == 1; }
		set {
			PlayerPrefs.SetInt("PremiumVersion", value ? 1 : 0);
			PlayerPrefs.Save();
			if(value && PremiumUnlockedEvent != null)
				PremiumUnlockedEvent();
		}
	}
	
	/// <summary>
	/// A new player starts with one training race.
	/// </summary>
	public static int trainingRaces {
		get { return PlayerPrefs.GetInt("TrainingRaces", 1); }
		set {
			PlayerPrefs.SetInt("TrainingRaces", value);
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Tracks 0 and 1 (the forward ones) are always open; the reversed ones need premium.
	/// </summary>
	public static bool IsTrackUnlocked(int trackNum) {
		return premiumVersion || trackNum == 0 || trackNum == 1;
	}
}
