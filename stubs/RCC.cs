// Stand-in for the car-controller package's RCC_CarControllerV3, RCC_Camera and RCC_Settings. The
// car's physics and the camera's motion are not rebuilt: these hold the fields that src/ reads and sets.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true;
    public float _brakeInput;
    public float clutchInput;
    public bool automaticClutch = true;
}

public class RCC_Camera : MonoBehaviour
{
    public enum CameraMode { TPS, FPS }

    public CameraMode cameraMode;
    public Transform playerCar;
    public GameObject pivot;
    public float distance = 6f;
    public float height = 2f;
}

public class RCC_Settings
{
    public enum ControllerType { Keyboard, Mobile }

    public static RCC_Settings Instance { get; } = new RCC_Settings();
    public ControllerType controllerType;
}
