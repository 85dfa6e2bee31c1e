// Stand-in for the Realistic Car Controller asset (RCC_Camera): plain follow camera; the Camera sits on a child of this rig.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public enum CameraMode { TPS, FPS, CINEMATIC }

    public static RCC_Camera Instance;

    public Camera cam;
    public Transform playerCar;
    public CameraMode cameraMode = CameraMode.TPS;
    public float maximumFOV = 60f, minimumFOV = 50f;
    // Player speed (km/h) at which the view widens to maximumFOV.
    public float speedf = 150f;
    public float distance = 6f, height = 2f;

    RCC_CarControllerV3 playerCarController;
    float orbit;

    void Awake()
    {
        Instance = this;
        cam = GetComponentInChildren<Camera>();
    }

    public void GetPlayerCar()
    {
        playerCarController = playerCar.GetComponent<RCC_CarControllerV3>();
        SetStartCameraPos();
    }

    // The player's camera setting: 0 behind the car, 1 in it.
    public void InitCameraType(int type)
    {
        cameraMode = (CameraMode)type;
        SetStartCameraPos();
    }

    // After the finish: circles the car.
    public void AutoChange()
    {
        cameraMode = CameraMode.CINEMATIC;
    }

    // Puts the rig at its place by the car; LateUpdate keeps it there.
    public void SetStartCameraPos()
    {
        if (!playerCar)
            return;
        if (cameraMode == CameraMode.FPS)
        {
            transform.position = playerCar.position + playerCar.up * 1f + playerCar.forward * .5f;
            transform.rotation = playerCar.rotation;
            return;
        }
        Vector3 back = cameraMode == CameraMode.CINEMATIC ? Quaternion.Euler(0f, orbit, 0f) * -playerCar.forward : -playerCar.forward;
        transform.position = playerCar.position + back * distance + Vector3.up * height;
        transform.rotation = Quaternion.LookRotation(playerCar.position - transform.position);
    }

    void LateUpdate()
    {
        if (!playerCar)
            return;
        if (cameraMode == CameraMode.CINEMATIC)
            orbit += 20f * Time.deltaTime;
        SetStartCameraPos();
        if (cam && playerCarController)
            cam.fieldOfView = Mathf.Lerp(minimumFOV, maximumFOV, playerCarController.CurrentSpeed / speedf);
    }
}
