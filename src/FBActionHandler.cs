/*
 * Acts as the one persistent front for the Facebook SDK and FBManager, forwarding login, logout,
 * invite, share and score calls from the UI and broadcasting outcomes through the static
 * fbEventHandler event that FBEventReceiver listens on. A score load clears FBManager's lists and
 * queries scores. A coroutine then waits for scoresList to be filled and builds playerDataList,
 * fetching any profile picture not yet cached. FRIENDLIST_LOADED fires once counter reaches
 * userCount. LoadFriends appends friends that are not already listed, using the same counter, so
 * it must run after LoadScorePanel. Incoming app requests are read, deleted and shown as gift
 * notifications.
 */
using Notification;
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;
using System;
using FBIntegration;

public class FBActionHandler : MonoBehaviour
{
    /// <summary>
    /// Passed to FBManager.InitFB in Awake.
    /// </summary>
    [SerializeField]
    public string fbAppId = string.Empty;
    /// <summary>
    /// Compared with the id of a request's object in RequestResponse.
    /// </summary>
    [SerializeField]
    public string giftId = string.Empty;
    public string appLinkId = string.Empty;

    public string fbShareImageLink = string.Empty;

    public static FBActionHandler Instance;

    /// <summary>
    /// Star count shown in the gift notification for each handled request.
    /// </summary>
    public int giftAmount = 25;

    /// <summary>
    /// 1-based position of the logged-in player in scoresList order, set by LoadScorePanel and read
    /// by isFightAvailable and RepositionFriendList.
    /// </summary>
    private int userRank;
    /// <summary>
    /// Holds the score between PublishPermission and PublishAuthCallBack while publish permission
    /// is being asked for.
    /// </summary>
    private int myScore;
    /// <summary>
    /// Number of entries in playerDataList, and the target that counter must reach before
    /// FRIENDLIST_LOADED fires.
    /// </summary>
    private int userCount;

    private Vector3 initPos;

    public delegate void FBEventHandler(FB_EVENTS events);

    public delegate void TapInFightUI();

    public static event FBEventHandler fbEventHandler;

    public static event TapInFightUI tapInFightUI;

    /// <summary>
    /// Maps player id to its entry so that LoadFriends skips anyone already listed from the scores.
    /// </summary>
    private Dictionary<string, FBPlayerData> scorePresent = new
        Dictionary<string, FBPlayerData>();
    /// <summary>
    /// Profile sprites by player id; LoadScorePanel does not clear it, so a picture fetched once is
    /// reused on later loads.
    /// </summary>
    public Dictionary<string, Sprite> spriteList = new Dictionary<string, Sprite>();
    /// <summary>
    /// Entries whose picture is settled: cached, loaded or failed.
    /// </summary>
    int counter;
    public List<FBPlayerData> playerDataList;

    public bool IsLoggedIn
    {
        get
        {
            return FBManager.Instance.IsLoggedIn;
        }
    }

    public int UserCount
    {
        get
        {
            return userCount;
        }
    }

    /// <summary>
    /// The null check covers the case where no receiver is subscribed to the static event.
    /// </summary>
    public static void FireFBEvent(FB_EVENTS events)
    {

        if (fbEventHandler != null)
        {
            fbEventHandler(events);

        }
      

    }
    /// <summary>
    /// LoadScorePanel and LoadFriends add to this list, so they must not run before Start.
    /// </summary>
    void Start () {
	
        playerDataList = new List<FBPlayerData>();
	}
    /// <summary>
    /// The first instance becomes Instance, survives scene loads and starts the SDK; any later copy
    /// destroys itself, so InitFB runs only once.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            FBManager.Instance.InitFB(fbAppId);
        }
        else
        {
            Destroy(gameObject);
        }
    }    
    public void StartPlay()
    {
        if (tapInFightUI != null)
        {
            tapInFightUI();
        }
    }
   public void GetFriends()
   {
        FBManager.Instance.GetFriends();
        GetInvitableFriends();

    }
    public void GetRequests()
    {
        FB.API("/me/apprequests", HttpMethod.GET, RequestResponse);
    }
    public void CheckFBConnection()
    {
        FBManager.Instance.CheckNetConnection();
    }
    /// <summary>
    /// For each pending app request, its object and sender are fetched separately. A request with a
    /// typed object is deleted and then shown as a gift notification with the sender's picture. A
    /// request without an object is only deleted. Callbacks run independently, so notifications can
    /// appear in any order.
    /// </summary>
    public void RequestResponse(IGraphResult result)
    {
        if (result.Error == null)
        {
            Dictionary<string, object> dict = Util.DeserializeJSONRequest(result.RawResult);

            // Each element is a request dictionary whose from entry holds the sender's name and
            // id.
            List<object> requestList = dict["data"] as List<object>;
            for (int i = 0; i < requestList.Count; i++)
            {

                Dictionary<string, object> request = requestList[i] as Dictionary<string, object>;
                Dictionary<string, object> sender = request["from"] as Dictionary<string, object>;
                string fromName = sender["name"] as string;
                string fromID = sender["id"] as string;
                string requestID = request["id"] as string;
                if (request.ContainsKey("message"))
                {
                    string message = request["message"] as string;
                }
                FB.API(requestID + "?fields=object,from", HttpMethod.GET, delegate (IGraphResult graphResult)
               {
                      if (graphResult.ResultDictionary.ContainsKey("object"))
                   {
                       Dictionary<string, object> obj = graphResult.ResultDictionary["object"] as Dictionary<string, object>;
                       if (obj.ContainsKey("type"))
                       {
                           int starCount = giftAmount;
                           if (obj["id"].ToString() == giftId)
                           {
                               starCount = giftAmount;

                           }

                           FB.API(requestID, HttpMethod.DELETE, delegate (IGraphResult deleteResult)
                           {
                                   // A failed delete leaves the request to be listed again, so it
                                   // is rewarded then and not now.
                                   if (deleteResult.Error != null)
                                       return;
                                   FB.API(Util.GetPictureURL(fromID, 128, 128), HttpMethod.GET, delegate (IGraphResult pictureResult)
                                   {
                                       // If the sender's picture fails to load, the notification is
                                       // shown without it, since the request was already deleted.
                                       if (pictureResult.Error != null)
                                       {
                                           GiftNotification.Instance.ShowGiftNotif(fromName, null, starCount);
                                           return;
                                       }

                                       // The rect covers the 128x128 picture that was asked for,
                                       // with the pivot at the bottom-left corner.
                                       Sprite friendPic = Sprite.Create(pictureResult.Texture, new Rect(0, 0, 128, 128), Vector2.zero);
                                       GiftNotification.Instance.ShowGiftNotif(fromName, friendPic, starCount);

                                     
                                   });                               
                               
                           });


                       }
                   } else
                   {
                       // Requests that carry no object are removed without any reward.
                       FB.API(requestID, HttpMethod.DELETE, delegate (IGraphResult deleteResult)
                       {
                       });
                   }
               });
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Static, so it can be called from GetFriends and LoadScore alike; it asks only for id and
    /// first_name.
    /// </summary>
    public static void GetInvitableFriends()
    {
        const string query = "/me/invitable_friends?fields=id,first_name";
        FB.API(query, HttpMethod.GET, GetInvitableFriendsCallback);    
    }

   private static void GetInvitableFriendsCallback(IGraphResult result)
    {      
        if (result.Error != null)
        {
            return;
        }
        object friends;

        if (result.ResultDictionary.TryGetValue("data", out friends))
        {
        }
    }
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
        }

    }
    /// <summary>
    /// The connect button is hidden before login starts; FBEventReceiver shows it again on
    /// LOGIN_FAILED.
    /// </summary>
    public void FBLogin()
    {
        FBUI.Instance.connectButton.SetActive(false);
        // Records in PlayerPrefs that the player has pressed login.
        PlayerPrefs.SetInt("FBLoginPressed", 1);
        FBManager.Instance.LogInFB();
    }

    /// <summary>
    /// FBEventReceiver answers LOGOUT by showing the connect button and clearing the friend rows.
    /// </summary>
    public void FBLogout()
    {
        FB.LogOut();
        FBManager.Instance.IsLoggedIn = false;
        FireFBEvent(FB_EVENTS.LOGOUT);
    }

    /// <summary>
    /// Walks the installed Android packages through JNI, so it works only on Android. Each package
    /// object is disposed after its name is read, and a match must be exact and ordinal.
    /// </summary>
    bool checkPackageAppIsPresent(string package)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject pm = ca.Call<AndroidJavaObject>("getPackageManager");

        AndroidJavaObject installedPackages = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int size = installedPackages.Call<int>("size");

        for (int i = 0; i < size; i++)
        {
            AndroidJavaObject jo = installedPackages.Call<AndroidJavaObject>("get", i);
            string javaString = jo.Get<string>("packageName");
            jo.Dispose();
            if (javaString.CompareTo(package) == 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Opens the page in the native app when its package is installed, and in the browser
    /// otherwise.
    /// </summary>
    public void FBLike()
    {
        if (checkPackageAppIsPresent("com.facebook.katana"))
        {
            Application.OpenURL("fb://page/100000000000000");
        }
        else
        {
            Application.OpenURL("https://www.facebook.com/ExampleGameStudio");
        }
    }

    public void ShareHighScoreOnFB()
    {
        FBManager.Instance.ShareScoreOnFB(delegate (bool success)
        {

            if (success)
            {

            }


        }, Stat.GetHighScore());
    }
    public void ShareScoreOnFB(int score)
    {
        FBManager.Instance.ShareScoreOnFB(delegate (bool success)
        {

            if (success)
            {

            }


        }, score);
    }
    public void Invite()
    {
        FBManager.Instance.InviteAppUsers();


    }

    public void InviteAppUsers()
    {
        FBManager.Instance.InviteAppUsers();
    }

    /// <summary>
    /// Nulling the lists first makes WaitForLoadScorePanel wait for the fresh QueryScores result
    /// rather than use the previous one.
    /// </summary>
    public void LoadScore()
    {

        FBManager.Instance.scoresList = null;
        FBManager.Instance.friendList = null;
        FBManager.Instance.QueryScores();
        StartCoroutine(WaitForLoadScorePanel());
        GetInvitableFriends();
    }

    public void SendScore(int score)
    {
        PublishPermission(score);

    }
    /// <summary>
    /// Polls once per frame; if scoresList is never set, the coroutine waits forever and the panel
    /// is never built.
    /// </summary>
    IEnumerator WaitForLoadScorePanel()
    {
        while (FBManager.Instance.scoresList == null)
            yield return null;
        LoadScorePanel();
    }

    /// <summary>
    /// True only when logged in and the player is not first; the rank is the one from the last
    /// LoadScorePanel.
    /// </summary>
    public bool isFightAvailable()
    {
        return  FB.IsLoggedIn && userRank > 1;
    }

    public void ShowFightUI(bool value)
    {
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount stays fixed during the loop and
    /// every index is valid.
    /// </summary>
    public void DeleteInfo()
    {
        for (int i = 0; i < FBUI.Instance.container.transform.childCount; i++)
        {
            Destroy(FBUI.Instance.container.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Rows with an empty score text stay empty, and the player's own row gets the localized word
    /// for "you".
    /// </summary>
    public void UpdateScoreLocalization()
    {
        FBUI.Instance.connectButton.transform.GetChild(0).GetComponent<Text>().text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.connect));
        for (int i = 0; i < FBUI.Instance.container.transform.childCount; i++)
        {
            DataFB dataFB = FBUI.Instance.container.transform.GetChild(i).GetComponent<DataFB>();
            if (dataFB.scoreText.text != string.Empty)
                dataFB.scoreText.text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.score)) + "    " + dataFB.score;
            if (dataFB.ID == FBManager.Instance.ID)
            {
                dataFB.userName.text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.you));
            }
        }
    }

    /// <summary>
    /// With 5 users and rank 1, halfValue is 2 and distance is 2*246*2 = 984. With rank 3 the
    /// distance is 0, so the container is centred.
    /// </summary>
    public void RepositionFriendList()
    {
        float halfValue = (userCount - 1) / 2f;
        float distance = (halfValue - (userRank - 1)) * 246 * 2;
        FBUI.Instance.container.transform.localPosition = new Vector3(distance, FBUI.Instance.container.transform.localPosition.y, 0);
    }

    /// <summary>
    /// Extends the list built by LoadScorePanel with friends who have no score entry, giving each a
    /// score of "0" and raising userCount. friendList must be set, because foreach over null
    /// throws.
    /// </summary>
    public void LoadFriends()
    {
        foreach (object score in FBManager.Instance.friendList)
        {
            var entry = (Dictionary<string, object>)score;
            string myName = entry["name"].ToString();
            string myID = entry["id"].ToString();
            if (scorePresent.ContainsKey(myID))
            {
                continue;
            }
            userCount++;
            FBPlayerData playerData = new FBPlayerData();
            playerData.id = myID;
            playerData.name = myName;
            playerData.score = "0";
            playerDataList.Add(playerData);
            scorePresent[myID] = playerData;
            if (!spriteList.ContainsKey(myID))
            {
  

                // counter goes up in picture callbacks, including failed ones, and for cached
                // sprites. FRIENDLIST_LOADED fires when that count reaches UserCount, after the loop
                // when every sprite was cached.
                FB.API(Util.GetPictureURL(myID, 128, 128), HttpMethod.GET,
                       delegate (IGraphResult pictureResult)
                       {
                           if (pictureResult.Error == null)
                           {
                               spriteList[myID] = Sprite.Create(pictureResult.Texture, new Rect(0, 0, 128, 128), Vector2.zero);
                               playerData.profilePic = spriteList[myID];
                           }
                           counter++;
                           if (counter == UserCount)
                           {
                               FireFBEvent(FB_EVENTS.FRIENDLIST_LOADED);
                           }

                       });
                

            }
            else
            {
                playerData.profilePic = spriteList[myID];
                counter++;
            }

        }
        if (counter == UserCount)
        {
            FireFBEvent(FB_EVENTS.FRIENDLIST_LOADED);
        }
    }
    /// <summary>
    /// Resets the counts and lists, then rebuilds one entry per score in scoresList order.
    /// </summary>
    public void LoadScorePanel()
    {
        userCount = 0;
        counter = 0;
        scorePresent.Clear();
        playerDataList.Clear();
        
        // scoresList must be non-null, which WaitForLoadScorePanel ensures.
        foreach (object score in FBManager.Instance.scoresList)
        {
            userCount++;
            var entry = (Dictionary<string, object>)score;
            var user = (Dictionary<string, object>)entry["user"];
            string myScore = entry["score"].ToString();
            string myName = user["name"].ToString();
            string myID = user["id"].ToString();
      

            FBPlayerData playerData = new FBPlayerData();
            playerData.id = myID;
            playerData.name = myName;
            playerData.score = myScore;
            playerDataList.Add(playerData);
            scorePresent[myID] = playerData;
            if (!spriteList.ContainsKey(myID))
            {
              

                FB.API(Util.GetPictureURL(myID, 128, 128), HttpMethod.GET,
                                  delegate (IGraphResult pictureResult)
                                  {
                                      if (pictureResult.Error == null)
                                      {
                                          spriteList[myID] = Sprite.Create(pictureResult.Texture, new Rect(0, 0, 128, 128), Vector2.zero);
                                          playerData.profilePic = spriteList[myID];
                                      }

                                      counter++;
                                      if (counter == UserCount)
                                      {
                                          FireFBEvent(FB_EVENTS.FRIENDLIST_LOADED);
                                      }
                                  });
            }
            else
            {
                playerData.profilePic = spriteList[myID];
                counter++;
            }
            // If the player's own id never appears, userRank keeps its previous value.
            if (myID == FBManager.Instance.ID)
            {
                userRank = userCount;

            }

        }
        // When every sprite was cached, no callback runs, so the event fires here. An empty
        // scoresList gives 0 == 0 and fires at once.
        if (counter == UserCount)
        {
            FireFBEvent(FB_EVENTS.FRIENDLIST_LOADED);
        }

    }
    public void Challenges()
    {
        // Passes null and 0 to RequestChallenge.
        FBManager.Instance.RequestChallenge(null, 0);
    }
    /// <summary>
    /// Returns silently when the player is logged out or the score is 0.
    /// </summary>
    public void PublishPermission(int score)
    {
        if (!Instance.IsLoggedIn)
            return;

        if (score == 0)
            return;

        myScore = score;
        // Sends at once when publish_actions is already granted. Otherwise it asks for it, and
        // PublishAuthCallBack sends the kept score.
        if (AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
        {
            FBManager.Instance.SendScore(score);
        }
        else
            FB.LogInWithPublishPermissions(new List<string> { "publish_actions" }, PublishAuthCallBack);
    }
    /// <summary>
    /// On error nothing is sent and myScore stays as it was.
    /// </summary>
    void PublishAuthCallBack(ILoginResult result)
    {
        if (result.Error != null)
        {
        }
        else
        {
            FBManager.Instance.SendScore(myScore);         
        }
    }
}
