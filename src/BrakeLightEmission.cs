using UnityEngine;

public class BrakeLightEmission : MonoBehaviour
{
    public Renderer lightRenderer;      // Our renderer component
    public int materialIndex;           // The index of the emissive material
    private RCC_CarControllerV3 carController;        // Our brake controller, get this component from our car

    private int emissionColor;   // Needed to modify this materials emission
    private bool brakesOn;              // Whether or not the car is braking

    private void Start()
    {
        // Get our car control from the parent.
        carController = GetComponentInParent<RCC_CarControllerV3>();

        // Get our material and enable the emissive keyword
        Material mat = lightRenderer.materials[materialIndex];
        // Turn the keyword on once so that later _EmissionColor changes take effect.
        mat.EnableKeyword("_EMISSION");

        // Cache the property ID so SetColor avoids a string lookup every frame.
        emissionColor = Shader.PropertyToID("_EmissionColor");
    }

    private void Update()
    {
        // Unity's null check also catches a renderer destroyed after Start.
        if (!lightRenderer)
        {
            return;
        }
        // If we are braking and haven't activated the lights...
        if (carController._brakeInput >= 0.1f && !brakesOn)
        {
            // Turn the lights on
            brakesOn = true;

            // Set the color with the intensity built-in
            lightRenderer.materials[materialIndex].SetColor(emissionColor, Color.white * 1f);
        }
      
        // Else, if the brakes are on and the car has stopped braking...
        else if (brakesOn && carController._brakeInput < 0.1f)
        {
            // Turn the lights off
            brakesOn = false;

            // Set the color to 0 to disable emissions
            lightRenderer.materials[materialIndex].SetColor(emissionColor, Color.white * 0f);
        }
    }
}
