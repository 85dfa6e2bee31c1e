using UnityEngine;

/// <summary>
/// The CarInfoConfigSheet rows, loaded from Resources/CarInfoConfigSheetSerializableSet.
/// </summary>
public class CarInfoConfigSheetSerializableSet : ScriptableObject
{
    public CarInfoConfigSheet[] CarInfoConfigs;
}
