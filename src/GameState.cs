/// <summary>
/// Whether a run is in progress; GamePlayManager only takes input and scores while playing.
/// </summary>
public enum GameState
{
    none,
    playing
}
