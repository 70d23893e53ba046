/*
 * Switches the settings panel between the Facebook login view and the logged-in view, checking
 * FB.IsLoggedIn on enable and again every frame. A successful login stores the user ID in
 * GLOBAL.facebookID, sets FBUser in PlayerPrefs and sends the UserLogin request. A private
 * POSTReqest parses the reply into GLOBAL.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;
using System.Collections;

public class SettingsPopup : MonoBehaviour
{
    public GameObject FacebookLogged;
    public GameObject FacebookLogin;
    public tk2dTextMesh FBName;

    POSTReqest req = new POSTReqest();

    void OnEnable()
    {
        CheckFBloggedInAndShowObjects();
    }
    void Update()
    {
        CheckFBloggedInAndShowObjects();

    }
    void FBLoigIn()
    {
        var perms = new List<string>() { "public_profile", "email", "user_friends" };
        // LoginCallback runs when the SDK finishes, whether the login succeeded or not.
        FB.LogInWithReadPermissions(perms, LoginCallback);
    }
    IEnumerator WaitForGet(string data)
    { //Pobranie danych od serwera
        WWW www = new WWW(GLOBAL.url_srv + data);
        yield return www;

        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            req.ParseReq(www.text);
        }
        else
        {
            NoConnect.instance.Show("Server not \navailable");
            Debug.Log("WWW Error: " + www.error);
        }
        // The WWW object is disposed only after its text has been parsed.
        www.Dispose();
    }
    private void LoginCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            print("FB Login worked!");
            AccessToken aToken = AccessToken.CurrentAccessToken;
            GLOBAL.facebookID = aToken.UserId;
            foreach (string perm in aToken.Permissions)
            {
            }
            PlayerPrefs.SetInt("FBUser", 1);
            // UserLogin reloads GLOBAL.facebookID from the "facebookID" PlayerPrefs key, so the ID
            // sent is the stored one, or "1" if none is stored.
            StartCoroutine(WaitForGet(req.SerGetReq(req.UserLogin())));
        }
        else
        {
            print("FB Login fail");
        }
        CheckFBloggedInAndShowObjects();
    }
    void FBLogout()
    {
        FB.LogOut();
        CheckFBloggedInAndShowObjects();
    }
    private void CheckFBloggedInAndShowObjects()
    {
        if (FB.IsLoggedIn)
        {
            FacebookLogin.SetActive(false);
            FacebookLogged.SetActive(true);

            // Nothing in this class sets GLOBAL.facebookName; the label shows whatever it
            // currently holds.
            FBName.text = GLOBAL.facebookName;
        }
        else
        {
            FacebookLogged.SetActive(false);
            FacebookLogin.SetActive(true);
        }
    }
}
