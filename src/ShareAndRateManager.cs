using UnityEngine;

/// <summary>
/// Opens the share link and the store page of this app, both built from Application.identifier.
/// </summary>
public class ShareAndRateManager : MonoBehaviour
{
    public static ShareAndRateManager instance;

    void Awake()
    {
        instance = this;
    }

    ///<summary>
    /// opens a share link that carries the store page
    ///</summary>
    public void Share()
    {
        string storePage = "https://play.google.com/store/apps/details?id=" + Application.identifier;
        Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + System.Uri.EscapeDataString(storePage));
    }

    ///<summary>
    /// opens the store page to rate the game
    ///</summary>
    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
}
