/// <summary>
/// A car's unlock price; isCoins false means diamonds.
/// </summary>
public class CarPrice
{
    public bool isCoins;
    public int price;
}
