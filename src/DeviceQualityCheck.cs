using UnityEngine;

/// <summary>
/// Applies the graphics quality level and keeps it in PlayerPrefsManager.SelectedQualityLevel; the
/// saved level is applied again at start.
/// </summary>
public class DeviceQualityCheck : MonoBehaviour
{
    void Start()
    {
        if (PlayerPrefsManager.SelectedQualityLevel != QualityLevel.none)
        {
            SetQualityLevel(PlayerPrefsManager.SelectedQualityLevel);
        }
    }

    public static void SetQualityLevel(QualityLevel level)
    {
        QualitySettings.SetQualityLevel((int)level);
        PlayerPrefsManager.SelectedQualityLevel = level;
    }
}
