/// <summary>
/// One upgrade step: its price (isCoins false means diamonds) and the value it gives.
/// </summary>
public class CarUpData
{
    public bool isCoins;
    public int price;
    public float theValue;
}
