/*
 * Checks the Facebook integration against the fake graph loaded from graph.json. It covers login,
 * the leaderboard rows under FBUI's container, gifts delivered as app requests, score publishing,
 * sharing, liking and the connection check. Commands are text lines such as "FB FBLogin" passed to
 * Program.Run. Board flattens the leaderboard into comma-joined name=score pairs so that a whole
 * board can be compared in one assert.
 */
using Facebook.Unity;
using Notification;
using UnityEngine;
using Xunit;

public class SocialTests : TestBase
{
    [Fact]
    public void LoginBuildsTheLeaderboardAReloadFromCacheReportsItLoadedAndLogoutClearsIt()
    {
        Login();
        // Rows come highest score first, and Dev's row has an empty score text.
        Assert.Equal("Ben=Score    42,You=Score    17,Cleo=Score    9,Dev=", Board());
        Assert.Equal(246f, FBUI.Instance.container.transform.localPosition.x);
        Assert.True(FBActionHandler.Instance.isFightAvailable());
        int loaded = 0;
        // Only FRIENDLIST_LOADED events are counted. The handler is removed before the asserts so
        // it does not stay on the static event after this test.
        FBActionHandler.FBEventHandler count = e => loaded += e == FB_EVENTS.FRIENDLIST_LOADED ? 1 : 0;
        FBActionHandler.fbEventHandler += count;
        Cmd("FB LoadScore");
        Engine.Run(2f);
        FBActionHandler.fbEventHandler -= count;
        Assert.True(loaded > 0);
        // Logout empties the container and shows the connect button again within one step.
        Cmd("FB FBLogout");
        Engine.Step();
        Assert.Equal("", Board());
        Assert.True(FBUI.Instance.connectButton.activeSelf);
    }

    [Fact]
    public void LoginPressedBeforeIsRestoredOnceTheSdkIsReady()
    {
        // With the login flag already stored, the boot restores the session without any command.
        // The second boot after Engine.Reset logs in by command and expects the 25-star gift to be
        // credited.
        PlayerPrefs.SetInt("FBLoginPressed", 1);
        Engine.Run(2f);
        Assert.StartsWith("Ben=Score    42,You=", Board());
        Engine.Reset();
        Scenes.Boot(Graph, 7);
        Cmd("FB FBLogin");
        Engine.Run(2f);
        Assert.Equal(25, Balance);
    }

    [Fact]
    public void PendingGiftShowsTheNotificationCreditsAndIsDeleted()
    {
        Login();
        Assert.True(GiftNotification.Instance.panel.activeSelf);
        Assert.Equal("Ben", GiftNotification.Instance.fromName.text);
        Assert.Equal("25", GiftNotification.Instance.amount.text);
        Assert.Equal(25, Balance);
        // Fetching requests again after the gift leaves the balance at 25, because the request was
        // deleted when it was credited.
        Cmd("FB GetRequests");
        Engine.Run(1f);
        Assert.Equal(25, Balance);
    }

    [Fact]
    public void OfflineConnectionCheckOpensTheErrorPopup()
    {
        Cmd("FB CheckFBConnection");
        Assert.False(Notify.Instance.popup.activeSelf);
        // The "offline" command switches the connection state, so the same check that showed
        // nothing now opens the popup.
        Cmd("offline");
        Cmd("FB CheckFBConnection");
        Assert.True(Notify.Instance.popup.activeSelf);
        Assert.Equal("Oops!", Notify.Instance.title.text);
    }

    [Fact]
    public void SendScoreAsksForPublishThenSendsAndSendsAtOnceWhenGranted()
    {
        Login();
        // The first send lacks publish_actions. It asks for that permission, gets it within 0.5 s,
        // and the score of 50 then puts You first.
        Cmd("FB SendScore 50");
        Engine.Run(0.5f);
        Assert.Contains("publish_actions", AccessToken.CurrentAccessToken.Permissions);
        Cmd("FB LoadScore");
        Engine.Run(2f);
        Assert.StartsWith("You=Score    50,Ben", Board());
        // With the permission held, the send goes out at once, with no frames run before
        // LoadScore.
        Cmd("FB SendScore 60");
        Cmd("FB LoadScore");
        Engine.Run(2f);
        Assert.StartsWith("You=Score    60,Ben", Board());
    }

    [Fact]
    public void ShareInviteAndChallengeReportTheirEvents()
    {
        PlayerPrefs.SetInt("HIGH_SCORE", 5);
        // The share text is built from the stored HIGH_SCORE of 5.
        Cmd("FB ShareHighScoreOnFB");
        Cmd("FB Invite");
        Cmd("FB Challenges");
        Engine.Run(0.1f);
        Assert.Contains("Share dialog: https://fb.me/hammer I scored 5!", Printed);
        Assert.Contains("Analytics: Facebook_Invited", Printed);
        Assert.Contains("Analytics: Facebook_Challenged", Printed);
    }

    [Fact]
    public void LikeOpensTheAppPageWhenInstalledElseTheWebPage()
    {
        Cmd("FB FBLike");
        Assert.Contains("Open URL: https://www.facebook.com/", Printed);
        Assert.DoesNotContain("fb://", Printed);
        Cmd("app com.facebook.katana");
        Cmd("FB FBLike");
        Assert.Contains("Open URL: fb://page/", Printed);
    }

    [Fact]
    public void FriendsAlreadyOnTheBoardAreNotAddedAgain()
    {
        Login();
        // GetFriends after login adds no rows for friends already on the board.
        Cmd("FB GetFriends");
        Engine.Run(1.5f);
        Assert.Equal("Ben=Score    42,You=Score    17,Cleo=Score    9,Dev=", Board());
    }

    [Fact]
    public void FriendsBeforeLoginLeaveTheBoardEmptyAndTwoLoginsBuildOneBoardAndCreditTheGiftOnce()
    {
        Engine.Run(0.1f);
        // Before login, LoadScore and GetFriends leave the board empty. Two logins in a row then
        // build one board and credit the gift only once.
        Cmd("FB LoadScore");
        Cmd("FB GetFriends");
        Engine.Run(1.5f);
        Assert.Equal("", Board());
        Cmd("FB FBLogin");
        Cmd("FB FBLogin");
        Engine.Run(2f);
        Assert.Equal("Ben=Score    42,You=Score    17,Cleo=Score    9,Dev=", Board());
        Assert.Equal(25, Balance);
    }

    [Fact]
    public void RequestWithoutAnObjectIsOnlyDeleted()
    {
        // Removing the request's object field leaves a request with no gift. It shows no
        // notification and credits nothing, but it is still deleted, so apprequests returns an
        // empty data list.
        FB.LoadGraph(Graph.Replace(", \"object\": {\"id\": \"555\", \"type\": \"gift\"}", ""));
        Login();
        Assert.False(GiftNotification.Instance.panel.activeSelf);
        Assert.Equal(0, Balance);
        string left = null;
        FB.API("/me/apprequests", HttpMethod.GET, r => left = r.RawResult);
        Engine.Step();
        Assert.Equal("{\"data\":[]}", left);
    }
}
