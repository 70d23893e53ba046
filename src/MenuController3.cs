/*
 * Handles line and bet selection plus the auto-spin toggle. It keeps GLOBAL.selectedLine,
 * GLOBAL.selectedbetIndex and GLOBAL.selectedbet in step and redraws the three labels through
 * DisplayBet after each change. Line changes also go to LineManager so the paylines shown match
 * the count. Instance is set in Awake, so other scripts may use it from their Start on.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuController3 : MonoBehaviour
{
	public tk2dTextMesh lineText;
	public tk2dTextMesh betText;
	public tk2dTextMesh totalBetText;
	
	static MenuController3 insance;
	
	public List<GameObject> mainDoubleButtonsWithCollider;
	
	void Awake() {
		insance = this;
		
		
	}
	public static MenuController3 Instance {
		get {
			return insance;
		}
	}
	// Use this for initialization
	void Start ()
	{
		// Keeps the remembered bet index but always opens with one line.
		GLOBAL.selectedbet=GLOBAL.bets[GLOBAL.selectedbetIndex];
		GLOBAL.selectedLine=1;
		DisplayBet();
		SoundManager.instance.PlayGamePlaySound();
	}	
	
	public void OnLineIncrease() {
		SoundManager.instance.PlayLineUpClickSound();
		// Cycles from 1 to 9; a press at 9 wraps back to 1.
		if (GLOBAL.selectedLine < 9)
		{
			GLOBAL.selectedLine++;
		}
		else
		{
			GLOBAL.selectedLine = 1;
		}
		DisplayBet();
		LineManager.instance.DisplayLines(GLOBAL.selectedLine);
	}
	
	public void OnLineDecrease() {
		SoundManager.instance.PlayLineDownClickSound();
		// Floors at 1 with no wrap, unlike the increase.
		if (GLOBAL.selectedLine > 1)
		{
			GLOBAL.selectedLine--;
		}
		else
		{
			GLOBAL.selectedLine = 1;
		}
		LineManager.instance.DisplayLines(GLOBAL.selectedLine);
		DisplayBet();
	}
	
	public void OnBetIncrease()
	{
		SoundManager.instance.PlayBetUpClickSound();
		GLOBAL.selectedbetIndex++;
		// Wraps from the last bet back to the first; OnBetDecrease wraps the other way, from index
		// 0 to the last.
		if (GLOBAL.selectedbetIndex >= GLOBAL.bets.Length)
        {
           	GLOBAL.selectedbetIndex = 0;
		}
		GLOBAL.selectedbet=GLOBAL.bets[GLOBAL.selectedbetIndex];
		DisplayBet();
		
	}
	
	public void OnBetDecrease()
	{
		SoundManager.instance.PlayBetDownClickSound();
		GLOBAL.selectedbetIndex--;
		
		if (GLOBAL.selectedbetIndex < 0)
		{
			GLOBAL.selectedbetIndex = GLOBAL.bets.Length - 1;
		}
		GLOBAL.selectedbet=GLOBAL.bets[GLOBAL.selectedbetIndex];
		DisplayBet();
	}
	
	private void DisplayBet()
	{
		lineText.text = "" + GLOBAL.selectedLine;
		betText.text =  "" + GLOBAL.selectedbet;
		// The total is bet times lines; for example, bet 10 on 5 lines shows 50.
		totalBetText.text ="Total BET:  " + GLOBAL.selectedbet * GLOBAL.selectedLine;
	}
	
	public GameObject StopBtn;
	
	public void OnAutoSpin()
	{
		SoundManager.instance.PlayButtonClickSound();
		
		
		// A GLOBAL.autoSpin value of 1 marks auto-spin as running, so any other value starts it.
		if (GLOBAL.autoSpin != 1)
		{
			startAutoSpin();
		}
		else
		{
			stopAutoSpin();
		}
	}
	
	private void startAutoSpin()
	{
		GLOBAL.autoSpin = 1;
		// Element 1 of mainDoubleButtonsWithCollider must be the auto-spin button; its up and down
		// visuals are swapped to show the toggled state.
		mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(false);
		mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(true);
		// Spins right away only if the reels are idle.
		if (GLOBAL.machineSpinsStopped)
		{
			SlotMachine3.instance.SpinSlotMachine();
		}
	}
	
	private void stopAutoSpin()
	{
		mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(true);
		mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(false);
		SlotMachine3.instance.StopSlotMachine();		
	}
	
	private int getMaxBetValue() {
		int maxBet= GLOBAL.bets[GLOBAL.bets.Length -1];
		return maxBet;
	}
	private int getMinBetValue() {
		int minBet= GLOBAL.bets[0];
		return minBet;
	}
	public int getFirstIndex() {
		return 0;
	}
	/// <summary>
	/// Reapplies the bet from the stored index and refreshes the labels; ProgressBar3 calls this on
	/// level-up.
	/// </summary>
	public void setProperBetIndex() {
		GLOBAL.selectedbet=GLOBAL.bets[GLOBAL.selectedbetIndex];
		DisplayBet();
	}
}
