using UnityEngine;

/// <summary>
/// The AiCarInfoConfigSheet rows, loaded from Resources/AiCarInfoConfigSheetSerializableSet.
/// </summary>
public class AiCarInfoConfigSheetSerializableSet : ScriptableObject
{
    public AiCarInfoConfigSheet[] AiCarInfoConfigs;
}
