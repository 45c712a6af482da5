/*
 * Keeps one persistent audio controller that plays the button sound, the car-swap sound and the
 * music. Each source's inspector volume is scaled by the Options sound or music volume whenever
 * those change. A second copy destroys itself in Awake, and instance stays on the first.
 */
using UnityEngine;
using System.Collections;

public class AudioControl : MonoBehaviour
{
	public static AudioControl instance;
	private float savedMusicVolume;
	private float savedSoundVolume;

	public AudioSource buttonSound;
	public AudioSource magicSound;
	public AudioSource music;

	private float musicBaseVolume;
	private float buttonBaseVolume;
	private float magicBaseVolume;

	void Awake () {
		if (!instance) {
			instance = this;
			DontDestroyOnLoad(gameObject);

			// The inspector volumes are captured once as base levels, because RefreshVolume
			// overwrites each source's volume with the base level times the option.
			buttonBaseVolume = buttonSound.volume;
			magicBaseVolume = magicSound.volume;
			musicBaseVolume = music.volume;
			
			Options.SoundVolumeChanged += RefreshVolume;
			Options.MusicVolumeChanged += RefreshVolume;
			
			RefreshVolume();
		} else
			Destroy(gameObject);
	}

	void OnDestroy()
	{			
		Options.SoundVolumeChanged -= RefreshVolume;
		Options.MusicVolumeChanged -= RefreshVolume;
	}
	
	void RefreshVolume()
	{
		buttonSound.volume = buttonBaseVolume * Options.SoundVolume;
		magicSound.volume = magicBaseVolume * Options.SoundVolume;
		music.volume = musicBaseVolume * Options.MusicVolume;
	}

	public void Play (SoundType type) {
		// SoundType values other than Button and CarSwap play nothing.
		switch (type) {
			case SoundType.Button:
				buttonSound.Play();
				break;
			case SoundType.CarSwap:
				magicSound.Play();
				break;
		}
	}

	public void StartMusic()
	{
		RefreshVolume();
		music.Play();
	}

	public void StopMusic() {
		this.StartCoroutine(MusicStopper);
	}
	
	IEnumerator MusicStopper()
	{
		float time = 0.3f;
		// Fades linearly over 0.3 seconds from the option-scaled level, so at 0.15 seconds left
		// the music plays at half volume; after that it is stopped.
		while((time -= Time.deltaTime) > 0.0f)
		{
			music.volume = musicBaseVolume * Options.MusicVolume * (time / 0.3f);
			yield return null;
		}
		
		music.Stop();
	}
		
	public void Mute () {
		// Saves the global listener volume, not only the music. Unmute restores that volume and
		// un-pauses the listener.
		savedMusicVolume = AudioListener.volume;
        AudioListener.pause = true;
        AudioListener.volume = 0f;
	}

    public void Unmute () {
		AudioListener.pause = false;
        AudioListener.volume = savedMusicVolume;
	}
}
