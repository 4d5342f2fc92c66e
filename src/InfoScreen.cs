/*
 * Button handlers for the info screen. Share and rate go to ShareAndRateManager, and the two link
 * buttons open URLs read from MiscData.
 */
using UnityEngine;

public class InfoScreen : MonoBehaviour 
{
    private void OnEnable()
    {
        
    }
    
    // Use this for initialization
    void Start() 
    {
        
    }

    public void OnShareClicked () 
    {
        ShareAndRateManager.instance.Share();
    }

    public void OnFBClicked () 
    {
        Application.OpenURL(MiscData.Instance.fbURL);
    }


    public void OnWebsiteClicked () 
    {
        Application.OpenURL(MiscData.Instance.websiteURL);
    }

    public void OnRateClicked () 
    {
        ShareAndRateManager.instance.RateUs();
    }

    // Update is called once per frame
    void Update() 
    {
        
    }
}
