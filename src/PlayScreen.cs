using UnityEngine;
using UnityEngine.UI;

///<summary>
/// Manages all UI operations on PlayScreen screen (gameplay screen)
///</summary> 
public class PlayScreen : MonoBehaviour
{
    public Text gameScore;  ///Text representation of gameplay score
    public Text gameGems;   ///Text representation of gameplay gems

    public GameObject helpObj;  ///help image object overlapping gameplay to show tutorial

    public GameObject newBestIndicator; ///new Best score indicator

    public Animator perfectAnimator; ///animator to animate Perfect animation on UI

    public Animator helpAnimator;   ///animator to animate tutotial overlay  

    bool hasPassedHighScore;

    private void OnEnable() 
    {
        // The score, gems and new-best indicator are cleared each time the play screen is enabled.
        Reset();        ///resets the UI on enable
    }

    ///<summary>
    /// updates the score on UI
    ///</summary>
    public void UpdateScoreOnUI(int score) 
    {   
        gameScore.text = score.ToString();

        // The flag keeps the new-best indicator from being raised again for later scores in the
        // same run. Only game over saves the best.
        if (!hasPassedHighScore && score > PlayerPrefsManager.BestScore)
            ShowNewBestScore();
    }
    
    ///<summary>
    /// updates gems on UI
    ///</summary>
    public void UpdateGems(int gems) 
    {
        gameGems.text = gems.ToString();
    }

    ///<summary>
    /// shows tutorial to how to play the game by overlaying on gameplay
    ///</summary>
    public void ShowHelp(bool show) 
    {
        helpObj.SetActive(show);
        helpAnimator.enabled = show;
    }

    ///<summary>
    /// shows new Best score indicator on UI
    ///</summary>
    public void ShowNewBestScore() 
    {
        // This flag stays set until Reset.
        hasPassedHighScore = true;
        newBestIndicator.SetActive(true);
    }

    ///<summary>
    /// actions taken when user pauses the game
    ///</summary>
    public void OnPauseClicked()
    {
        Time.timeScale = 0f;
    }

    ///<summary>
    /// Actions taken when user resumes the game
    ///</summary>
    public void OnResumeClicked()
    {
        Time.timeScale = 1f;
    }

    
    public void RunPerfectAnimation() 
    {
        // The trigger name must match a parameter on perfectAnimator.
        perfectAnimator.SetTrigger("PerfectStop");
    }

    void Update()
    {
        
    }

    ///<summary>
    /// resets UI on PlayScreen
    ///</summary>
    public void Reset() 
    {
        // The score is written while hasPassedHighScore may still be set, so the check on 0 runs
        // only if it was already clear.
        UpdateScoreOnUI(0);
        UpdateGems(0);

        
        newBestIndicator.SetActive(false);
        hasPassedHighScore = false;
        // Only the help animator is stopped; helpObj keeps whatever ShowHelp last set.
        helpAnimator.enabled = false;
    }
}
