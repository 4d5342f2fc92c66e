/// <summary>
/// The kinds of platform piece. The values index the platform managers' prefabs and fill the
/// patterns in PlatformData.
/// </summary>
public enum PlatformType
{
    Forward = 0,    // continues the course along +z
    Right = 1       // leads the course on to +x
}
