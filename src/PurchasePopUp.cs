/*
 * Keeps a single popup that survives scene loads. Awake destroys any later duplicate GameObject,
 * keeps the first one and hides its panel. Callers reach it through Instance. DisplayPurchasePopUp
 * writes the message to the tk2dTextMesh on the panel's first child and then shows the panel.
 */
using UnityEngine;

public class PurchasePopUp : MonoBehaviour
{
    private static PurchasePopUp instance;
    public GameObject PurchasePopUpObject;
    public static PurchasePopUp Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance != null)
        {
            Destroy (gameObject);
        } else
        {
            instance = this;
            DontDestroyOnLoad (instance.gameObject);
            PurchasePopUpObject.SetActive(false);
        }
    }
	public void DislpayForTest(){
	// GLOBAL.CurrentWin is set by ChangeParam from the "coins" reply key.
	string DisplayMessage = string.Format("Purchase successful !\n\nThank you for your purchase, \n{0:#,0} coins \nwere added to your account. \nGood Luck !", GLOBAL.CurrentWin);
		DisplayPurchasePopUp(DisplayMessage);
	}

    public void DisplayPurchasePopUp(string Message)
    {
        PurchasePopUpObject.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = Message;
        PurchasePopUpObject.SetActive(true);
    }

    public void ClosePurchasePopUp()
    {
        PurchasePopUpObject.SetActive(false);
    }
    public void NoInternet()
    {
        string no_connection = "Server not\navailable";
        DisplayPurchasePopUp(no_connection);
    }
}
