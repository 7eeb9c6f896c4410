using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of a leaderboard tab.
/// </summary>
public class LeaderboardItem : MonoBehaviour
{
    public Text Id;
    public Text PlayerName;
    public Text PlayerScore;
}
