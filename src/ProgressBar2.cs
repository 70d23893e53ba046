/*
 * Drives machine 2's level bar: its x scale is GLOBAL.exp as a fraction, saved to PlayerPrefs on
 * disable and restored in Start. When the bar is full, GetFilledProgressMoney stops the machine
 * and shows the level-up amount, after any big-win popup; HideText, on dismissal, credits the
 * bonus.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class ProgressBar2 : MonoBehaviour
{
    public static ProgressBar2 instance;
    public GameObject ProgressBg;
    public GameObject progressAnimation;
    public GameObject ProgressText;
    public GameObject transperentBg;
    /// <summary>
    /// Keeps the last positive bonus, so a zero bonus shows the previous level-up amount.
    /// </summary>
    int lvlupCoins = 0;

    void Start()
    {
        // Set in Start rather than Awake, so ProgressBar2.instance is unset until this object's
        // first frame.
        instance = this;
        progressAnimation.SetActive(false);
        // Restores the saved fill, defaulting to 0 (empty) when nothing is saved yet.
        ProgressBg.transform.localScale = new Vector3(PlayerPrefs.GetFloat(CONSTANT.CURRENT_DIAMOND_SCALE_STRING, 0), 1, 1);
    }

    void OnEnable()
    {
        ProgressText.SetActive(false);
        // Each enable reapplies GLOBAL.exp after the delay, so the bar catches up with experience
        // gained while it was disabled.
        StartCoroutine("IncreseProgress");
    }

    void OnDisable()
    {
        PlayerPrefs.SetFloat(CONSTANT.CURRENT_DIAMOND_SCALE_STRING, ProgressBg.transform.localScale.x);
    }

    public void WinningProgress()
    {
        // Switching it off and on restarts its animation.
        progressAnimation.SetActive(false);
        progressAnimation.SetActive(true);
        StartCoroutine("IncreseProgress");
    }

    IEnumerator IncreseProgress()
    {
        yield return new WaitForSeconds(0.3f);
        // exp is a percentage of the level: exp 45 fills the bar to 0.45.
        ProgressBg.transform.localScale = new Vector3(GLOBAL.exp * 0.01f, 1, 1);
    }

    public void HideText()
    {
        transperentBg.SetActive(false);
        SlotMachine2.instance.bgBlack.SetActive(false);
        ProgressText.SetActive(false);
        // The level-up bonus is added when the popup is dismissed, counted up from the old total.
        GLOBAL.coinsBefore = GLOBAL.totalCredit;
        GLOBAL.totalCredit += GLOBAL.bonusCoins;
        GLOBAL.CurrentWin = GLOBAL.bonusCoins;
        SlotMachine2.instance.DisplayCreditLvlUp();
        GLOBAL.isLvlUp = false;
    }

    public bool CheckForFilledProgressBar()
    {
        // The bar counts as full at exp 100 or more, since the scale is exp times 0.01.
        if (ProgressBg.transform.localScale.x >= 1.0f)
        {
            SlotMachine2.instance.displayLevelNumber();
            return true;
        }
        return false;
    }

    public void GetFilledProgressMoney()
    {
        StartCoroutine(WaitLvlUpPopup());
        SoundManager.instance.PlayPopupSound(1);
        MenuController2.Instance.setProperBetIndex();
        transperentBg.SetActive(true);
        SlotMachine2.instance.StopSlotMachine();
    }

    IEnumerator WaitLvlUpPopup()
    {
        // While the big win popup shows, this tries again every 0.2 s so the two never overlap.
        if (!GLOBAL.isBigWinPopupRunning)
        {
            SlotMachine2.instance.bgBlack.SetActive(true);
            if (GLOBAL.bonusCoins > 0)
            {
                lvlupCoins = GLOBAL.bonusCoins;
            }
            yield return new WaitForSeconds(1f);
            // A small blank first line sits above the amount, e.g. 25000 shows as 25,000.
            ProgressText.GetComponent<TextMeshPro>().text = "<size=2> </size>\n" + string.Format("{0:#,0}", lvlupCoins);
            ProgressText.SetActive(true);
        }
        else
        {
            yield return new WaitForSeconds(0.2f);
            // Each retry starts a fresh coroutine; they stop once WinAnimation clears
            // isBigWinPopupRunning after its 3 s timer.
            StartCoroutine(WaitLvlUpPopup());
        }
    }
}
