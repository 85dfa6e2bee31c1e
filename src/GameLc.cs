/// <summary>
/// Static holders of the game state and a package name string.
/// </summary>
public class GameLc
{
    public static GameStateLc gameState;
    public static string packageName;
}
