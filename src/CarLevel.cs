/// <summary>
/// Car class, lowest first; config rate values name a member, and the int indexes class sprites.
/// </summary>
public enum CarLevel
{
    D,
    C,
    B,
    A,
    S,
    SS
}
