/*
 * Holds level-layout settings as a ScriptableObject asset: named integer platform patterns plus
 * recycle and ground thresholds. Instance loads the asset named PlatformData from Resources on
 * first use, caches it, and retries the load while it is null.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "PlatformData", menuName = "GameData/PathData", order = 1)]
public class PlatformData : ScriptableObject
{
    private static PlatformData mInstance;

    public static PlatformData Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = Resources.Load("PlatformData") as PlatformData;
            return mInstance;
        }
    }
    public PlatformPatterns[] platformPatterns;
    public int platformRecycleOffset;
    public int platformRecycleBuffer;
    public int zDistanceToRecycleGround;
}

[Serializable]
public class PlatformPatterns
{
    public string name;
    /// <summary>
    /// The manager casts each entry to PlatformType, so values must be valid enum indices.
    /// </summary>
    public int[] platformPattern;
}
