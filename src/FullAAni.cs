using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The glow on the nos button that says a big nos is ready; it pulses while shown.
/// </summary>
public class FullAAni : MonoBehaviour
{
    public Image img;

    public void StartShow(bool show)
    {
        img.gameObject.SetActive(show);
    }

    void Update()
    {
        Color c = img.color;
        c.a = Mathf.PingPong(Time.time * 2f, 1f);
        img.color = c;
    }
}
