/// <summary>
/// What a rewarded video grants.
/// </summary>
public enum AdGetType
{
    Coins,
    Nos,
    DoubleReward,
    NosAndLoad,
    FreeBonus
}
