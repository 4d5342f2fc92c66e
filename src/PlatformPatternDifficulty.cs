/// <summary>
/// Difficulty levels of the course; the values index the pattern tables in GamePlayData.
/// </summary>
public enum PlatformPatternDifficulty
{
    Level0,
    Level1,
    Level2
}
