using UnityEngine;

/// <summary>
/// The no-connection panel; it is kept across scenes, as PurchasePopUp is, so every scene's
/// requests can report a failure on it.
/// </summary>
public class NoConnect : MonoBehaviour
{
    public static NoConnect instance;
    public GameObject panel;
    public tk2dTextMesh messageText;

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
            panel.SetActive(false);
        }
    }

    public void Show(string message)
    {
        messageText.text = message;
        panel.SetActive(true);
    }
}
