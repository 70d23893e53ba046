/*
 * Handles the bet and line buttons and the auto-spin toggle. All selections live in GLOBAL: the
 * bet comes from GLOBAL.bets at selectedbetIndex, the line count runs from 1 to 9, and each change
 * redraws the total stake as bet times lines. Line changes also pass the new count to LineManager.
 * Auto spin flips GLOBAL.autoSpin and swaps the up and down visuals of the second entry in
 * mainDoubleButtonsWithCollider; it either starts a spin, only when the reels have stopped, or
 * asks the slot machine to stop.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuControllerFruit : MonoBehaviour
{
    public tk2dTextMesh lineText;
    public tk2dTextMesh betText;
    public tk2dTextMesh totalBetText;
    public TMPro.TextMeshPro bottomBetText;
    /// <summary>
    /// Set in Awake, so the Instance property is ready before any Start runs.
    /// </summary>
    static MenuControllerFruit insance;
    public List<GameObject> mainDoubleButtonsWithCollider;
    public GameObject StopBtn;

    void Awake()
    {
        insance = this;
    }

    public static MenuControllerFruit Instance
    {
        get { return insance; }
    }
    // Use this for initialization
    void Start()
    {

        // Rebuilds the bet from the stored index but always restarts at one line.
        GLOBAL.selectedbet = GLOBAL.bets[GLOBAL.selectedbetIndex];
        GLOBAL.selectedLine = 1;
        DisplayBet();
        SoundManager.instance.PlayGamePlaySound();
    }

    #region UI Button Event

    public void OnLineIncrease()
    {
        SoundManager.instance.PlayLineUpClickSound();
        // Past 9 the count wraps to 1, so pressing on 9 lines gives 1.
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

    public void OnLineDecrease()
    {
        SoundManager.instance.PlayLineDownClickSound();
        if (GLOBAL.selectedLine > 1)
        {
            GLOBAL.selectedLine--;
        }
        else
        {
            // At 1 the count stays at 1 rather than wrapping to 9.
            GLOBAL.selectedLine = 1;
        }
        LineManager.instance.DisplayLines(GLOBAL.selectedLine);
        DisplayBet();
    }

    public void OnBetIncrease()
    {
        SoundManager.instance.PlayBetUpClickSound();
        GLOBAL.selectedbetIndex++;
        // The bet index wraps both ways: past the last entry it returns to 0, and in OnBetDecrease
        // below 0 it goes to the last entry.
        if (GLOBAL.selectedbetIndex >= GLOBAL.bets.Length)
        {
            GLOBAL.selectedbetIndex = 0;
        }
        GLOBAL.selectedbet = GLOBAL.bets[GLOBAL.selectedbetIndex];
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
        GLOBAL.selectedbet = GLOBAL.bets[GLOBAL.selectedbetIndex];
        DisplayBet();
    }

    private void DisplayBet()
    {
        // Shows bet times lines with group separators from the current culture; for example, bet
        // 500 on 9 lines shows 4,500.
        bottomBetText.text = string.Format("{0:#,0}", (GLOBAL.selectedbet * GLOBAL.selectedLine));
    }

    /// <summary>
    /// This will start Auto Moving of Slot reels
    /// </summary>
    public void OnAutoSpin()
    {
        SoundManager.instance.PlayButtonClickSound();
        // Any autoSpin value other than 1 counts as off, so a press then turns auto spin on.
        if (GLOBAL.autoSpin != 1)
            startAutoSpin();
        else
            stopAutoSpin();
    }
    #endregion

    private void startAutoSpin()
    {
        GLOBAL.autoSpin = 1;
        // Entry 1 of mainDoubleButtonsWithCollider has to be the auto-spin button; its down state
        // marks auto spin as running.
        mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(false);
        mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(true);
        Debug.Log("GLOBAL.machineSpinsStopped: " + GLOBAL.machineSpinsStopped + " GLOBAL.AllStopFlag: " + GLOBAL.AllStopFlag);
        // While the reels are still moving, only the flag is set and no spin starts here.
        if (GLOBAL.machineSpinsStopped)
            SlotMachineFruit.instance.SpinSlotMachine();
    }

    private void stopAutoSpin()
    {
        mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(true);
        mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(false);
        SlotMachineFruit.instance.StopSlotMachine();
    }

    private int getMaxBetValue()
    {
        int maxBet = GLOBAL.bets[GLOBAL.bets.Length - 1];
        return maxBet ;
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
        // Reapplies the stored index without a range check, so selectedbetIndex must already lie
        // within GLOBAL.bets.
        GLOBAL.selectedbet = GLOBAL.bets[GLOBAL.selectedbetIndex];
        DisplayBet();
    
    }
}
