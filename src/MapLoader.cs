using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// On MapView's Load object: once shown, it loads the current map's scene.
/// </summary>
public class MapLoader : MonoBehaviour
{
    void Start()
    {
        SceneManager.LoadScene(MapManager.Instance.currentMap.scene_name);
    }
}
