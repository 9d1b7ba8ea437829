using UnityEngine;
using System.Collections;

public class PushNotification : MonoBehaviour
{
    bool bSendToken = false;
    string hexToken = "";
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Posts the token as form field "tokenid"; the response body is not read.
    /// </summary>
    IEnumerator SendToken(string szToken)
    {
        WWWForm wForm = new WWWForm();
        wForm.AddField("tokenid", szToken);

        WWW www = new WWW(string.Empty, wForm);
        yield return www;
        if (www.error == null) { }

        www.Dispose();
        www = null;
        yield return true;
    }
   void OnGUI()
   {
      // Draws the token on screen every GUI pass; hexToken is never assigned, so only "token : " shows.
      GUI.Label(new Rect(10, 10, 100, 100), "token : " + hexToken);
   }
}
