/*
 * Wraps PlayerPrefs for gems, best score, the tutorial flag, theme, sound and quality, and gives a
 * default when a key is missing. The static `gems` and `bestScore` caches are filled by
 * `SetLocalValues`. `CheckForHighScore` compares against the cached best, so `SetLocalValues` must
 * run first, as `GamePlayManager.Start` does.
 */
using UnityEngine;

public class PlayerPrefsManager {

    static int gems = 0;
    static int bestScore = 0;

    public static void SetLocalValues()
    {
        gems = PlayerPrefsManager.Gems;
        bestScore = PlayerPrefsManager.BestScore;
    }

    public static int Gems
    {
        get
        {
            if (!PlayerPrefs.HasKey("Gems"))
            {
                // Writes 0 so the key exists from then on.
                Gems = 0;
            }
                
            return PlayerPrefs.GetInt("Gems");
        }
        set
        {
            PlayerPrefs.SetInt("Gems", value);
        }
    }

    public static int BestScore
    {
        get
        {
            if (!PlayerPrefs.HasKey("BestScore"))
            {
                // A missing key is stored as 0 and returned as 0.
                BestScore = 0;
                return 0;
            }
            return PlayerPrefs.GetInt("BestScore");
        }
        set
        {
            PlayerPrefs.SetInt("BestScore", value);
        }
    }

    public static bool CheckForHighScore(int score)
    {
        // Strictly greater: with a best of 120, a score of 120 returns false.
        if (score > bestScore)
        {
            BestScore = score;
            // Refreshes the caches so the next comparison uses the new best.
            SetLocalValues();
            return true;
        }
        return false;
    }

    public static bool HasPlayedTutorial
    {
        get
        {
            if (!PlayerPrefs.HasKey("HasPlayedTutorial"))
                return false;
            // Any stored value other than 1 reads as false.
            return PlayerPrefs.GetInt("HasPlayedTutorial") == 1;
        }
        set
        {
            PlayerPrefs.SetInt("HasPlayedTutorial", value ? 1 : 0);
        }
    }

    public static int LastSelectedTheme
    {
        get
        {
            if (!PlayerPrefs.HasKey("LastSelectedTheme"))
                return 0;
            return PlayerPrefs.GetInt("LastSelectedTheme");
        }
        set
        {
            PlayerPrefs.SetInt("LastSelectedTheme", value);
        }
    }

    public static bool IsSoundOn
    {
        get
        {
            // A missing key reads as an empty string and so counts as on; only the exact "false"
            // means off.
            return PlayerPrefs.GetString("IsSoundOn") != "false";
        }
        set
        {
            PlayerPrefs.SetString("IsSoundOn", value ? "true" : "false");
        }
    }

    public static QualityLevel SelectedQualityLevel
    {
        get
        {
            if (!PlayerPrefs.HasKey("SelectedQualityLevel"))
                return QualityLevel.none;

            // The stored int is cast back without a range check; `none` is returned when the key
            // is missing.
            return (QualityLevel)PlayerPrefs.GetInt("SelectedQualityLevel");
        }
        set
        {
            PlayerPrefs.SetInt("SelectedQualityLevel", (int)value);
        }
    }
}
