using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Holder for the host game's hooks; ad code calls AddCoins through the static gameInterface, so
/// one must be set before a reward arrives.
/// </summary>
public class GameInterface
{
    /// <summary>
    /// Interface of other game (Classic game)
    /// </summary>
    public static GameInterface gameInterface = null;
    public GameInterface() { }
    public void SetInterface(GameInterface instance)
    {
        gameInterface = instance;
    }
    public virtual void AddCoins(int coins)
    {
    }
  
}
