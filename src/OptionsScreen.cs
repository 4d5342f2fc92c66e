using UnityEngine;
using UnityEngine.UI;

///<summary>
/// Screen that contains home screen options (turning sound ON/OFF, Graphics Quailty etc.)
///</summary>
public class OptionsScreen : MonoBehaviour
{
    public Text soundLabel; //text label representing state of sound (ON/OFF)
    public Text qualityLabel;   //text label representing state of graphics (LOW/GOOD/HIGH)

    private void OnEnable()
    {
        // OnEnable can run before AudioManager exists; Start refreshes once it does.
        if (AudioManager.instance) 
        {
            UpdateInfo();
        }
    }

    private void Start() 
    {
        UpdateInfo();
    }

    ///<summary>
    /// returns to home screen
    ///<summary>
    public void OnHomeClicked() 
    {
        UIManager.Instance.ShowScreen(GameScreens.home);
    }

    ///<summary>
    /// Set sound ON/OFF when clicked on turn sound on/off button
    ///<summary>
    public void OnSoundClicked()
    {
        AudioManager.instance.TurnSoundOn(!AudioManager.instance.isSoundOn);
        soundLabel.text = AudioManager.instance.isSoundOn? "ON" : "OFF";
    }

    ///<summary>
    /// Set graphics quality by decreasing/increasing the default quality setting
    ///<summary>
    public void OnQualityClicked()
    {
        int qualityInt = QualitySettings.GetQualityLevel();

        // Quality cycles and wraps from High back to Low. The increment assumes the QualityLevel
        // values are consecutive.
        if (qualityInt == (int)QualityLevel.High)
            qualityInt = (int)QualityLevel.Low;
        else
            qualityInt++;

        DeviceQualityCheck.SetQualityLevel((QualityLevel)qualityInt);
        // Any level that is not Low or Good shows as HIGH.
        qualityLabel.text = qualityInt == (int) QualityLevel.Low? "LOW" : qualityInt == (int) QualityLevel.Good? "GOOD" : "HIGH";
    }

    ///<summary>
    /// updates options screen on UI
    ///<summary>
    public void UpdateInfo()
    {
        int qualityInt = QualitySettings.GetQualityLevel();
        qualityLabel.text = qualityInt == (int)QualityLevel.Low ? "LOW" : qualityInt == (int)QualityLevel.Good ? "GOOD" : "HIGH";
        soundLabel.text = AudioManager.instance.isSoundOn? "ON" : "OFF"; 
    }

    void Update()
    {

    }

}
