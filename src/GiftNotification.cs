/*
 * Shows a received gift's sender, picture and count on the panel, then fires GIFT_RECEIVE_SUCCESS;
 * Instance is whichever copy woke last.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftNotification : MonoBehaviour
{
    public static GiftNotification Instance;

    public GameObject panel;
    public Text fromName;
    public Text amount;
    public Image picture;

    void Awake()
    {
        Instance = this;
    }

    public void ShowGiftNotif(string sender, Sprite senderPicture, int count)
    {
        panel.SetActive(true);
        fromName.text = sender;
        amount.text = count.ToString();
        picture.sprite = senderPicture;
        FBActionHandler.FireFBEvent(FB_EVENTS.GIFT_RECEIVE_SUCCESS);
    }
}
