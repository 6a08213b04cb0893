/*
 * Turns FB_EVENTS broadcasts from FBActionHandler into UI changes, analytics reports, currency
 * animations and error popups while this component is enabled. A successful login starts the score
 * load and the request check. Friend-list events schedule FBUI.ShowFriends one second later.
 */
using UnityEngine;
using Notification;

public class FBEventReceiver : MonoBehaviour {

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means the static event, which outlives this
    /// object, never calls a disabled or destroyed receiver.
    /// </summary>
    private void OnEnable()
    {
        FBActionHandler.fbEventHandler += FBEventReceived;
    }

    private void OnDisable()
    {
        FBActionHandler.fbEventHandler -= FBEventReceived;
    }

    /// <summary>
    /// One network-problem message serves the gift, challenge, connection, share and invite
    /// failures.
    /// </summary>
    void ErrorPopup()
    {
        Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_connection_to_the_network)), TYPE.ERROR);
    }

    private void FBEventReceived(FB_EVENTS events)
    {
        switch (events)
        {
            case FB_EVENTS.LOGIN_SUCCESS:
                com.ralvetro.services.Analytics.AnalyticsService.Report("Facebook_Logged_In");
                FBUI.Instance.loadingIcon.SetActive(true);
                FBActionHandler.Instance.LoadScore();
                FBActionHandler.Instance.GetRequests();
                FBUI.Instance.connectButton.SetActive(false);
                break;

            case FB_EVENTS.LOGIN_FAILED:
                FBUI.Instance.connectButton.SetActive(true);
                FBActionHandler.Instance.DeleteInfo();
                break;

            case FB_EVENTS.LOGOUT:
                FBUI.Instance.connectButton.SetActive(true);
                FBActionHandler.Instance.DeleteInfo();
                break;

            case FB_EVENTS.GIFT_SEND_SUCCESS:
                // Takes a fixed 25, independent of FBActionHandler.giftAmount.
                PurchaseAnim.Instance.TakeCurrency(25);
                com.ralvetro.services.Analytics.AnalyticsService.Report("Facebook_Gift_Given");
                break;

            case FB_EVENTS.GIFT_SEND_FAILED:
                ErrorPopup();
                break;

            case FB_EVENTS.CHALLENGE_SUCCESS:
                com.ralvetro.services.Analytics.AnalyticsService.Report("Facebook_Challenged");
                break;

            case FB_EVENTS.CHALLENGE_FAILED:
                ErrorPopup();
                break;

            case FB_EVENTS.FRIEND_SCORE_SUCCESS:
                break;

            case FB_EVENTS.FRIEND_SCORE_FAILED:
                break;

            case FB_EVENTS.FRIEND_LIST_SUCCESS:
                // Invoke calls the private LoadFriends by name after one second. Failure does the
                // same, so whatever list is present still gets shown.
                Invoke("LoadFriends", 1f);
                break;

            case FB_EVENTS.FRIEND_LIST_FAILED:
                Invoke("LoadFriends", 1f);
                break;

            case FB_EVENTS.SCORE_SEND_SUCCESS:
                break;

            case FB_EVENTS.SCORE_SEND_FAILED:
                break;

            case FB_EVENTS.CONNECTION_FAILURE:
                ErrorPopup();
                break;
            case FB_EVENTS.SHARE_FAILED:
                ErrorPopup();
                break;
            case FB_EVENTS.INVITE_SUCCESS:
                com.ralvetro.services.Analytics.AnalyticsService.Report("Facebook_Invited");
                break;
            case FB_EVENTS.INVITE_FAILED:
                ErrorPopup();
                break;
            case FB_EVENTS.GIFT_RECEIVE_SUCCESS:
                // Gives a fixed 25 currency.
                PurchaseAnim.Instance.GiveCurrency(25);
                break;
            case FB_EVENTS.FRIENDLIST_LOADED:               
                break;
        }
        
    }

    void LoadFriends()
    {
        // Unity's bool check of the object is also false for a destroyed FBUI, so ShowFriends is
        // skipped then.
        if (FBUI.Instance)
        {
            FBUI.Instance.ShowFriends();
        }
    }
}
