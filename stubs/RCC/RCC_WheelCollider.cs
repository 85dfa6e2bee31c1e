// Stand-in for the Realistic Car Controller asset (RCC_WheelCollider): a wheel's place on the car; always on the ground.
using UnityEngine;

public class RCC_WheelCollider : MonoBehaviour
{
    public bool isGrounded = true;
}
