/*
 * Draws each listed brake zone as a translucent red box in the Scene view.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/Brake Zones Container")]
public class RCC_AIBrakeZonesContainer : MonoBehaviour {

    public List<Transform> brakeZones = new List<Transform>();

    private void OnDrawGizmos() {

        for (int i = 0; i < brakeZones.Count; i++) {

            // With the zone's matrix set, the cube at local zero takes the zone's position,
            // rotation and scale.
            Gizmos.matrix = brakeZones[i].transform.localToWorldMatrix;
            Gizmos.color = new Color(1, 0, 0, 0.25f);
            Vector3 boxSize = brakeZones[i].GetComponent<BoxCollider>().size;
            Gizmos.DrawCube(Vector3.zero, boxSize);

        }

    }

}
