// Stand-in for the Google Play Games leaderboard (a sign-in service): scores are kept in memory and the leaderboard is written to the log.
using System.Collections.Generic;
using UnityEngine;

public class GPGDemo : MonoBehaviour
{
    private readonly List<int> scores = new List<int>();

    public void OnAddScoreToLeaderBoard(int score)
    {
        scores.Add(score);
        Debug.Log("Leaderboard: score " + score + " posted");
    }

    public void OnShowLeaderBoard()
    {
        List<int> best = new List<int>(scores);
        best.Sort((a, b) => b.CompareTo(a));
        Debug.Log("Leaderboard: " + (best.Count > 0 ? string.Join(", ", best) : "no scores"));
    }
}
