/*
 * Wraps the Facebook calls the game makes and turns each outcome into an FBActionHandler event.
 * One shared instance keeps the login flag, the user id and the last scores and friends lists,
 * which FBUI reads. Every call answers through a callback later, so the fields change only when an
 * answer arrives; QueryScores goes on to GetFriends only after its own success.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

namespace FBIntegration
{
    public class FBManager
    {
        public static readonly FBManager Instance = new FBManager();

        /// <summary>
        /// Set true only by a successful LogInFB; nothing in this class sets it back.
        /// </summary>
        public bool IsLoggedIn;
        public string ID;
        /// <summary>
        /// The data array of the last good scores reply, each entry holding a score and a user;
        /// null until one arrives, as friendList is.
        /// </summary>
        public List<object> scoresList;
        public List<object> friendList;

        public void InitFB(string appId)
        {
            FB.Init(appId, delegate
            {
                // Logs in again on start only when the player had pressed login before
                // (FBLoginPressed is 1) and the SDK holds no token.
                if (PlayerPrefs.GetInt("FBLoginPressed") == 1 && !FB.IsLoggedIn)
                {
                    LogInFB();
                }
            });
        }

        public void LogInFB()
        {
            FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, delegate (ILoginResult result)
            {
                // A cancelled login counts as a failure here, unlike in Fire.
                if (result.Error != null || result.Cancelled)
                {
                    FBActionHandler.FireFBEvent(FB_EVENTS.LOGIN_FAILED);
                    return;
                }
                IsLoggedIn = true;
                ID = AccessToken.CurrentAccessToken.UserId;
                FBActionHandler.FireFBEvent(FB_EVENTS.LOGIN_SUCCESS);
            });
        }

        public void QueryScores()
        {
            FB.API("/app/scores?fields=score,user.limit(30)", HttpMethod.GET, delegate (IGraphResult result)
            {
                if (result.Error != null)
                {
                    FBActionHandler.FireFBEvent(FB_EVENTS.FRIEND_SCORE_FAILED);
                    return;
                }
                // A data value that is not a list leaves scoresList null through the as cast.
                scoresList = Util.DeserializeJSONRequest(result.RawResult)["data"] as List<object>;
                FBActionHandler.FireFBEvent(FB_EVENTS.FRIEND_SCORE_SUCCESS);
                GetFriends();
            });
        }

        public void GetFriends()
        {
            FB.API("/me/friends?fields=id,name", HttpMethod.GET, delegate (IGraphResult result)
            {
                if (result.Error != null)
                {
                    FBActionHandler.FireFBEvent(FB_EVENTS.FRIEND_LIST_FAILED);
                    return;
                }
                friendList = Util.DeserializeJSONRequest(result.RawResult)["data"] as List<object>;
                FBActionHandler.FireFBEvent(FB_EVENTS.FRIEND_LIST_SUCCESS);
            });
        }

        public void SendScore(int score)
        {
            FB.API("/me/scores?score=" + score, HttpMethod.POST, result => Fire(result, FB_EVENTS.SCORE_SEND_SUCCESS, FB_EVENTS.SCORE_SEND_FAILED));
        }

        public void ShareScoreOnFB(Action<bool> callback, int score)
        {
            FBActionHandler handler = FBActionHandler.Instance;
            // The callback gets true only with no error and no cancel; a cancel fires no event but
            // still calls back with false.
            FB.ShareLink(new Uri("https://fb.me/" + handler.appLinkId), "I scored " + score + "!", "Can you beat my score of " + score + "?", new Uri(handler.fbShareImageLink), delegate (IShareResult result)
            {
                if (result.Error != null)
                {
                    FBActionHandler.FireFBEvent(FB_EVENTS.SHARE_FAILED);
                }
                callback(result.Error == null && !result.Cancelled);
            });
        }

        public void InviteAppUsers()
        {
            FB.AppRequest("Come and play with me!", filters: new List<object> { "app_non_users" }, title: "Invite friends", callback: result => Fire(result, FB_EVENTS.INVITE_SUCCESS, FB_EVENTS.INVITE_FAILED));
        }

        public void RequestChallenge(IEnumerable<string> to, int maxRecipients)
        {
            // A maxRecipients of 0 passes null, leaving the limit unset.
            FB.AppRequest("Can you beat my score?", to, maxRecipients: maxRecipients == 0 ? null : maxRecipients, title: "Challenge", callback: result => Fire(result, FB_EVENTS.CHALLENGE_SUCCESS, FB_EVENTS.CHALLENGE_FAILED));
        }

        public void CheckNetConnection()
        {
            // Fires CONNECTION_FAILURE only when unreachable and otherwise does nothing.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                FBActionHandler.FireFBEvent(FB_EVENTS.CONNECTION_FAILURE);
            }
        }

        // A cancelled dialog fires neither event.
        static void Fire(IResult result, FB_EVENTS success, FB_EVENTS failure)
        {
            // An error wins over a cancel flag.
            if (result.Error != null)
            {
                FBActionHandler.FireFBEvent(failure);
            }
            else if (!result.Cancelled)
            {
                FBActionHandler.FireFBEvent(success);
            }
        }
    }
}
