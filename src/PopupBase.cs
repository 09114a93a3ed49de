/*
 * Base for popups: opening and closing send a message to the components on this GameObject, such
 * as PopupUI's handlers, and then toggle the UI object.
 */
using UnityEngine;

public class PopupBase : MonoBehaviour {
    public GameObject UI;

    /// <summary>
    /// ポップアップを開く.
    /// </summary>
    public virtual void OnOpen()
    {
        gameObject.SendMessage("SendMessageOpenPopup");
        UI.SetActive(true);
    }

    /// <summary>
    /// ポップアップを閉じる.
    /// </summary>
    public virtual void OnClose()
    {
        gameObject.SendMessage("SendMessageClosePopup");
        UI.SetActive(false);
    }
}
