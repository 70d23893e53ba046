/*
 * Records the first run time in PlayerPrefs and, on that run only, resets IsBonusGiven and raises
 * showLable. The object persists across scene loads and sets itself as the static instance in
 * Start. It also works out a level-scaled chip bonus and hides the bonus popup on request.
 */
using System;
using UnityEngine;

public class BonusManager : MonoBehaviour
{

    private DateTime currentDate;
    private DateTime oldDate;
    public GameObject popupObject;
    public bool showLable = false;
    public static BonusManager instance;

    public tk2dTextMesh bonusText;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        currentDate = System.DateTime.Now;
        if (PlayerPrefs.GetString("sysString").Length > 0)
        {
            DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("sysString")));
            TimeSpan difference = currentDate.Subtract(oldDate);
        }
        else
        {
            PlayerPrefs.SetInt("IsBonusGiven", 0);
            // Stored as DateTime.ToBinary text so later runs can rebuild the time with
            // Convert.ToInt64 and DateTime.FromBinary.
            PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
            showLable = true;
        }
    }

    public void GetBonusButton()
    {
        if (PlayerPrefs.GetInt("RemoveAds") != 1 && Application.internetReachability != NetworkReachability.NotReachable)
        {
        }
    }

    private int getBonusChipsAccordingToLevel()
    {
        int levelNum = GLOBAL.getLevelNumber();
        int bonusAmount = 0;
        if (levelNum >= 0 && levelNum < 5)
        {
            // Each branch applies 500 per five-level step using integer division, so level 7 gives
            // 7/5 = 1, and 500 × 2 = 1000; level 12 gives 1500.
            bonusAmount = 500 * ((levelNum / 5) + 1);
        }
        else if (levelNum >= 5 && levelNum < 10)
        {
            bonusAmount = 500 * ((levelNum / 5) + 1);
        }
        else
        {
            bonusAmount = 500 * ((levelNum / 5) + 1);
        }
        return bonusAmount;
    }

    public void hidePopup()
    {
        popupObject.SetActive(false);
    }
}
