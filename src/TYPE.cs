/*
 * Popup kinds for Notify.OpenPopUp; ERROR is the only one.
 */
namespace Notification
{
    public enum TYPE
    {
        ERROR
    }
}
