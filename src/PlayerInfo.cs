/// <summary>
/// Holds the same five default fields as PlayerConfigSheet, without the Serializable attribute.
/// </summary>
public class PlayerInfo
{
    public int defaultcoins;
    public int defaultdiamond;
    public int defaultnos;
    public int defaultcoinsByAds;
    public int defaultnosByAds;
}
