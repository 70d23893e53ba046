/*
 * Keeps one persistent music and effects player: the first instance survives scene loads and any
 * later copy destroys its own GameObject. Everything plays through the single AudioSource on that
 * GameObject, looped music by swapping its clip and effects by PlayOneShot, and only while the
 * on/off flag saved in PlayerPrefs as IsSoundOnForSlot is set.
 */
using UnityEngine;
using System.Collections;

public class SoundManagerOld : MonoBehaviour {
	public AudioClip mainMenuMusic;
	public AudioClip brickTownGamePlayMusic;
	public AudioClip woodvaleGamePlayMusic;
	public AudioClip girderVilleGamePlayMusic;
	public AudioClip metropolisTownGamePlayMusic;

	public AudioClip levelCompleteEffect;
	public AudioClip levelFailEffect;
	public AudioClip buttonEffect;

	public AudioClip dynamiteSingle;
	public AudioClip dynamiteDouble;
	public AudioClip c4;
	public AudioClip thermite;
	public AudioClip moab;
	public AudioClip antimatter;
	public AudioClip brickFallingEffect;
	public AudioClip woodFallingEffect;
	public AudioClip girderFallingEffect;
	public AudioClip steelFallingEffect;

	public bool isSoundOn;
	private static SoundManagerOld instance;
	
	public static SoundManagerOld Instance {
		get {
			return instance;
		}
	}
	
	void Awake () {
		if (instance != null) {
			Destroy (gameObject);
			return;
		} else {
			instance = this;
		}
		
		DontDestroyOnLoad(gameObject);
		// A missing key defaults to on.
		if(!PlayerPrefs.HasKey("IsSoundOnForSlot")){
			PlayerPrefs.SetInt("IsSoundOnForSlot",1);
		}
		isSoundOn = (PlayerPrefs.GetInt("IsSoundOnForSlot") == 1)?true:false;
	}

	public void PlayMainMenuMusic () {
		playMusic (mainMenuMusic);
	}
	public void PlayGameMusic () {
	}

	/// <summary>
	/// Stops only while sound is on; setSoundPlay stops the source directly because it clears the
	/// flag first.
	/// </summary>
	public void stopBackGroundMusic(){
		if (isSoundOn) {
			gameObject.GetComponent<AudioSource> ().Stop ();
		}
	}

	private void playMusic (AudioClip musicClip) {
		if (isSoundOn) {
			// Leaves the track alone if the same clip is already playing, so calling it again
			// doesn't restart the music.
			if (gameObject.GetComponent<AudioSource> ().clip == musicClip && gameObject.GetComponent<AudioSource> ().isPlaying) {
				return;
			}
			stopBackGroundMusic();
			gameObject.GetComponent<AudioSource> ().clip = musicClip;
			gameObject.GetComponent<AudioSource> ().loop = true;
			gameObject.GetComponent<AudioSource> ().Play ();
		}
	}
	
	/// <summary>
	/// Applies the flag before stopping or starting music, then persists it as 1 or 0.
	/// </summary>
	public void setSoundPlay (bool value) {
		isSoundOn = value;
		if (isSoundOn == false) {
			gameObject.GetComponent<AudioSource> ().Stop ();
		} else {
			PlayMainMenuMusic();
		}
		PlayerPrefs.SetInt("IsSoundOnForSlot", isSoundOn?1:0);
	}

	public void PlayLevelCompleteSound () {
		if (isSoundOn) {
			gameObject.GetComponent<AudioSource> ().PlayOneShot (levelCompleteEffect);
		}
	}
	
	public void PlayLevelFailSound () {
		if (isSoundOn) {
			gameObject.GetComponent<AudioSource> ().PlayOneShot (levelFailEffect);
		}
	}

	public void PlayButtonEffect (AudioClip effect) {
		if (isSoundOn) {
			// A null or destroyed clip falls back to buttonEffect, so callers can pass null for
			// the default click.
			if (!effect) {
				effect = buttonEffect;
			}
			gameObject.GetComponent<AudioSource> ().PlayOneShot (effect);
		}
	}

	IEnumerator playShot(AudioClip effect) {
		if (isSoundOn) {
			gameObject.GetComponent<AudioSource> ().PlayOneShot (effect);
		}
		yield return new WaitForSeconds (effect.length);
		StartCoroutine (playShot (effect));
	}
}
