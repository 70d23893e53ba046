/*
 * Shows experience as the x scale of ProgressBg, from 0 to 1, and runs the level-up popup. The
 * scale is saved to PlayerPrefs on disable and restored in Start, and it is redrawn from
 * GLOBAL.exp on enable and on WinningProgress. CheckForFilledProgressBar reports a full bar,
 * GetFilledProgressMoney shows the coin popup, and HideText closes the popup and credits
 * GLOBAL.bonusCoins.
 */
using UnityEngine;
using System.Collections;

public class ProgressBar3 : MonoBehaviour
{
	public GameObject ProgressBg;
	public static ProgressBar3 instance;
	
	public GameObject progressAnimation;
	public GameObject ProgressText;
	public GameObject transperentBg;
	private float progress;
	
	public int inc_lvl;
	public int curr_lvl;
	
	public float x;
	private int lvlupCoins= 0;
	void Start () 
	{
		curr_lvl = GLOBAL.getLevelNumber();
		instance = this;
		progressAnimation.SetActive(false);
		setDiamondsAndProgressBar();
	}
	void OnEnable()
	{
		ProgressText.SetActive(false);
		StartCoroutine("IncreseProgress");
		
	}
	void OnDisable()
	{
		PlayerPrefs.SetFloat(CONSTANT.CURRENT_DIAMOND_SCALE_STRING, ProgressBg.transform.localScale.x);
	}
	
	private int getCurrentDiamond()
	{
		// Keys are per theme and selectedTheme is 1-based, so theme 1 uses element 0. A missing
		// key is seeded with 1, which makes the result 0.
		if (!PlayerPrefs.HasKey(CONSTANT.CURRENT_DIAMOND_STRING[GLOBAL.selectedTheme-1]))
		{
			PlayerPrefs.SetInt((CONSTANT.CURRENT_DIAMOND_STRING[GLOBAL.selectedTheme-1]), 1);
		}
		return PlayerPrefs.GetInt(CONSTANT.CURRENT_DIAMOND_STRING[GLOBAL.selectedTheme-1])-1;
	}
	
	private void setDiamondsAndProgressBar()
	{	
		
		ProgressBg.transform.localScale = new Vector3(PlayerPrefs.GetFloat(CONSTANT.CURRENT_DIAMOND_SCALE_STRING, 0), 1, 1);
		x = PlayerPrefs.GetFloat(CONSTANT.CURRENT_DIAMOND_SCALE_STRING, 0);
	}
	
	
	public void WinningProgress()
	{
		progressAnimation.SetActive(false);
		// Turning the animation off and then on restarts it.
		progressAnimation.SetActive(true);
		
		StartCoroutine("IncreseProgress");
	}
	
	IEnumerator IncreseProgress()
	{
		yield return new WaitForSeconds(0.3f);
		float finalBet=GLOBAL.bets[GLOBAL.bets.Length-1];
		
		// GLOBAL.exp is read as a percent. Exp 50 gives 0.5, so the loop below adds 0.01 about 50
		// times and leaves x near 0.5.
		progress = GLOBAL.exp*.01f;
		ProgressBg.transform.localScale= new Vector3(0,1,0);
		// All steps run within a single frame after the 0.3 second wait.
		for (float i=0; i<progress; i+=0.01f)
		{
			ProgressBg.transform.localScale+= new Vector3(0.01f,0,0);
		}
	}	
	
	public void HideText()
	{
		transperentBg.SetActive(false);
		SlotMachine3.instance.bgBlack.SetActive(false);
		
		ProgressText.SetActive(false);
		// Records the credit total before the bonus is added.
		GLOBAL.coinsBefore = GLOBAL.totalCredit;		
		GLOBAL.totalCredit+=GLOBAL.bonusCoins;
		GLOBAL.CurrentWin=GLOBAL.bonusCoins;

		SlotMachine3.instance.DisplayCreditLvlUp();
		GLOBAL.isLvlUp = false;
	}
	public bool CheckForFilledProgressBar()
	{
		if(ProgressBg.transform.localScale.x >= 1.0f)
		{
			
			SlotMachine3.instance.displayLevelNumber();
			return true;
		}
		return false;
	}
	
	public void GetFilledProgressMoney()
	{
		StartCoroutine(WaitLvlUpPopup());
		SoundManager.instance.PlayPopupSound(1);
		GLOBAL.stringToShare="Now I am on level "+ GLOBAL.getLevelNumber()+" in Lola-slots";
		MenuController3.Instance.setProperBetIndex();
		Invoke("setTransperentBgActive", 0f);
		Debug.Log("Its here");
		
		SlotMachine3.instance.StopSlotMachine();
	}
	
	IEnumerator WaitLvlUpPopup()
	{
		// While a big-win popup is up, the coroutine waits 0.2 seconds and restarts itself,
		// polling until that popup is gone.
		if(!GLOBAL.isBigWinPopupRunning)
		{
		SlotMachine3.instance.bgBlack.SetActive(true);
		if(GLOBAL.bonusCoins > 0)
		{
			// Keeps the previous amount when bonusCoins is not positive.
			lvlupCoins = GLOBAL.bonusCoins;
		}
		yield return new WaitForSeconds(1f);
		// The format {0:#,0} groups thousands; for example, 12500 shows as 12,500, with the
		// separator set by the current culture.
		ProgressText.GetComponent<TMPro.TextMeshPro>().text = "<size=2> </size>\n" + string.Format("{0:#,0}", lvlupCoins );
		
		ProgressText.SetActive(true);
		}
		else
		{
			yield return new WaitForSeconds(0.2f);
			StartCoroutine(WaitLvlUpPopup());
		}
	}
	
	void setTransperentBgActive()
	{
		transperentBg.SetActive(true);
	}
}
