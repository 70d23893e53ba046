using UnityEngine;

public class GuiManager7 : MonoBehaviour
{
    public static GuiManager7 instance;

    void Start()
    {
        instance = this;
    }

    /// <summary>
    /// Ends auto and free spins before going back to the lobby, so they do not go on when a
    /// machine is opened again.
    /// </summary>
    public void OnBack()
    {
        SoundManager.instance.PlayButtonClickSound();
        GLOBAL.autoSpin = 0;
        GLOBAL.freeSpin = 0;
        PlayerPrefs.SetInt("CurrentPanel", 1);
        GLOBAL.isTournamentTimerConting = false;
        Application.LoadLevel("MainMenu");
    }

    public void StoreGameMoney()
    {
        PlayerPrefs.SetInt("GameMoneyForSlot", (int)GLOBAL.totalCredit);
    }
}
