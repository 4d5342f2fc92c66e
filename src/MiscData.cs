using UnityEngine;

/// <summary>
/// Loaded lazily from a Resources asset named "MiscData"; Instance is null if that asset is absent.
/// </summary>
[CreateAssetMenu(fileName = "MiscData", menuName = "GameData/MiscData", order = 1)]
public class MiscData : ScriptableObject
{
    private static MiscData mInstance = null;

    public static MiscData Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = Resources.Load("MiscData") as MiscData;
            }
            return mInstance;
        }
    }

    //Continue stuff
    public float continueCostExponential;
    public int minCostToContinue;
    public float waitForContinue;   ///seconds the continue option stays open

    //Ad stuff
    public int minDeathsToShowAdAt;
    public int maxDeathsToShowAdAt;

    //Links
    public string fbURL;
    public string websiteURL;
}
