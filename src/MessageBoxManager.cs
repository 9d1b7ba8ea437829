using UnityEngine;

/// <summary>
/// Single message box, taken from the scene or built from the "MessageBoxManager" resource prefab
/// on first access. The prefab holds:
///   MessageBoxManager          (this component)
///     MessageBox               shown and hidden with SetActive; starts hidden
///       MessageLabel           UILabel with the text
///       OK                     MessageBoxEventReceiver
///       Cancel                 MessageBoxEventReceiver
/// </summary>
public class MessageBoxManager : MonoBehaviour {

    private static MessageBoxManager instance = null;
    private static readonly object padlock = new object();

    private GameObject goMessageBox;
    private UILabel labelMessage;
    private GameObject goOK;
    private GameObject goCancel;

    private GameObject goCallBackTarget;
    private string szCallBackFunc;

    public static MessageBoxManager GetInstance
    {
        get
        {
            lock (padlock)
            {
                // An instance already in the scene is preferred, so the prefab is instantiated
                // only when none exists.
                if (instance == null) instance = FindObjectOfType(typeof(MessageBoxManager)) as MessageBoxManager;
                if (instance == null)
                {
                    GameObject prefab = Resources.Load("MessageBoxManager") as GameObject;
                    GameObject goInstance = Instantiate(prefab) as GameObject;
                    instance = goInstance.GetComponent<MessageBoxManager>();

                    // Loses the "(Clone)" suffix, so the box is found by its plain name.
                    instance.name = "MessageBoxManager";
                }

                return instance;
            }
        }
    }

    void Awake()
    {
        if (FindParts()) goMessageBox.SetActive(false);
    }

    /// <summary>
    /// Looks the parts up once; false when the box is missing.
    /// </summary>
    bool FindParts()
    {
        if (goMessageBox) return true;

        Transform tf = transform.FindChild("MessageBox");
        if (!tf) return false;

        goMessageBox = tf.gameObject;
        labelMessage = tf.FindChild("MessageLabel").GetComponent<UILabel>();
        goOK = tf.FindChild("OK").gameObject;
        goCancel = tf.FindChild("Cancel").gameObject;
        return true;
    }

    /// <summary>
    /// OK shows the OK button, OK_Cancel both buttons, Wait none (the box stays until Hide).
    /// Clears any earlier callback; only the four-argument overload sets a new one.
    /// </summary>
    public void Show(MBStyle eStyle, string szMessage)
    {
        goCallBackTarget = null;
        szCallBackFunc = string.Empty;

        if (!FindParts()) return;

        goOK.SetActive(eStyle == MBStyle.OK || eStyle == MBStyle.OK_Cancel);
        goCancel.SetActive(eStyle == MBStyle.OK_Cancel);
        labelMessage.text = szMessage;
        goMessageBox.SetActive(true);
    }

    public void Show(MBStyle eStyle, string szMessage, GameObject goTarget, string szCallBack)
    {
        Show(eStyle, szMessage);
        goCallBackTarget = goTarget;
        szCallBackFunc = szCallBack;
    }

    public void Hide()
    {
        if (FindParts()) goMessageBox.SetActive(false);
    }

    /// <summary>
    /// A tap on OK (true) or Cancel (false): hides the box, then sends the callback with that value
    /// when a target and method were given. The callback may open a new box.
    /// </summary>
    public void ProcessEvent(bool bOK)
    {
        GameObject goTarget = goCallBackTarget;
        string szFunc = szCallBackFunc;
        goCallBackTarget = null;
        szCallBackFunc = string.Empty;

        Hide();

        if (null == goTarget) return;
        if (string.IsNullOrEmpty(szFunc)) return;

        goTarget.SendMessage(szFunc, bOK);
    }
}
