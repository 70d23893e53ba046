/*
 * Static instance slot plus a ShowAd entry point gated on the Removeads preference not being 1.
 */
using UnityEngine;

public class AwesomeSuperAds : MonoBehaviour
{

    public static AwesomeSuperAds instance;

    void Awake()
    {
    }

    void OnEnable()
    {
    }

    public void ShowAd()
    {
        if (PlayerPrefs.GetInt("Removeads") != 1)
        {
        }
    }

    void OnDisable()
    {
    }
}
