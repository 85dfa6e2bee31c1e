/// <summary>
/// Race time as minutes:seconds:hundredths, like the race clock; 62.5 gives "01:02:50".
/// </summary>
public class Help
{
    public static string FormatSeconds(float s)
    {
        int cs = (int)System.Math.Round(s * 100);
        return (cs / 6000).ToString("00") + ":" + (cs / 100 % 60).ToString("00") + ":" + (cs % 100).ToString("00");
    }
}
