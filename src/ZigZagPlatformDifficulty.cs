using System;

/// <summary>
/// A zigzag difficulty level; the lengths bound how many times in a row the same pattern is
/// picked.
/// </summary>
[Serializable]
public class ZigZagPlatformDifficulty : PlatformDifficulty
{
    public int minPlatformLength;
    public int maxPlatformLength;
}
