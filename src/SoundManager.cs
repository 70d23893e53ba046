/*
 * Plays the slot game's sounds from AudioSources assigned in the Inspector, gated by one on/off
 * flag saved in PlayerPrefs under SLOT_GAME_SOUND. Awake publishes the component through the
 * static instance, loads the flag and applies it, which fades the theme-selection background track
 * in or out. Most Play and Stop methods return at once while sound is off. Volume fades run as
 * self-restarting coroutines that step by 0.1, and the reel rolling sound is picked at random from
 * one group in RollingArr, whose index lives in GLOBAL and advances on each stop.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake to whichever SoundManager woke last; no duplicate check is made.
	/// </summary>
	public static SoundManager instance;

	public AudioSource selectThemeBG;
	public AudioSource[] bonusSceneBG;
	public AudioSource[] popupSound;
	public AudioSource[] rolling;
	public AudioSource[] winSound;
	public AudioSource betDown;
	public AudioSource betUp;
	public AudioSource lineDown;
	public AudioSource lineUp;
	public AudioSource ClickButton;
	public AudioSource spinButton;
	public AudioSource stopReel;
	public AudioSource bonus4hours;
	public AudioSource wheelOfFortuneStart;
	public AudioSource wheelOfFortune;
	public AudioSource wheelOfFortuneStoppingSound;
	public AudioSource wheelOfFortuneWin;
	public AudioSource flipCard;
	public AudioSource turboRolling;
	public AudioSource gotWheelOfFortuneBonus;
	public AudioSource gotFreeSpinsBonus;

	/// <summary>
	/// True when sound is enabled; loaded from and written to PlayerPrefs as 1 or 0.
	/// </summary>
	public bool isSoundOn;
	/// <summary>
	/// Child index of the rolling sound last started, read back by StopRollingSound to stop the
	/// same source.
	/// </summary>
	public int numberOfPlayingSound;

	/// <summary>
	/// Each entry is a group whose child objects carry the alternative rolling AudioSources.
	/// </summary>
	public GameObject[] RollingArr;

	void Awake () {
		instance = this;
		// Loads the saved flag first, then SetSound writes the same value back and starts or fades
		// out the background track to match.
		SetSoundStatus ();
		SetSound (isSoundOn);
	}

	public void SetSound (bool isOn) {
		if (isOn) {
			isSoundOn = true;
			PlayerPrefs.SetInt ("SLOT_GAME_SOUND", 1);
			PlayMainSceneSound ();
		} else {
			isSoundOn = false;
			PlayerPrefs.SetInt ("SLOT_GAME_SOUND", 0);
			StopBGSounds ();
		}
	}

	public void SetSoundStatus () {
		// A missing key counts as on and is stored as 1; any saved value other than 1 counts as
		// off.
		if (PlayerPrefs.HasKey ("SLOT_GAME_SOUND")) {
			if (PlayerPrefs.GetInt ("SLOT_GAME_SOUND") == 1) {
				isSoundOn = true;
			} else {
				isSoundOn = false;				
			}
		} else {
			isSoundOn = true;
			PlayerPrefs.SetInt ("SLOT_GAME_SOUND", 1);
		}
	}

	public void PlayMainSceneSound () {
		PlayThemeSelectionSceneSound ();
	}

	public void PlayThemeSelectionSceneSound () {
		// Returns early if muted or already playing, so repeated calls don't restart the track
		// from the beginning.
		if (!isSoundOn || selectThemeBG.isPlaying) {
			return;
		} else {
			StopBGSounds ();
			selectThemeBG.Play ();
			// Starts silent and fades in: after 0.5 s the volume rises 0.1 every 0.15 s, reaching
			// full in about ten steps, roughly 1.85 s.
			selectThemeBG.volume = 0.0f;
			StartCoroutine (PlaySounds (selectThemeBG, 0.5f));
		}
	}

	public void PlayInstructionSceneSound () {
	}

	public void PlayGamePlaySound () {
	}

	public void PlayBonusGamePlaySound () {
	}

	public void PlayDoubleUpSceneSound () {
	}

	void StopBGSounds () {
		if (selectThemeBG.isPlaying) {
			StartCoroutine (StopSound (selectThemeBG));
		}
	}

	/// <summary>
	/// Lowers volume 0.1 every 0.1 s, starting a fresh coroutine for each step, and stops the
	/// source once volume is no longer above zero; from full volume this takes about a second.
	/// </summary>
	IEnumerator StopSound (AudioSource currentSound) {
		yield return new WaitForSeconds (0.1f);
		if (currentSound.volume > 0) {
			currentSound.volume -= 0.1f;
			StartCoroutine (StopSound (currentSound));
		} else {
			currentSound.Stop ();
		}
	}

	/// <summary>
	/// Raises volume 0.1 per step until it reaches 1.0; the first step waits waitTime, later ones
	/// 0.15 s.
	/// </summary>
	IEnumerator PlaySounds (AudioSource currentSound, float waitTime) {
		yield return new WaitForSeconds (waitTime);
		if (currentSound.volume < 1.0f) {
			currentSound.volume += 0.1f;
			StartCoroutine (PlaySounds (currentSound, 0.15f));
		}
	}

	public void PlayPopupSound (int no) {
		if (!isSoundOn) {
			return;
		}
		popupSound[no].Play ();
	}

	/// <summary>
	/// Like most Stop methods this does nothing while sound is off, so a clip started before muting
	/// plays to its end.
	/// </summary>
	public void StopPopupSound (int no) {
		if (!isSoundOn) {
			return;
		}
		popupSound[no].Stop ();
	}

	public void PlayWinSound (int no) {
		if (!isSoundOn) {
			return;
		}
		winSound[no].Play ();
	}

	public void StopWinSound (int no) {
		if (!isSoundOn) {
			return;
		}
		winSound[no].Stop ();
	}

	public void PlayBonu4hoursSound () {
		if (!isSoundOn) {
			return;
		}
		bonus4hours.Play ();
	}

	public void StopBonu4hoursSound () {
		if (!isSoundOn) {
			return;
		}
		bonus4hours.Stop ();
	}

	public void PlayGotWheelOfFortuneBonusSound () {
		if (!isSoundOn) {
			return;
		}
		gotWheelOfFortuneBonus.Play ();
	}

	public void PlayGotFreeSpinBonusSound () {
		if (!isSoundOn) {
			return;
		}
		gotFreeSpinsBonus.Play ();
	}

	public void PlayWheelOfFortuneStartSound () {
		if (!isSoundOn) {
			return;
		}
		wheelOfFortuneStart.Play ();
	}

	public void StopWheelOfFortuneStartSound () {
		if (!isSoundOn) {
			return;
		}
		wheelOfFortuneStart.Stop ();
	}

	public void PlayWheelOfFortuneSound () {
		if (!isSoundOn) {
			return;
		}
		wheelOfFortune.Play ();
	}

	public void StopWheelOfFortuneSound () {
		if (!isSoundOn) {
			return;
		}
		wheelOfFortune.Stop ();
	}

	public void PlayWheelOfFortuneStoppingSound () {
		if (!isSoundOn) {
			return;
		}
		wheelOfFortuneStoppingSound.Play ();
	}

	public void StopWheelOfFortuneStoppingSound () {
		if (!isSoundOn) {
			return;
		}
		wheelOfFortuneStoppingSound.Stop ();
	}

	public void PlayWheelOfFortuneWinSound () {
		if (!isSoundOn) {
			return;
		}
		wheelOfFortuneWin.Play ();
	}

	public void StopWheelOfFortuneWinSound () {
		if (!isSoundOn) {
			return;
		}
		wheelOfFortuneWin.Stop ();
	}

	public void PlayTurboSound () {
		if (!isSoundOn) {
			return;
		}
		turboRolling.Play ();
	}

	public void StopTurboSound () {
		if (!isSoundOn) {
			return;
		}
		turboRolling.Stop ();
	}

	public void PlayButtonClickSound () {
		if (!isSoundOn) {
			return;
		}
		ClickButton.Play ();
	}

	public void PlayLineUpClickSound () {
		if (!isSoundOn) {
			return;
		}
		lineUp.Play ();
	}

	public void PlayLineDownClickSound () {
		if (!isSoundOn) {
			return;
		}
		lineDown.Play ();
	}

	public void PlayBetUpClickSound () {
		if (!isSoundOn) {
			return;
		}
		betUp.Play ();
	}

	public void PlayBetDownClickSound () {
		if (!isSoundOn) {
			return;
		}
		betDown.Play ();
	}

	public void PlaySpinButtonSound () {
		if (!isSoundOn) {
			return;
		}
		spinButton.Play ();
	}

	public void PlayRollingSound () {
		if(!isSoundOn){
			return;
		}
		
		// Each roll also plays the spin button sound.
		PlaySpinButtonSound ();

		// Random.Range with int bounds excludes the upper bound, so with four children the index
		// is 0 to 3.
		numberOfPlayingSound = Random.Range(0, RollingArr[GLOBAL.RollingGroupSound].transform.childCount);
		Debug.Log ("!!!!!!!!!! Random Sound !!!!!!!!!! " + numberOfPlayingSound);
		// AudioSource volume is clamped to the 0 to 1 range, so this plays at full volume.
		RollingArr[GLOBAL.RollingGroupSound].transform.GetChild(numberOfPlayingSound).GetComponent<AudioSource>().volume = 100f;
		RollingArr[GLOBAL.RollingGroupSound].transform.GetChild(numberOfPlayingSound).GetComponent<AudioSource>().Play();
		
		Debug.Log("Now playing: " + RollingArr[GLOBAL.RollingGroupSound] + "." + RollingArr[GLOBAL.RollingGroupSound].transform.GetChild(numberOfPlayingSound).GetComponent<AudioSource>().ToString());
	}




	/// <summary>
	/// Steps volume up 0.1 every 0.1 s while below 0.9, so it settles near 0.9.
	/// </summary>
	IEnumerator IncreaseGamePlaySoundVol (AudioSource sounds) {
		yield return new WaitForSeconds (0.1f);
		if (sounds.volume < 0.9f) {
			sounds.volume += 0.1f;
			StartCoroutine (IncreaseGamePlaySoundVol (sounds));
		}
	}

	/// <summary>
	/// Steps volume down 0.1 every 0.1 s while above 0.4, so it settles near 0.4.
	/// </summary>
	IEnumerator DecreaseGamePlaySoundVol (AudioSource sounds) {
		yield return new WaitForSeconds (0.1f);
		if (sounds.volume > 0.4f) {
			sounds.volume -= 0.1f;
			StartCoroutine (DecreaseGamePlaySoundVol (sounds));
		}
	}

	/// <summary>
	/// Must follow PlayRollingSound while GLOBAL.RollingGroupSound is unchanged, since it stops the
	/// source at that group and numberOfPlayingSound. It runs even when sound is off, then moves to
	/// the next group and wraps: with three groups the index goes from 2 to 3 and back to 0.
	/// </summary>
	public void StopRollingSound () {
		RollingArr [GLOBAL.RollingGroupSound].transform.GetChild (numberOfPlayingSound).GetComponent<AudioSource> ().Stop ();
		Debug.Log ("Sound STOPPEDDDDDDDDDDDDDDDDDDDDDDDDDDDD: " + numberOfPlayingSound);

		//next group of sound
		GLOBAL.RollingGroupSound++;
		//don't cross the sound group limit
		if(GLOBAL.RollingGroupSound > RollingArr.Length-1){
			GLOBAL.RollingGroupSound = 0;
		}

	}
	
	public void PlayStopReelSound () {
		if (!isSoundOn) {
			return;
		}
		// Volume is set on every call, so the reel stop always plays at 0.9.
		stopReel.volume = 0.9f;
		stopReel.Play ();
	}
	
	public void PlayFlipCardSound() {
		if(!isSoundOn){
			return;
		}
		
		flipCard.Play();
	}
	

}
