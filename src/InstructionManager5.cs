/*
 * Pages through the instScreens array of instruction screens. OnEnable resets to the first screen.
 * OnNext and OnPrevoius move the index, and DisplayScreens swaps the visible screen and shows or
 * hides the arrows. On the first screen Escape closes the panel, and on any other screen it steps
 * back one. Closing hides the current screen and returns control to SlotMachine5.
 */
using UnityEngine;

public class InstructionManager5 : MonoBehaviour
{
    public static InstructionManager5 instance;
    public GameObject[] instScreens;
    public GameObject nxtButton;
    public GameObject prevButton;
    /// <summary>
    /// oldScreenNo keeps the previous index so that DisplayScreens knows which screen to hide.
    /// </summary>
    int currentScreenNo;
    int oldScreenNo;
    string imgPath;

    void OnEnable()
    {
        currentScreenNo = 0;
        oldScreenNo = 0;
        // Only screen 0 is turned on here. OnClose switches off the current screen, which keeps
        // the others inactive on the next opening.
        instScreens[0].SetActive(true);
        nxtButton.SetActive(true);
        prevButton.SetActive(false);
    }

    void Start()
    {
        instance = this;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && gameObject.activeSelf)
        {
            if (currentScreenNo <= 0)
            {
                OnClose();
            }
            else
            {
                OnPrevoius();
            }
        }
    }

    public void ChangeInstructionAccordingToTheme()
    {
    }

    public void OnClose()
    {
        SoundManager.instance.PlayButtonClickSound();
        instScreens[currentScreenNo].SetActive(false);
        gameObject.SetActive(false);
        SlotMachine5.instance.IsGameSceneactive = true;
        SoundManager.instance.PlayGamePlaySound();
    }

    public void OnNext()
    {
        oldScreenNo = currentScreenNo;
        currentScreenNo++;
        DisplayScreens();
    }

    public void OnPrevoius()
    {
        oldScreenNo = currentScreenNo;
        currentScreenNo--;
        DisplayScreens();
    }

    /// <summary>
    /// No bounds check is done here. The index stays in range because prev is hidden at 0 and next
    /// is hidden on the last screen.
    /// </summary>
    public void DisplayScreens()
    {
        SoundManager.instance.PlayButtonClickSound();
        if (currentScreenNo == 0)
        {
            prevButton.SetActive(false);
        }
        else
        {
            prevButton.SetActive(true);
        }
        if (currentScreenNo == instScreens.Length - 1)
        {
            nxtButton.SetActive(false);
        }
        else
        {
            nxtButton.SetActive(true);
        }
        // Hiding comes before showing. When oldScreenNo equals currentScreenNo, the screen
        // therefore ends up active rather than hidden.
        instScreens[oldScreenNo].SetActive(false);
        instScreens[currentScreenNo].SetActive(true);
    }
}
