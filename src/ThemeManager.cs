/*
 * ThemeInfo holds a named set of UI, ground and platform colours, serializable for editing in the
 * Inspector.
 */
using UnityEngine;

[System.Serializable]
public class ThemeInfo
{
    public string Name;
    public Color UIBaseColor;
    public Color UIIconColor;
    public Color GroundColor;
    public Color PlatformsColor;
}

public class ThemeManager : MonoBehaviour
{
    void Start()
    {
        
    }
}
