/*
 * Keeps the player's line count and bet in shared GLOBAL fields, shows them on three text meshes
 * and switches auto-spin on SlotMachine2. Each line or bet handler ends in DisplayBet, so the
 * texts follow every change made here. Start needs GLOBAL.selectedbetIndex to be a valid index
 * into GLOBAL.bets, and ProgressBar2 reaches this object through Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuController2 : MonoBehaviour
{
    public tk2dTextMesh lineText;
    public tk2dTextMesh betText;
    public tk2dTextMesh totalBetText;
    public List<GameObject> mainDoubleButtonsWithCollider;
    public GameObject StopBtn;

    /// <summary>
    /// Set in Awake, so Instance is null before any Awake has run and refers to the last one
    /// awakened.
    /// </summary>
    static MenuController2 insance;

    public static MenuController2 Instance
    {
        get
        {
            return insance;
        }
    }

    void Awake()
    {
        insance = this;
    }

    void Start()
    {
        GLOBAL.selectedbet = GLOBAL.bets[GLOBAL.selectedbetIndex];
        GLOBAL.selectedLine = 1;
        DisplayBet();
        SoundManager.instance.PlayGamePlaySound();
    }

    public void OnLineIncrease()
    {
        SoundManager.instance.PlayLineUpClickSound();
        // Lines run from 1 to 9; going up from 9 wraps to 1, going down stops at 1.
        if (GLOBAL.selectedLine < 9)
        {
            GLOBAL.selectedLine++;
        }
        else
        {
            GLOBAL.selectedLine = 1;
        }
        DisplayBet();
        // LineManager lights the first selectedLine sprites, so 3 lines shows the rows of
        // LinePattern entries 0 to 2.
        LineManager.instance.DisplayLines(GLOBAL.selectedLine);
    }

    public void OnLineDecrease()
    {
        SoundManager.instance.PlayLineDownClickSound();
        if (GLOBAL.selectedLine > 1)
        {
            GLOBAL.selectedLine--;
        }
        DisplayBet();
        LineManager.instance.DisplayLines(GLOBAL.selectedLine);
    }

    public void OnBetIncrease()
    {
        SoundManager.instance.PlayBetUpClickSound();
        // The bet index wraps at both ends: with five bets, going up from 4 gives 0 and going down
        // from 0 gives 4.
        GLOBAL.selectedbetIndex++;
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

    void DisplayBet()
    {
        lineText.text = "" + GLOBAL.selectedLine;
        betText.text = "" + GLOBAL.selectedbet;
        // The total is the bet per line times the line count, e.g. bet 50 on 3 lines shows "Total
        // BET:  150".
        totalBetText.text = "Total BET:  " + GLOBAL.selectedbet * GLOBAL.selectedLine;
    }

    public void OnAutoSpin()
    {
        SoundManager.instance.PlayButtonClickSound();
        // Only the value 1 counts as running, so any other value starts auto-spin.
        if (GLOBAL.autoSpin != 1)
        {
            startAutoSpin();
        }
        else
        {
            stopAutoSpin();
        }
    }

    void startAutoSpin()
    {
        GLOBAL.autoSpin = 1;
        // Element 1 of the list serves as the auto-spin button; showing its down state marks
        // auto-spin as on.
        mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(false);
        mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(true);
        // Spins at once only while the reels stand; otherwise auto-spin takes over after this spin.
        if (GLOBAL.machineSpinsStopped)
        {
            SlotMachine2.instance.SpinSlotMachine();
        }
    }

    void stopAutoSpin()
    {
        mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(true);
        mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(false);
        SlotMachine2.instance.StopSlotMachine();
    }

    public void setProperBetIndex()
    {
        // Re-reads the bet from the stored index; ProgressBar2 calls this on level-up, so an index
        // changed elsewhere reaches the display.
        GLOBAL.selectedbet = GLOBAL.bets[GLOBAL.selectedbetIndex];
        DisplayBet();
    }
}
