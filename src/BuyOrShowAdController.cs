/*
 * Every frame, shows the ad video button instead of the buy button while GLOBAL.first_login is 0
 * and GLOBAL.adCounter is positive.
 */
using TMPro;
using UnityEngine;

public class BuyOrShowAdController : MonoBehaviour
{
    public GameObject BuyBtn;
    public GameObject AdVideoBtn;

    void OnEnable()
    {
    }

    private void Update()
    {
        if (GLOBAL.first_login == 0 && GLOBAL.adCounter > 0)
        {
            BuyBtn.SetActive(false);
            AdVideoBtn.SetActive(true);
        }
        else
        {
            BuyBtn.SetActive(true);
            AdVideoBtn.SetActive(false);
        }
    }
}
