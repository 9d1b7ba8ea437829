using UnityEngine;

public class MessageBoxEventReceiver : MonoBehaviour {
    void OnClick()
    {
        // The button's name tells which answer it gives; other objects carrying this script are
        // ignored.
        if (name == "OK") MessageBoxManager.GetInstance.ProcessEvent(true);
        else if (name == "Cancel") MessageBoxManager.GetInstance.ProcessEvent(false);
    }
}
