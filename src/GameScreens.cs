/// <summary>
/// The screens UIManager switches between; the values index UIManager.screens, so that array
/// follows this order.
/// </summary>
public enum GameScreens
{
    home,
    play,
    gameOver,
    info,
    options
}
