/*
 * Holds tuning data as an asset: difficulty pattern tables per game mode, score weights and the
 * help threshold. `Instance` loads the asset named "GamePlayData" from Resources on first use and
 * caches it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GamePlayData", menuName = "GameData/GamePlayData", order = 1)]
public class GamePlayData : ScriptableObject{
    private static GamePlayData mInstance = null;

    public static GamePlayData Instance {
        get
        {
            if (mInstance == null)
            {
                // The `as` cast gives null if the asset is missing or of another type, and then
                // the next access tries again.
                mInstance = Resources.Load("GamePlayData") as GamePlayData;

            }
            return mInstance;
        }
    }

    /// <summary>
    /// Indexed by `(int)PlatformPatternDifficulty` in `GamePlayManager.OnNewPlatformPlaced`.
    /// </summary>
    public PlatformDifficulty[] patternsByDifficulty;
    public ZigZagPlatformDifficulty[] patternsByDifficultyZigZag;

    //Score dependent parameters
    public float toppleScoreMultiplier;
    /// <summary>
    /// Weights summed in `ScoreInfo.GetScore`.
    /// </summary>
    public float collectableMultiplier;
    public float perfectStopMultiplier;

    //Help stuff
    public int failsToShowHelpAt = 5;
}
