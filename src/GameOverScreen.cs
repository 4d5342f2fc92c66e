using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

///<summary>
/// Manages all UI operations on GameOver screen
///</summary>
public class GameOverScreen : MonoBehaviour {

    public Text scoreLabel;   ///Score printed on UI
    public Text gemsLabel;    ///Gems printed on UI
    public Text gemsToContinueLabel;  ///cost of gems to continue to play print on UI
    public Text bestScore;    ///Best Score printed on UI
    public Image continueTimerFillImage;  ///fillbar that's shown to continue options
    public GameObject watchAdToContinueObj;   ///Object that enables rewarded video to show when clicked
    public GameObject continueObj;    ///option to continue to play by paying gems
    int gemsToContinue;  ///gems the user needs to pay to continue


    // Timer to track where you are at in the Process
    private float t;

    private void OnEnable()
    {
       
    }

    ///<summary>
    /// updates Game Over screen UI
    /// @params
    /// <list type="bullet">
    ///     <item>
    ///         <term>info = Info about gameplay score to update on UI</term>
    ///     </item>
    ///     <item>
    ///         <term>timesContinued = No. of times game has continued and paying gems to continue</term>
    ///     </item>
    ///</list>
    public void UpdateInfo(ScoreInfo info, int timesContinued) 
    {
        scoreLabel.text = info.GetScore().ToString();
        gemsLabel.text = PlayerPrefsManager.Gems.ToString();

        // Cost is minCost * exp^(timesContinued - 1), cut to an int. E.g. min 10 and exp 2 give
        // 10, 20, 40 for timesContinued 1, 2, 3.
        gemsToContinue = (int)(Mathf.Pow(MiscData.Instance.continueCostExponential, timesContinued - 1) * MiscData.Instance.minCostToContinue);

        if (gemsToContinue < PlayerPrefsManager.Gems)
            gemsToContinueLabel.color = Color.red;

        gemsToContinueLabel.text = gemsToContinue.ToString();
        bestScore.text = PlayerPrefsManager.BestScore.ToString();
        
        // The rewarded-ad option is offered only while timesContinued is 1 or less.
        watchAdToContinueObj.SetActive(timesContinued <= 1);

        // Red means the player cannot afford to continue.
        if (PlayerPrefsManager.Gems < gemsToContinue)
            gemsToContinueLabel.color = Color.red;
        else
            gemsToContinueLabel.color = Color.white;

        continueObj.SetActive(true);
        StartCoroutine(StartContinueTimer());
    }

    ///<summary>
    /// user wants to retry the game
    ///</summary>
    public void OnRetryClicked()
    {
        GamePlayManager.Instance.StartGame();
    }

    ///<summary>
    /// user wants to go to home
    ///</summary>
    public void OnHomeClicked()
    {
        GamePlayManager.Instance.Reset();
        UIManager.Instance.ShowScreen(GameScreens.home);
    }

    ///<summary>
    /// user wants continue to play, by paying gems
    ///</summary>
    public void OnUseGemsToContinueClicked()
    {
        // Without enough gems nothing happens, so this path never drives gems below zero.
        if (PlayerPrefsManager.Gems < gemsToContinue)
            return;

        PlayerPrefsManager.Gems -= gemsToContinue;
        gemsLabel.text = PlayerPrefsManager.Gems.ToString();

        GamePlayManager.Instance.ResetToContinue();
    }

    ///<summary>
    /// user wants to continue by watching rewarded video Ad
    ///</summary>
    public void OnWatchAdToContinueClicked()
    {
        // ResetToContinue is given as the third callback of ShowRewardingAd.
        GoogleMobileAdsManager.Instance.ShowRewardingAd(null, null, GamePlayManager.Instance.ResetToContinue);
    }
    
	void Update()
	{

	}

    ///<summary>
    /// starts time to continue on UI
    ///</summary>
	IEnumerator StartContinueTimer() 
    {
        // The step uses the delta time of the frame the timer starts in. At a steady 60 fps with
        // waitForContinue of 3, that is 1/180 per frame, emptying in about 3 s.
        float decrement = Time.deltaTime / MiscData.Instance.waitForContinue;
        continueTimerFillImage.fillAmount = 1F;

         while (continueTimerFillImage.fillAmount > 0)
         {
            continueTimerFillImage.fillAmount -= decrement;
            yield return null;
         }
        
        // The option to pay gems is hidden once the fill runs out.
        continueObj.SetActive(false);
    }
}
