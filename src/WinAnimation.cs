using UnityEngine;
using System.Collections;

/// <summary>
/// The win effects of a machine and its big-win popup. The popup closes by itself, since the
/// auto-spin and the level-up popup wait for GLOBAL.isBigWinPopupRunning to clear.
/// </summary>
public class WinAnimation : MonoBehaviour {

	public static WinAnimation instance;
	public GameObject midWinEffect;
	public GameObject maxWinEffect;
	public GameObject thirdReelWinEffect;
	public GameObject bigWinPopup;
	public tk2dTextMesh bigWinText;
	private float bigWinPopupTime = 3f;

	void Awake(){
		instance = this;
	}

	public void PlayMidWinEffect(){
		midWinEffect.SetActive(true);
	}

	public void PlayMaxWinEffect(){
		maxWinEffect.SetActive(true);
	}

	public void PlayThirdReelWinEffect(){
		thirdReelWinEffect.SetActive(true);
	}

	public bool CheckWinAnimation(){
		return midWinEffect.activeSelf || maxWinEffect.activeSelf || thirdReelWinEffect.activeSelf;
	}

	public void StopWinEffects(){
		midWinEffect.SetActive(false);
		maxWinEffect.SetActive(false);
		thirdReelWinEffect.SetActive(false);
	}

	public void PlayBigWinPopup(){
		bigWinText.text = string.Format("{0:#,0}", GLOBAL.CurrentWin);
		bigWinPopup.SetActive(true);
		GLOBAL.isBigWinPopupRunning = true;
		StopAllCoroutines();
		StartCoroutine(CloseBigWinPopup());
	}

	IEnumerator CloseBigWinPopup(){
		yield return new WaitForSeconds(bigWinPopupTime);
		HideBigWinPopup();
	}

	public void HideBigWinPopup(){
		bigWinPopup.SetActive(false);
		GLOBAL.isBigWinPopupRunning = false;
	}
}
