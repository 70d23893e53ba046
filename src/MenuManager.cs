/*
 * Opens the in-app purchase panel by activating InAppManager's object.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public static MenuManager instance;

    void Awake()
    {
        instance = this;
    }

    public void OnInApp()
    {
        InAppManager.Instance.gameObject.SetActive(true);
    }
}
