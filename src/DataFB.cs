/*
 * One leaderboard row: its player id, score and the UI showing them.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataFB : MonoBehaviour
{
    public string ID;
    public string score;
    public Text userName;
    public Text scoreText;
    public Image picture;
}
