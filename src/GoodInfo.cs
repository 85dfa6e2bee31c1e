/// <summary>
/// A shop good: good_type 1 is paid in diamonds (price), 2 is a store product (itemName).
/// </summary>
public class GoodInfo
{
    public int id;
    public int good_type;
    public int page;
    public int picid;
    public string itemName;
    public string money;
    public int price;
    public int coinsnum;
    public int diamondnum;
    public int nosnum;
    public int[] carids;
    public bool removeads;
    public string des;
    public string cost;
    public string discount;
    public bool rebuy;
}
