/*
 * Holds the target speed an AI car slows toward inside this trigger.
 */
using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/Brake Zone")]
public class RCC_AIBrakeZone : MonoBehaviour {

    public float targetSpeed = 50f;

}
