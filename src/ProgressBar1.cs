/*
 * Shows experience as the x scale of a bar and runs the level-up popup that pays bonus coins. The
 * bar width is saved to preferences on disable and restored on start, and IncreseProgress redraws
 * it from GLOBAL.exp. When CheckForFilledProgressBar finds a full bar, GetFilledProgressMoney
 * shows the coins popup. HideText later closes the popup and adds the coins to the balance.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using System.Collections.Generic;

public class ProgressBar1 : MonoBehaviour
{
	
	public GameObject ProgressBg;
	public static ProgressBar1 instance;
	public GameObject progressAnimation;
	public GameObject ProgressText;
	public GameObject transperentBg;
	private float progress;
	public int inc_lvl=0;
	public int curr_lvl=0;
	public float x=0.0f;
	int lvlupCoins=0;
	void Start ()
	{
		curr_lvl = GLOBAL.getLevelNumber();
		instance = this;
		progressAnimation.SetActive (false);
		setDiamondsAndProgressBar ();
	}
	
	void OnEnable ()
	{
		ProgressText.SetActive (false);
		StartCoroutine ("IncreseProgress");

	}

	void OnDisable(){
		PlayerPrefs.SetFloat (CONSTANT.CURRENT_DIAMOND_SCALE_STRING, ProgressBg.transform.localScale.x);
	}
	int getCurrentDiamond ()
	{
		// Each theme has its own key, which is seeded to 1 on first use; the returned value is
		// zero-based.
		if (!PlayerPrefs.HasKey (CONSTANT.CURRENT_DIAMOND_STRING [GLOBAL.selectedTheme - 1]))
			PlayerPrefs.SetInt (CONSTANT.CURRENT_DIAMOND_STRING [GLOBAL.selectedTheme - 1], 1);
		return PlayerPrefs.GetInt (CONSTANT.CURRENT_DIAMOND_STRING [GLOBAL.selectedTheme - 1]) - 1;
	}
	void setDiamondsAndProgressBar ()
	{
		ProgressBg.transform.localScale=new Vector3(PlayerPrefs.GetFloat(CONSTANT.CURRENT_DIAMOND_SCALE_STRING,0), 1, 1);
		x=PlayerPrefs.GetFloat(CONSTANT.CURRENT_DIAMOND_SCALE_STRING,0);
	}

	public void WinningProgress(){
	
		progressAnimation.SetActive (false);
		progressAnimation.SetActive (true);
		StartCoroutine ("IncreseProgress");
	}
	
	IEnumerator IncreseProgress ()
	{


		yield return new WaitForSeconds (0.3f);
		
		float finalBet=GLOBAL.bets[GLOBAL.bets.Length-1];
		// Experience is read as a percentage: exp 45 gives 0.45, and the loop adds 0.01 about 45
		// times.
		progress = GLOBAL.exp * 0.01f;
		ProgressBg.transform.localScale = new Vector3 (0, 1, 0);
		float i = 0;
		// The loop has no yield, so after the 0.3 s delay the bar jumps to its full width within
		// one frame.
		while (i < progress) {
				ProgressBg.transform.localScale +=new Vector3(0.01f,0.0f,0.0f);
				i += 0.01f;
		}		
	}
	
	public void HideText(){
		transperentBg.SetActive (false);
		SlotMachine1.instance.bgBlack.SetActive (false);
		ProgressText.SetActive (false);
		// coinsBefore keeps the balance from before the bonus is added, and the bonus is also
		// recorded as the current win.
		GLOBAL.coinsBefore=GLOBAL.totalCredit;
		GLOBAL.totalCredit += GLOBAL.bonusCoins;
		GLOBAL.CurrentWin = GLOBAL.bonusCoins;
		
		SlotMachine1.instance.DisplayCreditLvlUp ();
		GLOBAL.isLvlUp=false;
	}
	public bool CheckForFilledProgressBar(){
		if (ProgressBg.transform.localScale.x >= 1.0f) {
				SlotMachine1.instance.displayLevelNumber();
				return true;
        }																																																														
		return false;
	}

	public void GetFilledProgressMoney(){
		


		StartCoroutine (WaitLvlUpPopup ());
		SoundManager.instance.PlayPopupSound(1);
		GLOBAL.stringToShare ="Now I am on level "+GLOBAL.getLevelNumber()+" in Soltetec-slots";
		MenuController1.Instance.setProperBetIndex();
		Invoke ("setTransperentBgActive", 0f);
		Debug.Log ("Its here");
		SlotMachine1.instance.StopSlotMachine ();



	}
	IEnumerator WaitLvlUpPopup(){

		

		// While a big-win popup is showing, this retries every 0.2 s until that popup closes.
		if (!GLOBAL.isBigWinPopupRunning) {
			Debug.Log("WaitLvlUpPopup = "+GLOBAL.isBigWinPopupRunning);
				SlotMachine1.instance.bgBlack.SetActive (true);
				// With no bonus coins, the amount from the previous level-up is shown again.
				if (GLOBAL.bonusCoins > 0) {
						lvlupCoins = GLOBAL.bonusCoins;
				}
				yield return new WaitForSeconds (1f);

				ProgressText.GetComponent<TextMeshPro> ().text = "<size=2> </size>\n" + string.Format ("{0:#,0}", lvlupCoins);
				ProgressText.SetActive (true);
		} else {
			yield return new WaitForSeconds(0.2f);
			StartCoroutine(WaitLvlUpPopup ());
			Debug.Log("wait lvl");
		}
	}
	void setTransperentBgActive(){
		transperentBg.SetActive (true);
	}
}
