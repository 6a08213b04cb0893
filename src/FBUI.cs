/*
 * Fills the leaderboard container with one copy of the row template per entry of FBActionHandler's
 * playerDataList, once logged in with a scores reply; Instance is whichever FBUI woke last.
 */
using FBIntegration;
using UnityEngine;

public class FBUI : MonoBehaviour
{
    public static FBUI Instance;

    public GameObject loadingIcon;
    public GameObject connectButton;
    public GameObject container;
    public GameObject rowPrefab;

    void Awake()
    {
        Instance = this;
    }

    public void ShowFriends()
    {
        FBActionHandler handler = FBActionHandler.Instance;
        if (!FBManager.Instance.IsLoggedIn || FBManager.Instance.scoresList == null)
        {
            return;
        }
        // LoadFriends appends the friends with no score after the scored players.
        int scored = FBManager.Instance.scoresList.Count;
        if (FBManager.Instance.friendList != null)
        {
            handler.LoadFriends();
        }
        handler.DeleteInfo();
        for (int i = 0; i < handler.playerDataList.Count; i++)
        {
            FBPlayerData player = handler.playerDataList[i];
            DataFB row = Instantiate(rowPrefab, container.transform).GetComponent<DataFB>();
            row.ID = player.id;
            row.score = player.score;
            row.userName.text = player.name;
            row.scoreText.text = i < scored ? player.score : "";
            row.picture.sprite = player.profilePic;
        }
        handler.UpdateScoreLocalization();
        handler.RepositionFriendList();
        loadingIcon.SetActive(false);
    }
}
