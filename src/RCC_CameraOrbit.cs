/*
 * Orbits the camera around target at a fixed distance. Yaw and pitch come from the mouse axes on
 * desktop, or from pointer drag deltas on mobile while isDragging is set. Start seeds both angles
 * from the current rotation and reads the controller type from RCC_Settings, which must already
 * exist. LateUpdate then rebuilds rotation and position every frame.
 */
using UnityEngine;

using UnityEngine.EventSystems;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Camera/Orbit Camera")]
public class RCC_CameraOrbit : MonoBehaviour {
    public static RCC_CameraOrbit Instance;
    public Transform target;
    public float distance = 10.0f;
    public float xSpeed = 250.0f;
    public float ySpeed = 120.0f;
    public float yMinLimit = -20;
    public float yMaxLimit = 80;
    float x = 0f;
    float y = 0f;
    bool mobile = false;
    public float xSpeedMobile = 50f;
    public float ySpeedMobile = 16f;
    [HideInInspector]
    public PointerEventData dragData;
    [HideInInspector]
    public bool isDragging = false;
    void Awake() {
        Instance = this;
    }
    void Start() {
        mobile = RCC_Settings.Instance.controllerType == RCC_Settings.ControllerType.Mobile;
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;
    }
    void LateUpdate() {
        if (target) {
            if (mobile) {
                if (isDragging) {
                    float inputHorizontal = dragData.delta.x;
                    float inputVertical = dragData.delta.y;
                    // Lerp clamps its factor to 1, so at 60 fps the factor is 50/60 and the yaw
                    // moves about 83% of this frame's drag delta.
                    x = Mathf.Lerp(x, x + inputHorizontal, xSpeedMobile * Time.deltaTime);
                    y = Mathf.Lerp(y, y - inputVertical, ySpeedMobile * Time.deltaTime);
                }
            } else {
                // With the defaults, one full axis unit turns the yaw by 250 × 0.02 = 5 degrees
                // per frame.
                x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
                y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
            }
            y = ClampAngle(y, yMinLimit, yMaxLimit);
            Quaternion rotation = Quaternion.Euler(y, x, 0);
            // Places the camera distance units behind the target, along the rotated forward axis.
            Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
            transform.rotation = rotation;
            transform.position = position;
        }
    }
    static float ClampAngle(float angle, float min, float max) {
        // Wraps the angle once by 360 before clamping, so with the defaults the pitch always ends
        // in -20..80.
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
}
