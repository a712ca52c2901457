/*
 * Shows a message window whose title and text are looked up by localization keys.
 */
using UnityEngine;

public class ShowMessageWindow : MonoBehaviour {

    public string messageTag;
    public string titleTag;

    public void ShowMessage()
    {
        string title = Localization.GlobalStr(titleTag);
        string msg = Localization.GlobalStr(messageTag);
        WindowMessage.Instance.Show(title, msg, null);
    }
}
