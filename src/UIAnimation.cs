using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI tweens on unscaled time, so they also run while the game is paused. A tween puts its
/// target at the start value at once and moves it to the end value after the delay.
/// </summary>
public class UIAnimation : MonoBehaviour
{
    public static UIAnimation Instance;

    void Awake()
    {
        Instance = this;
    }

    public void TransfromPosition(RectTransform rt, Vector3 from, Vector3 to, float time, float delay = 0)
    {
        StartCoroutine(Tween(rt, from, to, time, delay, (t, v) => t.localPosition = v));
    }

    public void TransfromScale(RectTransform rt, Vector3 from, Vector3 to, float time, float delay = 0)
    {
        StartCoroutine(Tween(rt, from, to, time, delay, (t, v) => t.localScale = v));
    }

    public void TransfromRatote(Transform tr, Vector3 from, Vector3 to, float time, float delay)
    {
        StartCoroutine(Tween(tr, from, to, time, delay, (t, v) => t.localEulerAngles = v));
    }

    public void ShowOrHideGameObject(GameObject go, float delay, bool show)
    {
        StartCoroutine(ShowOrHide(go, delay, show));
    }

    /// <summary>
    /// Counts the number shown in txt up (or down) to the value over the time.
    /// </summary>
    public void TransfromNumber(Text txt, int to, float time)
    {
        int from;
        int.TryParse(txt.text, out from);
        StartCoroutine(Tween(txt.transform, new Vector3(from, 0, 0), new Vector3(to, 0, 0), time, 0, (t, v) => txt.text = ((int)v.x).ToString()));
    }

    IEnumerator Tween(Transform tr, Vector3 from, Vector3 to, float time, float delay, Action<Transform, Vector3> set)
    {
        set(tr, from);
        float start = Time.realtimeSinceStartup + delay;
        while (tr && Time.realtimeSinceStartup < start + time)
        {
            if (Time.realtimeSinceStartup >= start)
            {
                set(tr, Vector3.Lerp(from, to, (Time.realtimeSinceStartup - start) / time));
            }
            yield return null;
        }
        if (tr)
        {
            set(tr, to);
        }
    }

    IEnumerator ShowOrHide(GameObject go, float delay, bool show)
    {
        float end = Time.realtimeSinceStartup + delay;
        while (Time.realtimeSinceStartup < end)
        {
            yield return null;
        }
        if (go)
        {
            go.SetActive(show);
        }
    }
}
