using UnityEngine;

/// <summary>
/// The GoodsInfoConfigSheet rows, loaded from Resources/GoodsInfoConfigSheetSerializableSet.
/// </summary>
public class GoodsInfoConfigSheetSerializableSet : ScriptableObject
{
    public GoodsInfoConfigSheet[] GoodsInfoConfigs;
}
