using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD pointer over the car ahead of the player, with its racer's name and distance.
/// </summary>
public class UIFollowTarget : MonoBehaviour
{
    public Text txtName;
    public Text txtDistance;

    private Transform player;
    private Camera cam;
    private RCC_AICarController target;

    public void SetPlayer(Transform player, Camera cam)
    {
        this.player = player;
        this.cam = cam;
    }

    public void SetTarget(RCC_AICarController target)
    {
        this.target = target;
        txtName.text = target.racername;
    }

    void LateUpdate()
    {
        if (!target)
            return;
        transform.position = cam.WorldToScreenPoint(target.transform.position + Vector3.up * 2f);
        txtDistance.text = (int)Vector3.Distance(player.position, target.transform.position) + "m";
    }
}
