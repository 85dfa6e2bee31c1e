using UnityEngine;

/// <summary>
/// On each of the player's car prefabs: gives the car body the level's reflection cubemap.
/// </summary>
public class PlayShare : MonoBehaviour
{
    public Renderer[] bodys;

    public void SetCubeMap(Cubemap cm)
    {
        for (int i = 0; i < bodys.Length; i++)
        {
            bodys[i].material.SetTexture("_Cube", cm);
        }
    }
}
