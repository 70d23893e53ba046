/*
 * Shows experience progress as the x scale of ProgressBg, from 0 to full at 1. The scale is saved
 * to PlayerPrefs on disable and restored in Start. IncreseProgress then rebuilds it from
 * GLOBAL.exp. CheckForFilledProgressBar reports a full bar. GetFilledProgressMoney runs the
 * level-up popup, and HideText closes it and credits GLOBAL.bonusCoins.
 */
using UnityEngine;
using System.Collections;

public class ProgressBar5 : MonoBehaviour
{
    public GameObject ProgressBg;

    public static ProgressBar5 instance;
    public GameObject progressAnimation;
    public GameObject ProgressText;
    public GameObject transperentBg;
    float progress;
    public int inc_lvl;
    public int curr_lvl;
    public float x;
    /// <summary>
    /// Keeps the last positive bonus amount, so the popup shows the previous value when bonusCoins
    /// is 0.
    /// </summary>
    int lvlupCoins;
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
        // Unity runs OnEnable before Start, so this coroutine starts before the saved scale is
        // restored. After its 0.3 s wait it overwrites that scale.
        StartCoroutine("IncreseProgress");
    }

    void OnDisable()
    {
        // Saves the bar width so the next Start can restore it.
        PlayerPrefs.SetFloat(CONSTANT.CURRENT_DIAMOND_SCALE_STRING, ProgressBg.transform.localScale.x);
    }



    /// <summary>
    /// The key is chosen per theme, and selectedTheme is 1-based. Theme 2 uses entry 1, for
    /// example. A missing key is stored as 1, so the result is 0.
    /// </summary>
    private int getCurrentDiamond()
    {
        if (!PlayerPrefs.HasKey(CONSTANT.CURRENT_DIAMOND_STRING[GLOBAL.selectedTheme - 1]))
        {
            PlayerPrefs.SetInt(CONSTANT.CURRENT_DIAMOND_STRING[GLOBAL.selectedTheme - 1], 1);
        }
        return PlayerPrefs.GetInt(CONSTANT.CURRENT_DIAMOND_STRING[GLOBAL.selectedTheme - 1]) - 1;
    }

    private void setDiamondsAndProgressBar()
    {
        ProgressBg.transform.localScale = new Vector3(PlayerPrefs.GetFloat(CONSTANT.CURRENT_DIAMOND_SCALE_STRING, 00.0f), 1.0f, 1.0f);
        x = PlayerPrefs.GetFloat(CONSTANT.CURRENT_DIAMOND_SCALE_STRING, 0f);
    }

    public void WinningProgress()
    {
        progressAnimation.SetActive(false);
        progressAnimation.SetActive(true);
        StartCoroutine("IncreseProgress");
    }


    /// <summary>
    /// Sets the bar from GLOBAL.exp, treating 100 as full. For example, exp 45 gives progress 0.45,
    /// and the bar is rebuilt from 0 in 0.01 steps. The loop has no yield, so the final width
    /// appears in a single frame. The z scale is also set to 0.
    /// </summary>
    IEnumerator IncreseProgress()
    {
        yield return new WaitForSeconds(0.3f);
        float finalBet = GLOBAL.bets[GLOBAL.bets.Length - 1];
        progress = GLOBAL.exp * 0.01f;
        ProgressBg.transform.localScale = new Vector3(0f, 1f, 0);
        float i = 0.0f;

        while (i < progress)
        {
            ProgressBg.transform.localScale += new Vector3(0.01f, 0f, 0);
            i = i + 0.01f;
        }

    }

    /// <summary>
    /// Closes the level-up popup and adds the bonus to the credit. coinsBefore keeps the old total
    /// for the credit display, and isLvlUp is cleared.
    /// </summary>
    public void HideText()
    {
        
        SoundManager.instance.StopPopupSound(1);
        transperentBg.SetActive(false);
        SlotMachine5.instance.bgBlack.SetActive(false);

        ProgressText.SetActive(false);
        GLOBAL.coinsBefore = GLOBAL.totalCredit;
        GLOBAL.totalCredit += GLOBAL.bonusCoins;
        GLOBAL.CurrentWin = GLOBAL.bonusCoins;

        SlotMachine5.instance.DisplayCreditLvlUp();
        GLOBAL.isLvlUp = false;

    }

    public bool CheckForFilledProgressBar()
    {
        // Full means an x scale of 1 or more, which IncreseProgress reaches at exp 100.
        if (ProgressBg.transform.localScale.x >= 1)
        {
            SlotMachine5.instance.displayLevelNumber();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts the delayed coin popup, plays its sound, prepares the share text, refreshes the bet
    /// display and stops the machine. The transparent background is turned on through Invoke rather
    /// than a direct call.
    /// </summary>
    public void GetFilledProgressMoney()
    {
        StartCoroutine(WaitLvlUpPopup());
        SoundManager.instance.PlayPopupSound(1);
        GLOBAL.stringToShare = "Now I am on level " + GLOBAL.getLevelNumber() + " in Lola-slots";
        
        MenuController5.Instance.setProperBetIndex();
        Invoke("setTransperentBgActive", 0f);
      
        Debug.Log("Its here");
        SlotMachine5.instance.StopSlotMachine();
    }

    /// <summary>
    /// While a big-win popup is running, this retries every 0.2 s by starting a fresh copy of
    /// itself. Otherwise it darkens the screen, waits 1 s and shows the coins, for example 12500 as
    /// "12,500".
    /// </summary>
    IEnumerator WaitLvlUpPopup()
    {
        if (!GLOBAL.isBigWinPopupRunning)
        {
            SlotMachine5.instance.bgBlack.SetActive(true);
            if (GLOBAL.bonusCoins > 0)
            {
                lvlupCoins = GLOBAL.bonusCoins;
            }
            yield return new WaitForSeconds(1.0f);
            ProgressText.GetComponent<TMPro.TextMeshPro>().text = "<size=2> </size>\n" + "" + string.Format("{0:#,0}", lvlupCoins); ;
            ProgressText.SetActive(true);
        }
        else {

            yield return new WaitForSeconds(0.2f);
            StartCoroutine(WaitLvlUpPopup());
           
        }
    }

    void setTransperentBgActive(){
        transperentBg.SetActive(true);
		
    }
}
