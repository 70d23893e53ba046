/*
 * Runs a pick-a-card bonus round. OnEnable resets the totals, sends a start request through
 * POSTReqest helpers and turns every card face down. Each click on a face-down "Card" object takes
 * the number in the object's name, looks up that card's value in GLOBAL.win_cards, adds value ×
 * line × bet to the running bonus and flips the card with a two-stage scale coroutine. A card
 * worth 1 ends the round: a second request reports the total, and two seconds later a popup shows
 * it. The flags isSelected, nextCard and stopRotate stop Update from reading clicks while a flip
 * is running and after the round ends. HidePickTheCardPanel stops all coroutines, refreshes the
 * slot machine's credit text and disables this object.
 */
using UnityEngine;
using System;
using System.Collections;

public class CardTouchListener : MonoBehaviour
{
    public Sprite CardSprite;
    public Sprite[] allCards;
    public tk2dTextMesh bonusText;
    public GameObject[] Cards;
    bool isSelected = false;
    bool nextCard = false;
    int[] cards = new int[11] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
    int bonusMoney = 0;
    int winValue = 0;
    /// <summary>
    /// Set when a 1 is drawn, so no further click is read until OnEnable clears it.
    /// </summary>
    bool stopRotate = false;
    /// <summary>
    /// Used here only to build request strings and to parse replies into GLOBAL.
    /// </summary>
    POSTReqest req = new POSTReqest();
    GameObject selectedCard;
    int rndNo;

    public GameObject PopupCardGame;
    public tk2dTextMesh TextPopupCardGame;

    bool EndOfBonusGame = false;

    void OnEnable()
    {
        stopRotate = false;
        EndOfBonusGame = false;
        // Starts the round with start=0 and win_card=0. A "cards" entry in the reply replaces
        // GLOBAL.win_cards, which RandCard reads on every pick.
        StartCoroutine(WaitForGet(req.SerGetReq(req.ThirdBonus(GLOBAL.selectedbet, 0, 0))));
        isSelected = false;
        nextCard = false;
        bonusMoney = 0;
        winValue = 0;
        // "{0:#,0}" adds group separators, so 12345 shows as "12,345" in cultures that group with
        // commas.
        bonusText.text = string.Format("{0:#,0}", bonusMoney);
        selectedCard = null;
        NewCards();
        PopupCardGame.SetActive(false);
    }
    void Update()
    {
        if (!isSelected & !nextCard & !stopRotate)
        {
            detechTouch();
        }
        if (Input.GetKeyDown(KeyCode.Escape) && gameObject.activeSelf == true)
        {
            HidePickTheCardPanel();
        }
    }
    int RandCard(string name)
    {
        // Object names must be "back" followed by a number counted from 1. For "back3", the value
        // is GLOBAL.win_cards[2].
        int cardNumber = Convert.ToInt32(name.Replace("back", string.Empty));
        return GLOBAL.win_cards[cardNumber-1];
    }
    void detechTouch()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Ray myRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(myRay, out hit))
            {
                if (hit.collider.tag.Equals("Card"))
                {
                    SoundManager.instance.PlayFlipCardSound();
                    selectedCard = hit.collider.gameObject;
                    rndNo = RandCard(selectedCard.name);
                    
                    // Only face-down cards change the totals. Clicking a card that is already face
                    // up replays the flip but adds nothing.
                    if (selectedCard.GetComponent<SpriteRenderer>().sprite == CardSprite)
                    {
                        if (rndNo == 1)
                        {
                            stopRotate = true;
                            EndOfBonusGame = true;
                            if (bonusMoney == 0)
                            {
                                winValue = 2;
                                bonusMoney = GLOBAL.selectedLine * GLOBAL.selectedbet * 2;
                            }
                            StartCoroutine(WaitSeconds(2f));
                            nextCard = true;
                            StartCoroutine(PausePopup());
                        }
                        else
                        {
                            nextCard = false;
                            winValue += rndNo;
                            bonusMoney += (int)(CheckWin(rndNo) * GLOBAL.selectedLine * GLOBAL.selectedbet);
                            bonusText.text = string.Format("{0:#,0}", bonusMoney);
                        }
                    }
                    // A target x of 0 triggers the first half of the flip: FlipCard narrows the
                    // card to edge-on, swaps the sprite, then widens it again.
                    StartCoroutine(FlipCard(selectedCard.transform, new Vector3(0, 1, 1)));
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape) && gameObject.activeSelf == true)
        {
            HidePickTheCardPanel();
        }
    }
    IEnumerator WaitForGet(string data)
    { //Pobranie danych od serwera
        WWW www = new WWW(GLOBAL.url_srv + data);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            req.ParseReq(www.text);
            bonusText.text = string.Format("{0:#,0}", bonusMoney);
        }
        else
        {
            NoConnect.instance.Show("Server not \navailable");
            Debug.Log("WWW Error: " + www.error);
        }
    }
    IEnumerator WaitSeconds(float time)
    {
        yield return new WaitForSeconds(time);
        // Shows the sum of the card values times bet × line, which equals bonusMoney. With three
        // picks 3, 4 and 1: 7 × 50 = 350.
        TextPopupCardGame.text = string.Format(
                 "\n\n\nCONGRATULATIONS\n\nYou Won\n\n {0:#,0}  x  {1:#,0}  =  {2:#,0}\n\nchips on Bonus game!\n\n\n "
                 , winValue, GLOBAL.selectedbet * GLOBAL.selectedLine, bonusMoney);

        SoundManager.instance.PlayWheelOfFortuneWinSound();
        PopupCardGame.SetActive(true);
    }
    IEnumerator PausePopup()
    {
        nextCard = true;
        // Reports the end of the round with start=1 and the final bonusMoney.
        StartCoroutine(WaitForGet(req.SerGetReq(req.ThirdBonus(GLOBAL.selectedbet, bonusMoney, 1))));
        yield return null;
    }
    IEnumerator FlipCard(Transform targetTransform, Vector3 toScale)
    {
        nextCard = true;
        float myTime = 0.3f;
        float i = 0f;
        // A rate of about 3.33 per second completes each half in 0.3 s, roughly 18 frames at 60
        // fps.
        float rate = 1f / myTime;
        Vector3 fromScale = targetTransform.localScale;
        while (i < 1)
        {
            isSelected = true;
            i += rate * Time.deltaTime;
            // Vector3.Lerp clamps t to 1, so the last step lands exactly on toScale even when i
            // passes 1.
            targetTransform.localScale = Vector3.Lerp(fromScale, toScale, i);
            yield return 0;
        }
        isSelected = false;

        if (toScale.x == 0)
        {
            // The sprite changes while the card is edge-on, then a nested FlipCard restores the
            // scale to 1. That nested call sets isSelected again before this one clears nextCard,
            // so clicks stay blocked for both halves.
            targetTransform.GetComponent<SpriteRenderer>().sprite = allCards[rndNo - 1];
            StartCoroutine(FlipCard(targetTransform, new Vector3(1, 1, 1)));
        }
        nextCard = false;
        if (rndNo == 1)
        {
            yield return new WaitForSeconds(2);
        }
    }

    public void CloseCardPopup()
    {
        SoundManager.instance.PlayButtonClickSound();
        // While the round is still going, only the popup closes. Once it has ended, the whole
        // panel closes.
        if (EndOfBonusGame == false)
        {
            PopupCardGame.SetActive(false);
        }
        else
        {
            HidePickTheCardPanel();
        }
    }

    public void HidePickTheCardPanel()
    {
        // Stopping the coroutines cancels any pending popup, flip or server reply for this panel.
        StopAllCoroutines();
        EndOfBonusGame=true;
        PopupCardGame.SetActive(false);
        SlotMachine3.instance.txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
        SlotMachine3.instance.IsGameSceneactive = true;
        GuiManager3.instance.StoreGameMoney();
        if (selectedCard != null)
        {
            // Only the last picked card is turned back here; NewCards resets all the others on the
            // next enable.
            selectedCard.GetComponent<SpriteRenderer>().sprite = CardSprite;
        }
        gameObject.SetActive(false);
    }
    float CheckWin(int card)
    {
        return card;
    }

    public void NewCards()
    {
        foreach (var item in Cards)
        {
            item.GetComponent<SpriteRenderer>().sprite = CardSprite;
        }
    }

    public void ClosePopup()
    {
        PopupCardGame.SetActive(false);
    }
}
