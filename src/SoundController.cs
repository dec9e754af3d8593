using UnityEngine;

/// <summary>
/// Plays the music and sound effects. The first one is kept across scenes; later copies remove
/// themselves.
/// </summary>
public class SoundController : MonoBehaviour {
	private static SoundController instance;
	// One clip per soundsGame value, in enum order.
	public AudioClip[] sounds;
	public AudioClip inGameMusic;
	private AudioSource music;
	private AudioSource effects;

	void Awake () {
		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
		music = gameObject.AddComponent<AudioSource> ();
		music.loop = true;
		effects = gameObject.AddComponent<AudioSource> ();
	}

	public static void PlaySound (soundsGame s) {
		if (instance != null) {
			instance.effects.PlayOneShot (instance.sounds [(int)s]);
		}
	}

	// Menu music.
	public static void changeMusicSound () {
		if (instance != null) {
			instance.PlayMusic (instance.sounds [(int)soundsGame.music]);
		}
	}

	// Level music.
	public static void changeInGameSound () {
		if (instance != null) {
			instance.PlayMusic (instance.inGameMusic);
		}
	}

	private void PlayMusic (AudioClip clip) {
		music.Stop ();
		music.clip = clip;
		music.Play ();
	}
}
