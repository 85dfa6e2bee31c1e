/// <summary>
/// The panel the Garage scene opens on.
/// </summary>
public enum BackPanel
{
    Normal,
    Cars,
    NextCar,
    CarUP,
    Gift,
    Map
}
