using UnityEngine;

public class IAPComboUI : MonoBehaviour
{
    public static IAPComboUI instance;

    void Awake()
    {
        instance = this;
    }

    // The shop panel is InAppManager's object, which outlives the lobby, so it is reached
    // through InAppManager rather than linked.
    public void InitialRequest(int n)
    {
        InAppManager.Instance.GetComponent<CreateShops>().SetTextShop();
    }
}
