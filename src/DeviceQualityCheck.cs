using UnityEngine;

/// <summary>
/// Applies the graphics quality level and keeps it in PlayerPrefsManager.SelecteQualityLevel; the
/// saved level is applied again at start.
/// </summary>
public class DeviceQualityCheck : MonoBehaviour
{
    void Start()
    {
        if (PlayerPrefsManager.SelecteQualityLevel != QualityLevel.none)
        {
            SetQualityLevel(PlayerPrefsManager.SelecteQualityLevel);
        }
    }

    public static void SetQualityLevel(QualityLevel level)
    {
        QualitySettings.SetQualityLevel((int)level);
        PlayerPrefsManager.SelecteQualityLevel = level;
    }
}
