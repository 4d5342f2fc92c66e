using UnityEngine;
using UnityEngine.UI;

public class HomeScreen : MonoBehaviour 
{

    public Text bestScoreLabel;   ///Best Score printed on UI
    public Text gemsLabel;    ///Gems printed on UI
    public Image soundIcon;
    public Sprite soundOnIcon;
    public Sprite soundOffIcon;

    private void OnEnable()
    {
        // This refreshes on every enable, and Start refreshes again on first load.
        UpdateInfo();
    }

    private void Start()
    {
        UpdateInfo();
    }
    ///<summary>
    /// user wants to start gameplay
    ///</summary>
    public void OnStartClicked()
    {
        GamePlayManager.Instance.StartGame();    //calls the Singleton of GamePlayManager, which manages start game involvment
        
    }

    ///<summary>
    /// user wants to play tutorial
    ///</summary>
    public void OnHelpClicked()
    {
        // The flag is set before the overlay is shown.
        GamePlayManager.Instance.showTutorial = true;
        UIManager.Instance.ShowTutorial(true);

    }

    ///<summary>
    /// user wants to see leaderboards
    ///</summary>
    public void OnLeaderboardClicked()
    {
        GamePlayManager.Instance.gamePlayServices.OnShowLeaderBoard();
    }

    ///<summary>
    /// user wants to turn sound on/off
    ///</summary>
    public void OnSoundClicked()
    {
        AudioManager.instance.TurnSoundOn(!AudioManager.instance.isSoundOn);
        // The icon follows the sound state read after toggling.
        soundIcon.sprite = AudioManager.instance.isSoundOn? soundOnIcon : soundOffIcon;
    }

    public void OnThemeSwitcherClicked() 
    {
        ThemeData.Instance.ShuffleThemes();
    }

    public void OnInfoClicked() 
    {
        UIManager.Instance.ShowScreen(GameScreens.info);
    }

    ///<summary>
    /// user wants to check options
    ///</summary>
    public void OnOptionsClicked()
    {
        UIManager.Instance.ShowScreen(GameScreens.options);
    }
    
    ///<summary>
    /// updates homeScreen on UI
    ///</summary>
    public void UpdateInfo()
    {
        bestScoreLabel.text = PlayerPrefsManager.BestScore.ToString();
        gemsLabel.text = PlayerPrefsManager.Gems.ToString();
        soundIcon.sprite = PlayerPrefsManager.IsSoundOn ? soundOnIcon : soundOffIcon;

        // Themes are shuffled on every refresh, so each enable or start changes the theme.
        OnThemeSwitcherClicked();
    }
    
	void Update()
	{

	}
}
