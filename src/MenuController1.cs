/*
 * Handles the line and bet selectors and the auto-spin toggle on the slot screen, keeping the
 * choices in GLOBAL and showing total bet as bet times lines. Bets come from GLOBAL.bets through
 * GLOBAL.selectedbetIndex, and line changes also redraw the paylines through LineManager. The
 * instance is set in Awake so other scripts can reach it from their Start.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
public class MenuController1 : MonoBehaviour {

	public tk2dTextMesh lineText;
	public tk2dTextMesh betText;
	public tk2dTextMesh totalBetText;
	public TextMeshPro bottomBetText;
	private static MenuController1 insance;
   
	
	public static MenuController1 Instance{
		get{return insance;}
	}
	public List<GameObject> mainDoubleButtonsWithCollider;
	public GameObject StopBtn;
	
	void Awake(){
		insance = this;
	}

	void  Start (){
		GLOBAL.selectedbet = GLOBAL.bets[GLOBAL.selectedbetIndex];
		GLOBAL.selectedLine=1;

		DisplayBet();
      SoundManager.instance.PlayGamePlaySound();
	}

	

	
	public void  OnLineIncrease (){
		SoundManager.instance.PlayLineUpClickSound();
		// Lines run from 1 to 9, and raising past 9 wraps back to 1.
		if(GLOBAL.selectedLine < 9){
			GLOBAL.selectedLine++;
		}else{
			GLOBAL.selectedLine=1;
		}
		DisplayBet();
		LineManager.instance.DisplayLines(GLOBAL.selectedLine);
	}

	public void  OnLineDecrease (){
		SoundManager.instance.PlayLineDownClickSound();
		// Lowering stops at 1 and does not wrap.
		if(GLOBAL.selectedLine > 1){
			GLOBAL.selectedLine--;
		}else{
			GLOBAL.selectedLine=1;
		}
		LineManager.instance.DisplayLines(GLOBAL.selectedLine);
		DisplayBet();
	}

	public void  OnBetIncrease (){
		SoundManager.instance.PlayBetUpClickSound();
		GLOBAL.selectedbetIndex++;
		// The bet index wraps both ways, so raising past the last bet returns to the first.
		if(GLOBAL.selectedbetIndex >= GLOBAL.bets.Length){
			GLOBAL.selectedbetIndex = 0;
		}
		GLOBAL.selectedbet = GLOBAL.bets[GLOBAL.selectedbetIndex];
		DisplayBet();

	}

	public void  OnBetDecrease (){
		SoundManager.instance.PlayBetDownClickSound();
		GLOBAL.selectedbetIndex--;
		if(GLOBAL.selectedbetIndex < 0){
			GLOBAL.selectedbetIndex = GLOBAL.bets.Length - 1;
		}
		GLOBAL.selectedbet = GLOBAL.bets[GLOBAL.selectedbetIndex];
		DisplayBet();

	}
	void  DisplayBet ()
	{
		// Shows bet times lines with thousands separators, e.g. a bet of 200 on 9 lines shows
		// "1,800".
		bottomBetText.text = string.Format ("{0:#,0}",GLOBAL.selectedbet*GLOBAL.selectedLine);

	}
	public void  OnAutoSpin (){
		SoundManager.instance.PlayButtonClickSound();
		// Any value other than 1 counts as off, so a press then turns auto spin on.
		if( GLOBAL.autoSpin != 1){
			startAutoSpin();
		}else{
			stopAutoSpin();
		}
	}
	void startAutoSpin(){
		GLOBAL.autoSpin = 1;
		// Element 1 of the button list is the auto-spin button, and its pressed look stays on
		// while auto spin runs.
		mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(false);
		mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(true);
		Debug.Log("GLOBAL.machineSpinsStopped: " + GLOBAL.machineSpinsStopped+" GLOBAL.AllStopFlag: "+GLOBAL.AllStopFlag);
		// A spin starts at once only if the reels are idle.
		if(GLOBAL.machineSpinsStopped)
			SlotMachine1.instance.SpinSlotMachine();
	}
	void stopAutoSpin(){
		mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(true);
		mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(false);
		SlotMachine1.instance.StopSlotMachine();
	}

	int getMaxBetValue(){
		int currentMaxBetValue=GLOBAL.bets[GLOBAL.bets.Length-1];
		return currentMaxBetValue;
	}

	int getMinBetValue(){
		int currentMinBetValue=GLOBAL.bets[0];
		return currentMinBetValue;
	}
	public int getFirstIndex(){
		return 0;
	}

	/// <summary>
	/// Reapplies the current index after level-up so the shown bet matches GLOBAL.bets.
	/// </summary>
	public void setProperBetIndex(){
		GLOBAL.selectedbet = GLOBAL.bets[GLOBAL.selectedbetIndex];
		DisplayBet();
	}
}
