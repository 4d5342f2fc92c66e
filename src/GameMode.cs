/// <summary>
/// Play modes; normal comes first, so it is the default value.
/// </summary>
public enum GameMode
{
    normal,
    zigzag,
    tutorial
}
