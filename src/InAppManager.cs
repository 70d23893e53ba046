using UnityEngine;
using System.Collections;

/// <summary>
/// The shop panel, kept across scenes as PurchasePopUp is, so every machine can open it. It
/// starts hidden; opening it means activating its object.
/// </summary>
public class InAppManager : MonoBehaviour
{
    private static InAppManager instance;
    private POSTReqest req = new POSTReqest();

    public static InAppManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            gameObject.SetActive(false);
        }
    }

    // The coins offer is the shop's last item: ParseReq keeps it last, and CreateShops shows
    // only the five before it.
    public void PurchaseNewCoins()
    {
        string item = GLOBAL.shopItemsForPurchase[GLOBAL.shopItemsForPurchase.Length - 1];
        if (Billing.Store.Purchase(item))
        {
            // The shop may be hidden (the lobby's offer buys too), so the request runs on the
            // popup that shows its answer.
            PurchasePopUp.Instance.StartCoroutine(WaitForPurchase(req.SerGetReq(req.UserPurchase(item, 1))));
        }
        else
        {
            PurchasePopUp.Instance.DisplayPurchasePopUp("Purchase not completed !\n\nNo payment was made \nand no coins were added.");
        }
    }

    IEnumerator WaitForPurchase(string data)
    {
        WWW www = new WWW(GLOBAL.url_srv + data);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            req.ParseReq(www.text);
            PurchasePopUp.Instance.DislpayForTest();
        }
        else
        {
            PurchasePopUp.Instance.NoInternet();
            Debug.Log("WWW Error: " + www.error);
        }
    }
}
