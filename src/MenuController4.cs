/*
 * Holds the line and bet selection for the slot scene in GLOBAL fields and mirrors them onto three
 * text meshes. It also toggles autospin, swapping a button's pressed image and starting or
 * stopping SlotMachine4. Other scripts reach it through Instance, set in Awake, and call
 * setProperBetIndex after changing GLOBAL.selectedbetIndex themselves.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuController4 : MonoBehaviour
{
	public tk2dTextMesh lineText;

	public tk2dTextMesh betText;

	public tk2dTextMesh totalBetText;

	private static MenuController4 insance = null;

	/// <summary>
	/// Element 1 must be the autospin button and must carry a tk2dUIUpDownButton.
	/// </summary>
	public List<GameObject> mainDoubleButtonsWithCollider;

	public GameObject StopBtn;

	public static MenuController4 Instance
	{
		get
		{
			return MenuController4.insance;
		}
	}

	private void Awake()
	{
		MenuController4.insance = this;
	}

	private void Start()
	{
		GLOBAL.selectedbet = GLOBAL.bets[GLOBAL.selectedbetIndex];
		GLOBAL.selectedLine = 1;
		this.DisplayBet();
		SoundManager.instance.PlayGamePlaySound();
	}

	public void OnLineIncrease()
	{
		SoundManager.instance.PlayLineUpClickSound();
		// Lines run from 1 to 9 and wrap, so 9 steps back to 1.
		if (GLOBAL.selectedLine < 9)
		{
			GLOBAL.selectedLine++;
		}
		else
		{
			GLOBAL.selectedLine = 1;
		}
		this.DisplayBet();
		LineManager.instance.DisplayLines(GLOBAL.selectedLine);
	}

	public void OnLineDecrease()
	{
		SoundManager.instance.PlayLineDownClickSound();
		// Decreasing stops at 1 instead of wrapping.
		if (GLOBAL.selectedLine > 1)
		{
			GLOBAL.selectedLine--;
		}
		else
		{
			GLOBAL.selectedLine = 1;
		}
		LineManager.instance.DisplayLines(GLOBAL.selectedLine);
		this.DisplayBet();
	}

	public void OnBetIncrease()
	{
		SoundManager.instance.PlayBetUpClickSound();
		GLOBAL.selectedbetIndex++;
		// The bet index wraps both ways: with five bets, index 4 steps up to 0 and index 0 steps
		// down to 4.
		if (GLOBAL.selectedbetIndex >= GLOBAL.bets.Length)
		{
			GLOBAL.selectedbetIndex = 0;
		}
		GLOBAL.selectedbet = GLOBAL.bets[GLOBAL.selectedbetIndex];
		this.DisplayBet();
	}

	public void OnBetDecrease()
	{
		SoundManager.instance.PlayBetDownClickSound();
		GLOBAL.selectedbetIndex--;
		if (GLOBAL.selectedbetIndex < 0)
		{
			GLOBAL.selectedbetIndex = GLOBAL.bets.Length - 1;
		}
		GLOBAL.selectedbet = GLOBAL.bets[GLOBAL.selectedbetIndex];
		this.DisplayBet();
	}

	private void DisplayBet()
	{
		this.lineText.text = string.Empty + GLOBAL.selectedLine;
		this.betText.text = string.Empty + GLOBAL.selectedbet;
		// Total bet is the bet times the lines, e.g. a bet of 10 on 9 lines shows "Total BET:
		// 90".
		this.totalBetText.text = "Total BET:  " + GLOBAL.selectedbet * GLOBAL.selectedLine;
	}

	public void OnAutoSpin()
	{
		SoundManager.instance.PlayButtonClickSound();
		// A GLOBAL.autoSpin value of 1 means autospin is on; any other value starts it.
		if (GLOBAL.autoSpin != 1)
		{
			this.startAutoSpin();
		}
		else
		{
			this.stopAutoSpin();
		}
	}

	private void startAutoSpin()
	{
		GLOBAL.autoSpin = 1;
		this.mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(false);
		this.mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(true);
		// If the reels are still turning, no new spin is started here.
		if (GLOBAL.machineSpinsStopped)
		{
			SlotMachine4.instance.SpinSlotMachine();
		}
	}

	private void stopAutoSpin()
	{
		this.mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(true);
		this.mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(false);
		SlotMachine4.instance.StopSlotMachine();
	}

	private int getMaxBetValue()
	{
		int maxBet = GLOBAL.bets[GLOBAL.bets.Length - 1];
		return maxBet;
	}

	private int getMinBetValue()
	{
		int minBet = GLOBAL.bets[0];
		return minBet;
	}

	public int getFirstIndex()
	{
		return 0;
	}

	public void setProperBetIndex()
	{
		GLOBAL.selectedbet = GLOBAL.bets[GLOBAL.selectedbetIndex];
		this.DisplayBet();
	}
}
