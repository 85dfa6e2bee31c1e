/// <summary>
/// The kinds of state that GameLc.gameState holds, from menu to exit.
/// </summary>
public enum GameStateLc
{
    MENU,
    GAMEPLAY,
    PAUSE,
    GAMEOVER,
    EXIT,
    MORE
}
