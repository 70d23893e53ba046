/*
 * Counts GLOBAL.firstLoginDailyBonusPurchaseTimer down once per second on this label and closes
 * the purchase offer through ThemeManager after zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class DailyBonusTimer : MonoBehaviour
{
    void onEnable()
	{

       
    }

    void Start()
    {
        if (GLOBAL.firstLoginDailyBonusPurchaseTimer > 0)
            StartCoroutine(PurchaseTimer());
    }


    // Update is called once per frame
    void Update ()
	{

    }

    IEnumerator PurchaseTimer()
    {
        // Shows minutes and seconds, so 125 gives "02 : 05"; after 0 is shown, the value drops to
        // -1 and the offer closes.
        gameObject.GetComponent<TextMeshPro>().text = string.Format("{0:00} : {1:00}", GLOBAL.firstLoginDailyBonusPurchaseTimer/60, GLOBAL.firstLoginDailyBonusPurchaseTimer % 60);
        Debug.Log(GLOBAL.firstLoginDailyBonusPurchaseTimer);
        GLOBAL.firstLoginDailyBonusPurchaseTimer--;
        if (GLOBAL.firstLoginDailyBonusPurchaseTimer < 0)
        {
            ThemeManager.instance.CloseBuy();
            yield break;
        }

        yield return new WaitForSeconds(1);
        StartCoroutine(PurchaseTimer());
    }
}
