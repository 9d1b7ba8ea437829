/*
 * A singleton speech-bubble popup that shows a message, optionally with one labelled button, and
 * reports the button press to an object and method the caller chooses. GetInstance reuses a
 * PopupBoxManager already in the scene, or else instantiates the PopupBoxManager prefab from
 * Resources. Awake finds the label, button and tweener under a fixed child path; the tween plays
 * forward to show the popup and backward to hide it. The five-argument Show stores a callback
 * after the three-argument Show has cleared it. ProcessEvent, reached from PopupBoxEventReceiver,
 * hides the popup and sends that callback.
 */
using UnityEngine;

public class PopupBoxManager : MonoBehaviour {

    private static volatile PopupBoxManager instance; 

    private UILabel labelMessage;
    private GameObject goButton;
    private UITweener twPopup;

    private GameObject goCallBackTarget;
    private string szCallBackFunc;

    private PopupBoxManager()
    {
    }

    public static PopupBoxManager GetInstance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType(typeof(PopupBoxManager)) as PopupBoxManager;
            if (instance == null)
            {
                // The prefab must be named PopupBoxManager and carry this component. The name is
                // reset because Instantiate appends "(Clone)".
                GameObject prefab = Resources.Load("PopupBoxManager") as GameObject;
                GameObject goPopupBox = Instantiate(prefab) as GameObject;
                instance = goPopupBox.GetComponent<PopupBoxManager>();

                instance.name = "PopupBoxManager";


            }

            return instance;
        }
    }
	// Use this for initialization
	void Start () {
	}

    void Awake()
    {
        Transform tf = transform.FindChild("Camera").FindChild("Anchor").FindChild("PanelPopupBox");
        // If the PanelPopupBox path is not found, the label, button and tweener stay null, and
        // Show and Hide skip them through their null checks.
        if (tf)
        {
            // A Korean system language or UserInfoManager's Korean setting uses LabelSpeech, and
            // Japanese uses LabelSpeechJap. Every other language also uses LabelSpeech.
            if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
            {
                labelMessage = tf.FindChild("SpeechBubble").FindChild("LabelSpeech").GetComponent<UILabel>();
            }
            else if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                labelMessage = tf.FindChild("SpeechBubble").FindChild("LabelSpeechJap").GetComponent<UILabel>();
            }
            else
            {
                labelMessage = tf.FindChild("SpeechBubble").FindChild("LabelSpeech").GetComponent<UILabel>();
            }

            goButton = tf.FindChild("SpeechBubble").FindChild("ButtonSpeechBubble").gameObject;
            twPopup = tf.GetComponent<UITweener>();
            // Plays the tween backward at start so the popup begins hidden.
            twPopup.Play(false);
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
    }

    public void Show(PopupStyle eStyle, string szMessage, string szBtnLabel)
    {
        if (goButton)
        {
            // The button is turned off first, and only LabelButton turns it back on. Message and
            // any other style therefore show text alone.
            goButton.SetActiveRecursively(false);
        }

        switch(eStyle)
        {
            case PopupStyle.Message:
                {
                    
                }
                break;
            case PopupStyle.LabelButton:
                {
                    if (goButton)
                    {
                        goButton.SetActiveRecursively(true);
                        goButton.GetComponentInChildren<UILabel>().text = szBtnLabel;
                    }
                }
                break;
            default:
                {                    
                }
                break;
        }

        if (labelMessage)
        {
            labelMessage.text = szMessage;
        }

        if (twPopup)
        {
            twPopup.Play(true); 
        }

        // Clears any callback left by an earlier popup, so a plain Show never triggers a callback
        // from a previous call.
        goCallBackTarget = null;
        szCallBackFunc = string.Empty;
    }

    public void Show(PopupStyle eStyle, string szMessage, string szBtnLabel, GameObject goTarget, string szCallBack)
    {
        // The order matters: this inner Show clears the callback, so the target and method name
        // must be stored after it.
        Show(eStyle, szMessage, szBtnLabel);
        goCallBackTarget = goTarget;
        szCallBackFunc = szCallBack; 
    }

    public void Hide()
    {
        if (twPopup)
        {
            twPopup.Play(false);
        }
    }

    public void ProcessEvent(bool bOK)
    {
        Hide();

        // Nothing is sent unless a target is set and the method name is non-empty.
        if (null == goCallBackTarget) return;
        if (null == szCallBackFunc || string.IsNullOrEmpty(szCallBackFunc)) return;

        // SendMessage calls the named method on the target's components and passes true as the
        // argument. bOK itself is not passed on.
        goCallBackTarget.SendMessage(szCallBackFunc, true);
    }
}
