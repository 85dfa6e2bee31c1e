/// <summary>
/// The constructor stores the newest ResManager in the static Instance.
/// </summary>
public class ResManager
{
    public static ResManager Instance;

    public ResManager()
    {
        Instance = this;
    }
}
