/*
 * Lights the drive image for gear values below 0.5 and the reverse image above 0.5. Exactly 0.5
 * lights neither, and Start shows drive.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransmissionLights : MonoBehaviour {
    public Image drive;
    public Image reverse;
    public Color colorOn = Color.green;
    public Color colorOff = Color.black * 0.1f;
    void Start() {
        OnGearChange(0);
    }
    public void OnGearChange(float value) {
        drive.color = value < 0.5f ? colorOn : colorOff;
        reverse.color = value > 0.5f ? colorOn : colorOff;
    }
}
