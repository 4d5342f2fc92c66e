/// <summary>
/// Three directions, with None first, so it is the default value.
/// </summary>
public enum Directions
{
    None,
    Forward,
    Right
}
