/// <summary>
/// Graphics quality levels; the values are the QualitySettings level indices, none means no level
/// has been saved.
/// </summary>
public enum QualityLevel
{
    none = -1,
    Low,
    Good,
    High
}
