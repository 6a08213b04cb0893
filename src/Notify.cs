/*
 * Shows a titled message popup through the static Instance, so a Notify must have woken before
 * OpenPopUp is called; the popup is only turned on here, never off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Notification
{
    public class Notify : MonoBehaviour
    {
        public static Notify Instance;

        public GameObject popup;
        public Text title;
        public Text message;

        void Awake()
        {
            Instance = this;
        }

        public static void OpenPopUp(string title, string message, TYPE type)
        {
            Instance.title.text = title;
            Instance.message.text = message;
            Instance.popup.SetActive(true);
        }
    }
}
