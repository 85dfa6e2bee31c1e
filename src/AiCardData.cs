/// <summary>
/// Holds an AI car's class, name, maxspeed and acc.
/// </summary>
public class AiCardData
{
    public CarLevel cl;
    public string carname;
    public float maxspeed;
    public float acc;
}
