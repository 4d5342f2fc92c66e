/*
 * Runs the game flow. `Start` wires platform placement, score updates and swipes into this class,
 * shows the home screen and picks the first ad point. `StartGame` either starts the tutorial or
 * resets every subsystem and begins zigzag play. Stick events come in from outside and go either
 * to the tutorial or to scoring, help and game over; a fall schedules `OnGameOver` one second
 * later. `gameState` gates scoring and taps, and `currentGameMode` diverts events while in the
 * tutorial. Pressing back twice within one second quits.
 */
using UnityEngine;
using UnityEngine.Events;

public class GamePlayManager : Singleton<GamePlayManager> {

    public StickController stickController;
    public SwipeCalibrator swipeCalibrator;
    public GPGDemo gamePlayServices;

    GameState _gameState;
    public ScoreInfo GameScore;
    PlatformPatternDifficulty difficulty;
    public PlatformPatternDifficulty Difficulty {
        get
        {
            return difficulty;
        }
        set
        {
            difficulty = value;
        }
    }

    /// <summary>
    /// Set to playing by `StartGame` and `ResetToContinue`, and set back to none by `Reset` and a
    /// non-tutorial `OnGameOver`.
    /// </summary>
    public GameState gameState
    {
        get
        {
            return _gameState;
        }
        set
        {
            _gameState = value;
        }
    }

    public bool showTutorial;
    bool backPressedOnce;
    bool isGameOver;
    /// <summary>
    /// Set once the fail streak reaches the threshold and cleared by any erect; the play screen
    /// shows it at the next `StartGame`.
    /// </summary>
    bool showHelp;
    /// <summary>
    /// Game overs since the last erect, tutorial falls included.
    /// </summary>
    int consecutiveFails = 0;
    /// <summary>
    /// Continues in the current run; the game over screen gets this plus one.
    /// </summary>
    int timesContinued = 0;

    int timesPlayedThisSession = 0;
    /// <summary>
    /// The `timesPlayedThisSession` value at which game over shows an interstitial ad.
    /// </summary>
    int whenToShowAd;

    public GameMode currentGameMode;

    #region Initialisation
	// Use this for initialization
	void Start () {
        GameScore = new ScoreInfo();
        // Loads the cached best score before any `CheckForHighScore` compares against it.
        PlayerPrefsManager.SetLocalValues();
        AudioManager.instance.PlayBGLevelMusic();
        UIManager.Instance.ShowScreen(GameScreens.home);
        
        PlatformManagerOptimized.Instance.onPlatformPlaced += OnNewPlatformPlaced;
        GameScore.onScoreUpdated += UIManager.Instance.playScreen.UpdateScoreOnUI;
        swipeCalibrator.onUserSwiped += OnUserSwiped;

        SetGameMode(GameMode.zigzag);
        
        consecutiveFails = 0;
        timesPlayedThisSession = 0;
        // `Random.Range` on ints excludes the upper bound: with min 3 and max 6, the first ad
        // comes after the 3rd, 4th or 5th started game.
        whenToShowAd = timesPlayedThisSession + Random.Range(MiscData.Instance.minDeathsToShowAdAt, MiscData.Instance.maxDeathsToShowAdAt);
    }

    /// <summary>
    /// Puts every subsystem back to its pre-game state and sends the camera back to its home pose;
    /// the score is cleared as well.
    /// </summary>
    public void Reset()
    {
        TutorialManager.Instance.Reset();
        stickController.ResetToStart();
        UIManager.Instance.Reset();
        GameScore.Reset();
        gameState = GameState.none;
        CameraManager.Instance.ReturnCamera();
        PlatformManagerOptimized.Instance.Reset();
        timesContinued = 0;
    }

    /// <summary>
    /// Resumes the same run, keeping the score, and only refreshes the score and gem display.
    /// </summary>
    public void ResetToContinue() {
        stickController.Reset();
        stickController.SetReady(true);
        isGameOver = false;
        gameState = GameState.playing;
        UIManager.Instance.ShowScreen(GameScreens.play);
        UIManager.Instance.playScreen.UpdateScoreOnUI(GameScore.GetScore());
		UIManager.Instance.playScreen.UpdateGems(GameScore.GetCollections());

        timesContinued++;
    }

    

	#endregion

    #region GameFlow

    

    public void StartGame()
    {
        // The tutorial path leaves `gameState` and the play counter alone, and `TutorialManager`
        // drives it from there.
        if (!PlayerPrefsManager.HasPlayedTutorial || showTutorial)
        {
            UIManager.Instance.ShowTutorial(true);
            TutorialManager.Instance.StartTutorial();
        }
        else
        {
            SetGameMode(GameMode.zigzag);
            Reset();
            // Set after `Reset` so each new run climbs again from `Level0`.
            Difficulty = PlatformPatternDifficulty.Level0;
            isGameOver = false;
            UIManager.Instance.ShowScreen(GameScreens.play);
            stickController.SetReady(true);
            gameState = GameState.playing;

            PlatformManagerOptimized.Instance.HandleGameStart();

            UIManager.Instance.playScreen.ShowHelp(showHelp);
            // Counts only non-tutorial starts; continues don't add to it.
            timesPlayedThisSession++;
        }

    }

    public void SetGameMode(GameMode mode)
    {
        currentGameMode = mode;
    }

    #endregion

    #region GameEvents
    public void OnGameOver()
    {
        if (gameState != GameState.playing)
            return;

        // Only a pending game over is dropped; the back-button reset stays.
        CancelInvoke("OnGameOver");
       
        consecutiveFails++;
        // Uses `==`, so help turns on exactly at the threshold and stays on until an erect clears
        // it.
        if (consecutiveFails == GamePlayData.Instance.failsToShowHelpAt)
        {
            showHelp = true;
        }

        // Tutorial falls raise the fail streak but show no game over and leave the state as it is.
        if(currentGameMode == GameMode.tutorial)
        {
            TutorialManager.Instance.OnStickFall();
            return;
        }

        isGameOver = true;
        gameState = GameState.none;
        UIManager.Instance.ShowScreen(GameScreens.gameOver);
        int score = GameScore.GetScore();
        // Posts to the leaderboard only on a new best, which `CheckForHighScore` also saves.
        if (PlayerPrefsManager.CheckForHighScore(score))
        {
            gamePlayServices.OnAddScoreToLeaderBoard(score);
        }
        UIManager.Instance.gameOverScreen.UpdateInfo(GameScore, timesContinued + 1);

        // Continues don't change the play count, so the target is pushed ahead after showing,
        // letting one count trigger at most one ad.
        if(timesPlayedThisSession == whenToShowAd)
        {
            GoogleMobileAdsManager.Instance.ShowInterstitial();
            whenToShowAd = timesPlayedThisSession + Random.Range(MiscData.Instance.minDeathsToShowAdAt, MiscData.Instance.maxDeathsToShowAdAt);
        }
    }

    public void OnStickFall()
    {
        // Cancels first, so any fall clears a pending game over, even when not playing.
        CancelInvoke("OnGameOver");

        if (gameState != GameState.playing)
            return;

        // The one-second delay lets another fall reset the timer; `OnGameOver` checks the state
        // again when it runs.
        Invoke("OnGameOver", 1.0f);

    }

    public void OnStickTopple()
    {
        if(currentGameMode == GameMode.tutorial)
        {
            TutorialManager.Instance.OnStickTopple();
            return;
        }

        if (gameState == GameState.playing)
        {
            GameScore.OnTopple();
        }
    }

    public void OnStickErect()
    {

        if(currentGameMode == GameMode.tutorial)
        {
            TutorialManager.Instance.OnStickErect();
        }

        consecutiveFails = 0;
        showHelp = false;
        UIManager.Instance.playScreen.ShowHelp(false);
    }

    public void OnPerfectTap()
    {
        UIManager.Instance.ShowPerfectAnimation();
        // The animation plays in any state, but the score changes only while playing.
        if (gameState == GameState.playing)
        {
            GameScore.OnPerfect();
        }
    }

    /// <summary>
    /// Called through `onPlatformPlaced` with the number of platforms placed so far.
    /// </summary>
    public void OnNewPlatformPlaced(int platformCount)
    {
        if (currentGameMode == GameMode.tutorial)
        {
            return;
        }
        // `Level2` is the ceiling, so there is no table lookup beyond it.
        if(Difficulty == PlatformPatternDifficulty.Level2)
        {
            return;
        }

        if (currentGameMode == GameMode.normal)
        {
            // Example: a threshold of 10 at index 0 moves the 10th platform to `Level1`, and later
            // platforms are checked against index 1.
            if (platformCount >= GamePlayData.Instance.patternsByDifficulty[(int)Difficulty].platformCountThreshold)
            {
                Difficulty++;
            }
        }
        else if (currentGameMode == GameMode.zigzag)
        {
            if (platformCount >= GamePlayData.Instance.patternsByDifficultyZigZag[(int)Difficulty].platformCountThreshold)
            {
                Difficulty++;
            }
        }
    }
    #endregion

    #region Inputs

    /// <summary>
    /// Outside the tutorial, swipes go to the stick whatever the game state is.
    /// </summary>
    private void OnUserSwiped(float speed, Vector2 dir)
    {
        if (currentGameMode == GameMode.tutorial)
            return;

        stickController.OnUserSwiped(speed, dir);
    }

    void OnUserTapped()
    {
        if (gameState != GameState.playing)
            return;
        if (currentGameMode == GameMode.tutorial)
            return;
        stickController.OnUserTapped();
    }

    public void OnBackButtonPressed()
    {
        if (currentGameMode == GameMode.tutorial)
        {
            SetGameMode(GameMode.zigzag);
            showTutorial = false;
            GamePlayManager.Instance.Reset();
            UIManager.Instance.ShowScreen(GameScreens.home);
        }
        else
        {
            Toast.Instance.ShowText("Press Again To Quit");
            backPressedOnce = true;
            // Opens a one-second window in which a second Escape quits.
            Invoke("ResetBackButtonAction", 1.0f);
        }
    }

    private void ResetBackButtonAction()
    {
        backPressedOnce = false;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && gameState == GameState.playing)
        {
            OnUserTapped();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (backPressedOnce)
            {
                Application.Quit();
                
            }
            else {
                OnBackButtonPressed();
            }
        }


    }
	#endregion
}
