/*
 * Receives the open and close messages that PopupBase sends, shows or hides Popup, and keeps
 * UIManager.IsPopup matching; Start clears the flag.
 */
using UnityEngine;

public class PopupUI : MonoBehaviour
{
    public GameObject Popup;

    private void Start()
    {
        Singleton<UIManager>.Instance.IsPopup = false;
    }

    private void Update()
    {
    }

    private void SendMessageOpenPopup()
    {
        Popup.SetActive(true);

        Singleton<UIManager>.Instance.IsPopup = true;
    }

    private void SendMessageClosePopup()
    {
        Popup.SetActive(false);

        Singleton<UIManager>.Instance.IsPopup = false;
    }
}
