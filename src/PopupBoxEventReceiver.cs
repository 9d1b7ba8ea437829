/*
 * Forwards a ButtonSpeechBubble click to the popup manager as OK.
 */
using UnityEngine;

public class PopupBoxEventReceiver : MonoBehaviour {
    void OnClick()
    {
        if (name == "ButtonSpeechBubble") PopupBoxManager.GetInstance.ProcessEvent(true);
    }
}
