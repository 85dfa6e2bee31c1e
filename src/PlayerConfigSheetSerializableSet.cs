using UnityEngine;

/// <summary>
/// The PlayerConfigSheet rows, loaded from Resources/PlayerConfigSheetSerializableSet.
/// </summary>
public class PlayerConfigSheetSerializableSet : ScriptableObject
{
    public PlayerConfigSheet[] PlayerConfigs;
}
