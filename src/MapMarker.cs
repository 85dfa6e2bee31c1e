using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An object's dot on the minimap. The start line (tag StartPos) is placed once; cars are
/// followed. The dot is made on the minimap when none is given.
/// </summary>
public class MapMarker : MonoBehaviour
{
    public Image markerImage;

    void Awake()
    {
        if (!markerImage)
        {
            markerImage = new GameObject(name + "Marker").AddComponent<Image>();
            markerImage.transform.SetParent(MiniMap.Instance.transform, false);
            markerImage.color = CompareTag("StartPos") ? Color.white : CompareTag("Player") ? Color.yellow : Color.red;
        }
        MiniMap.Instance.AddMarker(this, !CompareTag("StartPos"));
    }
}
