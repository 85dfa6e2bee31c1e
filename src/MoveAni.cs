using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slides an image in from the right edge of the screen to its place.
/// </summary>
public class MoveAni : MonoBehaviour
{
    public Image img;
    public float time = 0.5f;

    public void ShowAni()
    {
        Vector3 to = img.rectTransform.localPosition;
        img.gameObject.SetActive(true);
        UIAnimation.Instance.TransfromPosition(img.rectTransform, to + Vector3.right * Screen.width, to, time);
    }
}
