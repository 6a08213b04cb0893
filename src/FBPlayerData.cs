/*
 * A leaderboard entry: player id, name, score text and picture.
 */
using UnityEngine;

public class FBPlayerData
{
    public string id;
    public string name;
    public string score;
    public Sprite profilePic;
}
