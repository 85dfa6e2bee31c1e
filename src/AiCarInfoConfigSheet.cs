/// <summary>
/// Serializable config row for an AI car: rate, name, maxspeed, acc.
/// </summary>
[System.Serializable]
public class AiCarInfoConfigSheet
{
    public string rate;
    public string carname;
    public float maxspeed;
    public float acc;
}
