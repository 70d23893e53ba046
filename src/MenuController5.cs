/*
 * Handles the line and bet controls and the auto-spin toggle. Lines move between 1 and 9, and the
 * bet index cycles through GLOBAL.bets. After each change the shown total is the bet times the
 * line count. The choices live in GLOBAL, so they persist wherever else GLOBAL is read. Auto-spin
 * sets GLOBAL.autoSpin, swaps the button visuals and calls SlotMachine5 to spin or stop.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuController5 : MonoBehaviour
{
    public tk2dTextMesh lineText;
    public tk2dTextMesh betText;
    public tk2dTextMesh totalBetText;
    public TMPro.TextMeshPro bottomBetText;
    public List<GameObject> mainDoubleButtonsWithCollider;
    public GameObject StopBtn;

    static MenuController5 insance;

    public static MenuController5 Instance {
        get {
            return insance;
        }
    }

    void Awake()
    {
        // Set in Awake, so other scripts can use Instance from their Start.
        insance = this;
    }
    // Use this for initialization
    void Start()
    {
        // Expects selectedbetIndex to already be a valid index into GLOBAL.bets.
        GLOBAL.selectedbet = GLOBAL.bets[GLOBAL.selectedbetIndex];
        GLOBAL.selectedLine = 1;
        DisplayBet();
        SoundManager.instance.PlayGamePlaySound();
    }

    public void OnLineIncrease()
    {
        SoundManager.instance.PlayLineUpClickSound();
        // Increasing wraps from 9 back to 1.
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
        DisplayBet();
    }

    public void OnBetIncrease()
    {
        SoundManager.instance.PlayBetUpClickSound();
        GLOBAL.selectedbetIndex++;
        // Wraps around, for example with 5 bets, index 4 goes to 5 and then back to 0.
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
        // Wraps the other way, so index 0 becomes the last bet.
        if (GLOBAL.selectedbetIndex < 0)
        {
            GLOBAL.selectedbetIndex = GLOBAL.bets.Length - 1;
        }
        GLOBAL.selectedbet = GLOBAL.bets[GLOBAL.selectedbetIndex];
        DisplayBet();
    }
    void DisplayBet()
    {
        // Shows bet × lines with group separators, for example 250 × 9 = 2250 shows as "2,250"
        // under a comma-grouping culture.
        bottomBetText.text = "" + string.Format("{0:#,0}", (GLOBAL.selectedbet * GLOBAL.selectedLine));
    }

    public void OnAutoSpin()
    {
        SoundManager.instance.PlayButtonClickSound();
        // Only the value 1 counts as auto-spin on, so any other value starts it.
        if (GLOBAL.autoSpin != 1)
            startAutoSpin();
        else
            stopAutoSpin();
    }

    private void startAutoSpin()
    {
        GLOBAL.autoSpin = 1;
        // Entry 1 of mainDoubleButtonsWithCollider is the auto-spin button, and its up and down
        // visuals are swapped by hand.
        mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(false);
        mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(true);
        // A spin starts at once only when all reels are stopped.
        if (GLOBAL.machineSpinsStopped)
            SlotMachine5.instance.SpinSlotMachine();

    }

    private void stopAutoSpin()
    {
        mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(true);
        mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(false);
        SlotMachine5.instance.StopSlotMachine();
    }

    int getMaxBetValue()
    {
        // Returns the last entry of GLOBAL.bets. getMinBetValue returns the first.
        int maxValue = GLOBAL.bets[GLOBAL.bets.Length - 1];
        return maxValue;
    }

    int getMinBetValue()
    {
        int minValue = GLOBAL.bets[0];
        return minValue;
    }

    public int getFirstIndex()
    {
        return 0;
    }

    /// <summary>
    /// Re-reads selectedbet after selectedbetIndex has been changed from outside, such as during
    /// ProgressBar5's level-up flow, and refreshes the total.
    /// </summary>
    public void setProperBetIndex()
    {
        GLOBAL.selectedbet = GLOBAL.bets[GLOBAL.selectedbetIndex];
        DisplayBet();
    }
}
