/// <summary>
/// Race mode; the map config's mode is the int of a member.
/// </summary>
public enum GameMode
{
    Classics,
    LimitTime,
    WeedOut,
    Exam
}
