using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIManager : Singleton<UIManager>
{
    [Header("Screens")]
    public GameObject[] screens;    ///stores screens
    public HomeScreen homeScreen;   ///stores home screen
    public PlayScreen playScreen;   ///stores play screen
    public GameOverScreen gameOverScreen;   ///stores GameOver screen
    public GameObject tutorialScreen;   ///stors tutorial screen
    public GameObject infoScreen;   ///stores options screen

    [Space(10)]
    public Animator tapFinger;  ///Tap finger animation controller

    public Camera UICam;    ///Camera that's rendering the UI
    GameScreens currentlyActiveScreen;  ///state of currently active screen
    RectTransform tapFingerTrans;    ///Rectransform of the "tapFinger" gameobject
  

    void OnEnable() 
    {
        // Cached on enable, so the finger cannot be shown before this object is enabled.
        tapFingerTrans = tapFinger.GetComponent<RectTransform>();
    }


    ///<summary>
    /// hides all screens and shows the current screen depending upon the parameter specified
    ///<summary>
    public void ShowScreen(GameScreens screen) 
    {
        for (int i = 0; i < screens.Length; i++)
        {
            // The screens array is indexed by the GameScreens value, so its order must match the
            // enum.
            screens[i].SetActive(i == (int)screen);
        }

        currentlyActiveScreen = screen;
    }

    ///<summary>
    /// shows "tap" animation finger on UI
    ///</summary>
    public void ShowFingerAnimationOnTap(Vector3 worldPos) 
    {
        // The point is lifted 0.75 units, projected through the main camera to the viewport, then
        // back out through the UI camera so the finger lies over the stick.
        tapFingerTrans.position = UICam.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(worldPos + Vector3.up * 0.75f)); ///converts world space to screen space
        tapFinger.gameObject.SetActive(true);

        // The finger hides after the first clip's length, so the controller needs at least one
        // clip.
        Invoke(nameof(SetTapFingerInactive), tapFinger.runtimeAnimatorController.animationClips[0].length);   ///length of tap animation clip
    }

    ///<summary>
    /// hides the "tap" animation finger
    ///</summary>
    void SetTapFingerInactive() 
    {
        tapFinger.gameObject.SetActive(false);
    }

    ///<summary>
    /// shows "Perfect!" animation in playScreen
    ///</summary>
    public void ShowPerfectAnimation() 
    {
        playScreen.RunPerfectAnimation();
    }

    ///<summary>
    /// shows tutorial over gamplay
    /// @params
    /// show = sets whether tutorial is shown or not
    ///</summary>
    public void ShowTutorial(bool show = true) 
    {
        // StartTutorial runs even when show is false, as from Reset.
        TutorialManager.Instance.StartTutorial();
        tutorialScreen.SetActive(show);
    }

    ///<summary>
    /// resets screen
    ///</summary>
    public void Reset() 
    {
        SetTapFingerInactive();

        playScreen.Reset();
        ShowTutorial(false);
    }
}
