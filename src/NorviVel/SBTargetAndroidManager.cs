/*
 * A lazily created singleton component that hands the Unity activity to the Java class
 * SBPluginActivity and registers the device for cloud messages. Awake binds the activity once, on
 * Android, and every later Java call goes through the static class held in jc. Initialize stores
 * the customer, game and user key, then waits on device registration in Java. The form-posting
 * coroutines read those stored fields, so Initialize must run before them. Registration results
 * come in through handler methods by name, and the handler for a received id posts that id to _url
 * as a signed form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace NorviVel
{
    public class SBTargetAndroidManager : MonoBehaviour
    {
        private AndroidJavaObject curActivity;
        private AndroidJavaClass jc;
        private static AndroidJavaObject NavigationObject;
        #region
        public string strLog = "No Java Log";
        #endregion

        #region
        /// <summary>
        /// This is the endpoint for both form-posting coroutines. Initialize writes the same value
        /// again.
        /// </summary>
        private String _url = "http://customerdb.example/MMaspx/MM.aspx";
        private string _usekey = string.Empty;
        private string _customId = string.Empty;
        private string _gameId = string.Empty;
        private string _packages = string.Empty;

        #endregion
        private static SBTargetAndroidManager _instance = null;

        /// <summary>
        /// The first call builds a new GameObject named SBTargetAndroidManager with this component;
        /// its Awake runs during AddComponent and binds the Java activity. Later calls return that
        /// same instance.
        /// </summary>
        public static SBTargetAndroidManager GetInstance()
        {
            if (_instance == null)
            {

                _instance = new GameObject("SBTargetAndroidManager").AddComponent<SBTargetAndroidManager>();
            }
            return _instance;
        }
        void Awake()
        {
            Debug.Log("Start_SBTarget");
            // jc is set only on Android. The helpers below check the platform again before using
            // it, so on other platforms they return string.Empty and never touch Java.
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                curActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
                jc = new AndroidJavaClass("com.sbgames.sbdeviceinfo.SBPluginActivity");
                // Every later call through jc depends on this SetActivity call having run first.
                jc.CallStatic("SetActivity", curActivity);
            }
        }

        void Start()
        {

        }

        #region
        private string GetCallJavaFunc(string method, string param)
        {
            string szResult = string.Empty;
            if (Application.platform == RuntimePlatform.Android)
            {
                szResult = jc.CallStatic<string>(method);
            }
            return szResult;

        }
        /// <summary>
        /// Forwards args to the static Java method named by method and returns its string result.
        /// Off Android it returns string.Empty without calling Java.
        /// </summary>
        private string GetCallJavaFuncParam(string method, params object[] args)
        {
            string szResult = string.Empty;
            if (Application.platform == RuntimePlatform.Android)
            {
                szResult = jc.CallStatic<string>(method, args);
            }
            return szResult;

        }
        /// <summary>
        /// Must run through StartCoroutine on a live component, because it starts GCMRgisterDevice
        /// with StartCoroutine and waits for it. A null or empty userkey falls back to
        /// SystemInfo.deviceUniqueIdentifier.
        /// </summary>
        public IEnumerator Initialize(string customId, string gameId, string userkey)   
        {
            Debug.Log("Init");
            _customId = customId;
            _gameId = gameId;
            _usekey = userkey;
            if (string.IsNullOrEmpty(_usekey))
            {
                _usekey = SystemInfo.deviceUniqueIdentifier.ToString();
            }
            _url = "http://customerdb.example/MMaspx/MM.aspx";

            yield return StartCoroutine(GCMRgisterDevice());

        }

        public IEnumerator GCMRgisterDevice()
        {
            Debug.Log("GCMRegisterDevice");
            // Goes through GetInstance, which is this same object when Initialize was started on
            // the singleton. The sender id string is the single Java argument, and the returned
            // string is ignored.
            GetInstance().GetCallJavaFuncParam("GCMRgisterDevice", "YOUR_GCM_SENDER_ID");
            yield return true;
        }

        /// <summary>
        /// Posts a Type 1 form with the device id, the stored ids, _packages and the system
        /// language name. The response body is not read, and the request is disposed once it
        /// completes.
        /// </summary>
        private IEnumerator ReqSendPacket()
        {
            Debug.Log("ReqSendPacket");
            WWWForm wForm = new WWWForm();
            wForm.AddField("Type", 1);
            wForm.AddField("UDID", SystemInfo.deviceUniqueIdentifier.ToString());
            wForm.AddField("CustomerID", _customId);
            wForm.AddField("GameID", _gameId);
            wForm.AddField("UserKey", _usekey);
            wForm.AddField("Package", _packages);
            wForm.AddField("Locale", Application.systemLanguage.ToString());

            WWW www = new WWW(_url, wForm);
            yield return www;
            www.Dispose();
            www = null;
            yield return false;
        }

        /// <summary>
        /// Posts a Type 2 form carrying the push token. UtcNow is the current UTC tick count as a
        /// decimal string.
        /// </summary>
        private IEnumerator GCMRegister(string szGCMRegistrationID)
        {
            WWWForm wwwFormUser = new WWWForm();

            wwwFormUser.AddField("Type", 2);
            wwwFormUser.AddField("CustomerID", _customId);
            wwwFormUser.AddField("GameID", _gameId);
            wwwFormUser.AddField("UserKey", _usekey);
            wwwFormUser.AddField("Token", szGCMRegistrationID);
            string szTick = DateTime.UtcNow.Ticks.ToString();
            wwwFormUser.AddField("UtcNow", szTick);
            // The fields are joined unescaped in the same order as the form fields above. Adding
            // or renaming a form field means changing this string to match, or the MAC no longer
            // covers the same data.
            string szEnc = "Type=" + 2 + "&CustomerID=" + _customId + "&GameID=" + _gameId + "&UserKey=" + _usekey + "&Token=" + szGCMRegistrationID + "&UtcNow=" + szTick;
            wwwFormUser.AddField("MAC", MD5Cryptography.GenerateMAC(szEnc));
      
            WWW www = new WWW(_url, wwwFormUser);
            yield return www;

            www.Dispose();
            www = null;


            yield return false;

        }

        void OnLastMessageLoaded(string data)
        {

            Debug.Log("Cloud_message_loaded" + data.ToString());
        }

        /// <summary>
        /// A coroutine handler that waits until the received id has been posted through
        /// GCMRegister.
        /// </summary>
        IEnumerator OnRegistrationReviced(string regId)
        {
            Debug.Log("Cloud_Message_service_registration_receivced" + regId.ToString());
            yield return StartCoroutine(GCMRegister(regId));
        }

        void OnRegistrationFailed()
        {
            Debug.Log("Cloud_Message_service_registartion_failed");
        }
        #endregion
    }
}
