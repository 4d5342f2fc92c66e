/*
 * Counts topples, collected items and perfect stops for one run. The score is worked out on demand
 * as a weighted sum using the `GamePlayData` weights, and each counter event sends the new score
 * to `onScoreUpdated`.
 */
using UnityEngine;

public class ScoreInfo {
    private int stickTopples = 0;
    private int collections = 0;
    private int perfectStops = 0;

    private int multiplier = 1;

    public System.Action<int> onScoreUpdated;

    public int GetScore()
    {
        // The cast drops the fraction: 3 topples at 1.5 plus 1 item at 2 gives 6.5, which becomes
        // 6.
        return (int)(
            stickTopples * GamePlayData.Instance.toppleScoreMultiplier + 
            collections * GamePlayData.Instance.collectableMultiplier + 
            perfectStops * GamePlayData.Instance.perfectStopMultiplier
            );
    }

    public int GetCollections()
    {
        return collections;
    }

    public void OnTopple()
    {
        stickTopples++;

        int currentScore = GetScore();
        if (onScoreUpdated != null)
        {
            onScoreUpdated(currentScore);
        }
    }

    public void OnCollected()
    {
        collections++;

        int currentScore = GetScore();
        if (onScoreUpdated != null)
        {
            onScoreUpdated(currentScore);
        }
        // Each item also adds a gem to the saved total, which `Reset` does not clear.
        PlayerPrefsManager.Gems += 1;
		UIManager.Instance.playScreen.UpdateGems(collections);
    }

    public void OnPerfect()
    {
        perfectStops++;
        int currentScore = GetScore();
        if (onScoreUpdated != null)
        {
            onScoreUpdated(currentScore);
        }
       
    }

    /// <summary>
    /// Doesn't raise `onScoreUpdated`, so the shown score changes only at the next event or an
    /// explicit update.
    /// </summary>
    public void Reset()
    {
        stickTopples = 0;
        collections = 0;
        multiplier = 0;
        perfectStops = 0;
    }

}
