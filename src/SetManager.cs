/// <summary>
/// Wraps the saved settings (Set); each change is stored at once.
/// </summary>
public class SetManager
{
    public static SetManager Instance;
    /// <summary>
    /// Each property reads or writes the Set member of the same name, except CameraType, which maps
    /// to CameraPoint.
    /// </summary>
    private Set set;

    public SetManager()
    {
        Instance = this;
        // Each SetManager makes its own Set, and the newest one becomes Instance.
        set = new Set();
    }

    public bool Mute
    {
        get { return set.Mute; }
        set { set.Mute = value; }
    }

    public bool Blur
    {
        get { return set.Blur; }
        set { set.Blur = value; }
    }

    public int ControlType
    {
        get { return set.ControlType; }
        set { set.ControlType = value; }
    }

    /// <summary>
    /// PauseView and SetView both read this as the camera index.
    /// </summary>
    public int CameraType
    {
        get { return set.CameraPoint; }
        set { set.CameraPoint = value; }
    }

    public float MusicVolume
    {
        get { return set.MusicVolume; }
        set { set.MusicVolume = value; }
    }

    public float SoundVolume
    {
        get { return set.SoundVolume; }
        set { set.SoundVolume = value; }
    }
}
