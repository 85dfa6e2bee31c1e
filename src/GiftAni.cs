using UnityEngine;

/// <summary>
/// Pulses its object's scale while enabled, to draw the eye.
/// </summary>
public class GiftAni : MonoBehaviour
{
    void Update()
    {
        transform.localScale = Vector3.one * (1 + 0.1f * Mathf.Sin(Time.time * 6));
    }
}
