using System;

/// <summary>
/// One difficulty level of the course: the placed-platform count at which the next level starts,
/// and the PlatformData pattern indices to pick from.
/// </summary>
[Serializable]
public class PlatformDifficulty
{
    public int platformCountThreshold;
    public int[] patterns;
}
