using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stamps an image down from three times its size, on unscaled time, then calls OnComplete.
/// </summary>
public class SettleAni : MonoBehaviour
{
    public Image img;
    public float time = 0.3f;
    public JustNull OnComplete;

    private float t;
    private bool play;

    public void ShowAni()
    {
        t = 0;
        play = true;
        img.gameObject.SetActive(true);
        img.rectTransform.localScale = Vector3.one * 3;
    }

    void Update()
    {
        if (!play)
            return;
        t += TimeWJ.DeltaTime;
        img.rectTransform.localScale = Vector3.Lerp(Vector3.one * 3, Vector3.one, t / time);
        if (t >= time)
        {
            play = false;
            if (OnComplete != null)
                OnComplete();
        }
    }
}
