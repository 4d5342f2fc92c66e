using UnityEngine;

/// <summary>
/// Loaded lazily from a Resources asset named "ThemeData"; Instance is null if that asset is
/// absent.
/// </summary>
[CreateAssetMenu(fileName = "ThemeData", menuName = "GameData/ThemeData", order = 1)]
public class ThemeData : ScriptableObject
{
    private static ThemeData mInstance = null;

    public static ThemeData Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = Resources.Load("ThemeData") as ThemeData;
            }
            return mInstance;
        }
    }

    public ThemeInfo[] themes;

    /// <summary>
    /// Picks a theme other than the last selected one (when there is more than one), saves its
    /// index and applies its colours as global shader values.
    /// </summary>
    public void ShuffleThemes()
    {
        int index = 0;
        if (themes.Length > 1)
        {
            do
            {
                index = Random.Range(0, themes.Length);
            }
            while (index == PlayerPrefsManager.LastSelectedTheme);
        }

        PlayerPrefsManager.LastSelectedTheme = index;

        ThemeInfo theme = themes[index];
        Shader.SetGlobalColor(Shader.PropertyToID("_UIBaseColor"), theme.UIBaseColor);
        Shader.SetGlobalColor(Shader.PropertyToID("_UIIconColor"), theme.UIIconColor);
        Shader.SetGlobalColor(Shader.PropertyToID("_GroundColor"), theme.GroundColor);
        Shader.SetGlobalColor(Shader.PropertyToID("_PlatformsColor"), theme.PlatformsColor);

        Debug.Log("Theme " + theme.Name);
    }
}
