/// <summary>
/// What a rewarded video grants; OverView casts 0 and 1 to Coins and Nos.
/// </summary>
public enum AdGetType
{
    Coins,
    Nos,
    DoubleReward,
    NosAndLoad,
    FreeBonus
}
