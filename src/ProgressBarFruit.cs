/*
 * Shows the experience bar and the level-up reward popup. The bar is ProgressBg's X scale; it is
 * restored from PlayerPrefs at Start and saved when the object is disabled. IncreseProgress
 * rebuilds the bar from GLOBAL.exp whenever the object is enabled or a win is counted. When the
 * scale reaches 1, CheckForFilledProgressBar refreshes the level display. GetFilledProgressMoney
 * then dims the screen, shows the reward after a second and stops the machine, and HideText closes
 * the popup and adds GLOBAL.bonusCoins to the credit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProgressBarFruit : MonoBehaviour
{
    public GameObject ProgressBg;
    public static ProgressBarFruit instance;
    public GameObject progressAnimation;
    public GameObject ProgressText;
    public GameObject transperentBg;
    float progress;
    public int inc_lvl;
    public int curr_lvl;
    public float x;
    int lvlupCoins;

    // Use this for initialization
    void Start()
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
        // Saving the width here lets setDiamondsAndProgressBar restore the same bar width the next
        // time Start runs.
        PlayerPrefs.SetFloat(CONSTANT.CURRENT_DIAMOND_SCALE_STRING, ProgressBg.transform.localScale.x);
    }

    /// <summary>
    /// it will return  current diamonds . than ectract 1  on getCurrentDiamond to startfrom 0 for getting right index
    /// </summary>
    /// <returns></returns>
    private int getCurrentDiamond()
    {
        // The key array is indexed by theme, so selectedTheme counts from 1 and theme 1 uses entry
        // 0.
        if (!PlayerPrefs.HasKey(CONSTANT.CURRENT_DIAMOND_STRING[GLOBAL.selectedTheme - 1]))
        {
            PlayerPrefs.SetInt(CONSTANT.CURRENT_DIAMOND_STRING[GLOBAL.selectedTheme - 1], 1);
        }
        // The stored value counts from 1; the first call seeds 1 and returns 0.
        return PlayerPrefs.GetInt(CONSTANT.CURRENT_DIAMOND_STRING[GLOBAL.selectedTheme - 1]) - 1;
    }

    private void setDiamondsAndProgressBar()
    {
        ProgressBg.transform.localScale = new Vector3(PlayerPrefs.GetFloat(CONSTANT.CURRENT_DIAMOND_SCALE_STRING, 0.0f), 1, 1);
        x = PlayerPrefs.GetFloat(CONSTANT.CURRENT_DIAMOND_SCALE_STRING, 0);
    }

    public void WinningProgress()
    {
        progressAnimation.SetActive(false);
        // Turning the object off first makes SetActive(true) fire its OnEnable again, even if it
        // was already active.
        progressAnimation.SetActive(true);
        StartCoroutine("IncreseProgress");
    }

    IEnumerator IncreseProgress()
    {
        yield return new WaitForSeconds(0.3f);
        float finalBet = GLOBAL.bets[GLOBAL.bets.Length - 1];
        // exp is read as a percentage: an exp of 40 gives a progress of 0.4.
        progress = GLOBAL.exp * .01f;
        ProgressBg.transform.localScale = new Vector3(0.0f, 1, 0);
        float i = 0.0f;
        // Adds 0.01 per pass until progress is reached, so 0.4 takes about 40 steps and
        // floating-point error can add one more. There is no yield in the loop, so the bar reaches
        // its final width within one frame.
        while (i < progress)
        {
            ProgressBg.transform.localScale += new Vector3(0.01f, 0, 0);
            i += 0.01f;
        }
    }

    public void HideText()
    {
        transperentBg.SetActive(false);
        SlotMachineFruit.instance.bgBlack.SetActive(false);
        ProgressText.SetActive(false);
        Debug.Log("Total coins = " + GLOBAL.totalCredit);
        // Keeps the credit from before the bonus in coinsBefore, then adds the bonus and records
        // it as the current win before the credit display refreshes.
        GLOBAL.coinsBefore = GLOBAL.totalCredit;
        GLOBAL.totalCredit += GLOBAL.bonusCoins;
        GLOBAL.CurrentWin = GLOBAL.bonusCoins;
        SlotMachineFruit.instance.DisplayCreditLvlUp();
        GLOBAL.isLvlUp = false;
    }

    public bool CheckForFilledProgressBar()
    {
        // The bar counts as full at a scale of 1 or more, and the check also refreshes the level
        // label.
        if (ProgressBg.transform.localScale.x >= 1.0f)
        {
            SlotMachineFruit.instance.displayLevelNumber();
            return true;
        }
        else
            return false;
    }

    public void GetFilledProgressMoney()
    {
        StartCoroutine(WaitLvlUpPopup());
        SoundManager.instance.PlayPopupSound(1);
        GLOBAL.stringToShare = "Now I am on level " + GLOBAL.getLevelNumber() + " in Lola-slots";
        MenuControllerFruit.Instance.setProperBetIndex();
        // Invoke with a zero delay runs setTransperentBgActive after this call returns, not inside
        // it.
        Invoke("setTransperentBgActive", 0);
        Debug.Log("Its here");
        SlotMachineFruit.instance.StopSlotMachine();
    }

    IEnumerator WaitLvlUpPopup()
    {
        SlotMachineFruit.instance.bgBlack.SetActive(true);

        // When bonusCoins is 0 or less, lvlupCoins keeps its earlier amount and that amount is
        // shown.
        if (GLOBAL.bonusCoins > 0)
            lvlupCoins = GLOBAL.bonusCoins;
        yield return new WaitForSeconds(1.0f);
        // The size-tagged line sits above the amount, which gets group separators; for example,
        // 2500 shows as 2,500.
        ProgressText.GetComponent<TMPro.TextMeshPro>().text = "<size=2> </size>\n" + string.Format("{0:#,0}", lvlupCoins);
        if(GLOBAL.isBigWinPopupRunning)
        {
            WinAnimation.instance.HideBigWinPopup();
        }
        ProgressText.SetActive(true);
    }

    void setTransperentBgActive()
    {
        transperentBg.SetActive(true);
    }
}
