using UnityEngine;

/// <summary>
/// Player settings kept in PlayerPrefs; changes are written at once and flushed by Save().
/// </summary>
public static class Options {
	
	public static event System.Action
		SoundVolumeChanged,
		MusicVolumeChanged;
	
	public static float SoundVolume {
		get { return PlayerPrefs.GetFloat("SoundVolume", 1f); }
		set {
			PlayerPrefs.SetFloat("SoundVolume", value);
			if(SoundVolumeChanged != null)
				SoundVolumeChanged();
		}
	}
	
	public static float MusicVolume {
		get { return PlayerPrefs.GetFloat("MusicVolume", 1f); }
		set {
			PlayerPrefs.SetFloat("MusicVolume", value);
			if(MusicVolumeChanged != null)
				MusicVolumeChanged();
		}
	}
	
	/// <summary>
	/// True steers by tilting the device, false by the on-screen slider.
	/// </summary>
	public static bool SteeringWithGyro {
		get { return PlayerPrefs.GetInt("SteeringWithGyro", 1) == 1; }
		set { PlayerPrefs.SetInt("SteeringWithGyro", value ? 1 : 0); }
	}
	
	public static void Save() {
		PlayerPrefs.Save();
	}
}
