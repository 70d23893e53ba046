/*
 * Shows level progress as the x scale of ProgressBg, filled from GLOBAL.exp, and runs the level-up
 * popup flow. The scale is saved to PlayerPrefs on disable and restored in Start. When
 * CheckForFilledProgressBar finds the bar full, GetFilledProgressMoney shows the bonus amount once
 * no big-win popup is running. HideText later credits GLOBAL.bonusCoins and clears GLOBAL.isLvlUp.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ProgressBar4 : MonoBehaviour
{
	public GameObject ProgressBg;

	public static ProgressBar4 instance;

	public GameObject progressAnimation;
	public GameObject ProgressText;

	public GameObject transperentBg;
	private float progress;

	public int inc_lvl;

	public int curr_lvl;

	public float x;

	private int lvlupCoins;

	private void Start()
	{
		this.curr_lvl = GLOBAL.getLevelNumber();
		ProgressBar4.instance = this;
		this.progressAnimation.SetActive(false);
		this.setDiamondsAndProgressBar();
		
	}

	private void OnEnable()
	{
		this.ProgressText.SetActive(false);
		base.StartCoroutine("IncreseProgress");
	}

	private void OnDisable()
	{
		PlayerPrefs.SetFloat(CONSTANT.CURRENT_DIAMOND_SCALE_STRING, this.ProgressBg.transform.localScale.x);
	}

	private int getCurrentDiamond()
	{
		if (!PlayerPrefs.HasKey(CONSTANT.CURRENT_DIAMOND_STRING[GLOBAL.selectedTheme - 1]))
		{
			PlayerPrefs.SetInt(CONSTANT.CURRENT_DIAMOND_STRING[GLOBAL.selectedTheme - 1], 1);
		}
		// The stored value starts at 1 for each theme and is returned zero-based; selectedTheme
		// must lie between 1 and the key array's length.
		return PlayerPrefs.GetInt(CONSTANT.CURRENT_DIAMOND_STRING[GLOBAL.selectedTheme - 1]) - 1;
	}

	private void setDiamondsAndProgressBar()
	{
		this.ProgressBg.transform.localScale = new Vector3(PlayerPrefs.GetFloat(CONSTANT.CURRENT_DIAMOND_SCALE_STRING, 0f), 1f, 1f);
		this.x = PlayerPrefs.GetFloat(CONSTANT.CURRENT_DIAMOND_SCALE_STRING, 0f);
	}

	public void WinningProgress()
	{
		this.progressAnimation.SetActive(false);
		this.progressAnimation.SetActive(true);
		base.StartCoroutine("IncreseProgress");
	}

	private IEnumerator IncreseProgress()
	{
		yield return new WaitForSeconds(0.3f);
		float finalBet = GLOBAL.bets[GLOBAL.bets.Length - 1];
		this.progress = GLOBAL.exp * 0.01f;
		this.ProgressBg.transform.localScale = new Vector3(0f, 1f, 0f);
		float i = 0f;
		// All steps run within one frame after the delay; e.g. an exp of 45 gives progress 0.45
		// and about 45 steps of 0.01, leaving x near 0.45.
		while (i < this.progress)
		{
			this.ProgressBg.transform.localScale += new Vector3(0.01f, 0f, 0f);
			i += 0.01f;
		}
	}

	public void HideText()
	{
		this.transperentBg.SetActive(false);
		SlotMachine4.instance.bgBlack.SetActive(false);
		this.ProgressText.SetActive(false);
		GLOBAL.coinsBefore = GLOBAL.totalCredit;
		GLOBAL.totalCredit += GLOBAL.bonusCoins;
		GLOBAL.CurrentWin = GLOBAL.bonusCoins;
		SlotMachine4.instance.DisplayCreditLvlUp();
		GLOBAL.isLvlUp = false;
	}

	public bool CheckForFilledProgressBar()
	{
		// Full means an x scale of 1 or more, which is a GLOBAL.exp of about 100 when the bar is
		// filled by IncreseProgress.
		if (this.ProgressBg.transform.localScale.x >= 1f)
		{
			SlotMachine4.instance.displayLevelNumber();
			return true;
		}
		return false;
	}

	public void GetFilledProgressMoney()
	{
		base.StartCoroutine(this.WaitLvlUpPopup());
		SoundManager.instance.PlayPopupSound(1);
		GLOBAL.stringToShare = "Now I am on level " + GLOBAL.getLevelNumber() + " in Lola-slots";
		MenuController4.Instance.setProperBetIndex();
		// Invoke with zero delay activates the backdrop on a later frame, not during this call.
		base.Invoke("setTransperentBgActive", 0f);
		Debug.Log("Its here");
		SlotMachine4.instance.StopSlotMachine();
	}

	private IEnumerator WaitLvlUpPopup()
	{
		if (!GLOBAL.isBigWinPopupRunning)
		{
			SlotMachine4.instance.bgBlack.SetActive(true);
			// A zero bonus keeps the previous lvlupCoins value.
			if (GLOBAL.bonusCoins > 0)
			{
				this.lvlupCoins = GLOBAL.bonusCoins;
			}
			yield return new WaitForSeconds(1f);
			// The format adds group separators, e.g. 12500 becomes 12,500 under a culture that
			// uses commas.
			this.ProgressText.GetComponent<TextMeshPro>().text = "<size=2> </size>\n" + string.Format("{0:#,0}", this.lvlupCoins);
			this.ProgressText.SetActive(true);
		}
		else
		{
			// While a big-win popup is showing, it checks again every 0.2 s by starting a fresh
			// coroutine.
			yield return new WaitForSeconds(0.2f);
			base.StartCoroutine(this.WaitLvlUpPopup());
		}
	}

	private void setTransperentBgActive()
	{
		this.transperentBg.SetActive(true);
	}
}
