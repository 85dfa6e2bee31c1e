using UnityEngine;

/// <summary>
/// Steers the player's car from the input of the chosen control type: 0 the steering axis
/// (buttons or keys), 1 tilting the phone. The car keeps its gas; pulling back brakes.
/// </summary>
public class InputSystem : MonoBehaviour
{
    public static InputSystem Instance;

    public RCC_CarControllerV3 carController;
    public int controlType;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (!carController)
            return;
        if (controlType == 1)
            carController.steerInput = Mathf.Clamp(Input.acceleration.x * 2f, -1f, 1f);
        else
            carController.steerInput = Input.GetAxis("Horizontal");
        carController.brakeInput = Mathf.Clamp01(-Input.GetAxis("Vertical"));
    }
}
