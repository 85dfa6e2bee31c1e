using UnityEngine;

/// <summary>
/// The MapInfoConfigSheet rows, loaded from Resources/MapInfoConfigSheetSerializableSet.
/// </summary>
public class MapInfoConfigSheetSerializableSet : ScriptableObject
{
    public MapInfoConfigSheet[] MapInfoConfigs;
}
