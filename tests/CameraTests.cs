/*
 * Loads the driving game's scenes through the SceneTest base and drives them with key and mouse
 * input, direct calls on components and engine frames. Each test then checks state that the engine
 * stubs expose: emission colours, light colours, the camera pivot's yaw, animator flags, orbit
 * angles and distance, camera settings taken from the car, and gizmos recorded in drawing order.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class CameraTests : SceneTest
{
    [Fact]
    public void BrakeLightStaysLitWhileBrakingAndGoesOutAfter()
    {
        Load(Stage1);
        var car = Player.GetComponent<RCC_CarControllerV3>();
        Renderer light = Player.transform.GetComponentsInChildren<BrakeLightEmission>()[0].lightRenderer;
        int emission = Shader.PropertyToID("_EmissionColor");

        // Braking is set straight on the controller's input field. The light must be white one
        // frame in and still white three frames later, then go out one frame after the input
        // returns to zero.
        car._brakeInput = 0.5f;
        Engine.RunFrames();
        Assert.Equal(Color.white, light.materials[0].GetColor(emission));
        Engine.RunFrames(3);
        Assert.Equal(Color.white, light.materials[0].GetColor(emission));

        car._brakeInput = 0f;
        Engine.RunFrames();
        // Color.white times 0 has all four channels at zero, so the alpha must drop to zero as
        // well as the RGB.
        Assert.Equal(Color.white * 0f, light.materials[0].GetColor(emission));
    }

    [Fact]
    public void TransmissionLightsShowTheGear()
    {
        Load(Stage1);
        Buttons[0].OpenLevel();
        var lights = Find<TransmissionLights>();
        // A gear value of 1 lights reverse only, 0.5 lights neither, and 0 lights drive.
        lights.OnGearChange(1f);
        Assert.Equal(lights.colorOff, lights.drive.color);
        Assert.Equal(lights.colorOn, lights.reverse.color);
        lights.OnGearChange(0.5f);
        Assert.Equal(lights.colorOff, lights.drive.color);
        Assert.Equal(lights.colorOff, lights.reverse.color);
        lights.OnGearChange(0f);
        Assert.Equal(lights.colorOn, lights.drive.color);
    }

    [Fact]
    public void LookSidewaysTurnsThePivotInFirstPersonOnly()
    {
        Load(Stage1);
        var rccCamera = Find<RCC_Camera>();
        Transform pivot = rccCamera.pivot.transform;
        var look = Find<LookSideways>();

        // Outside first-person mode LookRight leaves the pivot at zero yaw. After 0.3 s the look
        // buttons are dimmed to alpha 0.2 and can't be pressed.
        look.LookRight();
        Assert.Equal(0f, pivot.localRotation.eulerAngles.y, 2);
        Seconds(0.3f);
        Assert.Equal(0.2f, look.lookSidewaysGUI.alpha);
        Assert.False(look.lookSidewaysGUI.interactable);

        rccCamera.cameraMode = RCC_Camera.CameraMode.FPS;
        // A frame at a high frame rate, too short for a physics step.
        Press(KeyCode.RightArrow, 0.001f);
        // Right turns the pivot to 30 degrees and left to 330, which is minus 30 wrapped into 0 to
        // 360. C, or up after a turn, brings it back to zero.
        Assert.Equal(30f, pivot.localRotation.eulerAngles.y, 2);
        Press(KeyCode.LeftArrow);
        Assert.Equal(330f, pivot.localRotation.eulerAngles.y, 2);
        Press(KeyCode.C);
        Assert.Equal(0f, pivot.localRotation.eulerAngles.y, 2);
        look.LookRight();
        Press(KeyCode.UpArrow);
        Assert.Equal(0f, pivot.localRotation.eulerAngles.y, 2);
        Seconds(0.3f);
        Assert.Equal(1f, look.lookSidewaysGUI.alpha);
        Assert.True(look.lookSidewaysGUI.interactable);
    }

    [Fact]
    public void LookSidewaysFiresTheAnimatorsTriggers()
    {
        SceneManager.LoadScene(Stage1);
        var animator = Find<RCC_Camera>().pivot.AddComponent<Animator>();
        Find<RCC_Camera>().cameraMode = RCC_Camera.CameraMode.FPS;
        // The Animator is added before any frame runs. With it present both look flags are set and
        // the pivot's yaw stays at zero.
        Engine.RunFrames();

        Press(KeyCode.LeftArrow);
        Find<LookSideways>().LookRight();
        Assert.True(animator.GetBool("LookLeft"));
        Assert.True(animator.GetBool("LookRight"));
        Assert.False(animator.GetBool("LookReset"));
        Assert.Equal(0f, Find<RCC_Camera>().pivot.transform.localRotation.eulerAngles.y, 2);
    }

    [Fact]
    public void OrbitCameraFollowsTheMouseAroundItsTarget()
    {
        Load(Menu);
        var orbit = Find<RCC_CameraOrbit>();
        Engine.RunFrames();
        Assert.Equal(orbit.distance, Vector3.Distance(orbit.target.position, orbit.transform.position), 2);

        Input.MoveMouse(2f, 0f);
        Engine.RunFrames();
        // Input.EndFrame clears the mouse after each frame, so a move of 2 turns the yaw once by 2
        // × xSpeed × 0.02. The camera also keeps its set distance from the target.
        Assert.Equal(2f * orbit.xSpeed * 0.02f, orbit.transform.eulerAngles.y, 2);
        Assert.Equal(orbit.distance, Vector3.Distance(orbit.target.position, orbit.transform.position), 2);

        Input.MoveMouse(0f, -100f);
        Engine.RunFrames();
        Assert.Equal(orbit.yMaxLimit, orbit.transform.eulerAngles.x, 2);
    }

    [Fact]
    public void OrbitCameraFollowsTouchDragsOnMobile()
    {
        RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
        Load(Menu);
        var orbit = Find<RCC_CameraOrbit>();
        var panel = Find<TouchOrbitCamera>();

        Input.MoveMouse(5f, 0f);
        Engine.RunFrames();
        // On the mobile setting a mouse move leaves the yaw at zero, and only a touch drag turns
        // it. A 30 pixel drag gives 1 to 30 degrees, and that angle is held after the drag ends.
        Assert.Equal(0f, orbit.transform.eulerAngles.y, 2);

        var drag = new PointerEventData { delta = new Vector2(30f, 0f) };
        panel.OnBeginDrag(drag);
        panel.OnDrag(drag);
        Engine.RunFrames();
        float turned = orbit.transform.eulerAngles.y;
        Assert.InRange(turned, 1f, 30f);

        panel.OnEndDrag(drag);
        Engine.RunFrames();
        Assert.Equal(turned, orbit.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void CameraConfigMeasuresTheCarWithoutItsTrails()
    {
        Load(Stage1);
        var config = Player.GetComponent<RCC_CameraConfig>();
        // Measured without its trails the car comes to 2.25, which gives a distance of 5.625 and a
        // height of 1.125.
        Assert.Equal(2.25f * 2.5f, config.distance, 3);
        Assert.Equal(2.25f * 0.5f, config.height, 3);

        config.SetCameraSettings();
        Assert.Equal(config.distance, Find<RCC_Camera>().distance);
        Assert.Equal(config.height, Find<RCC_Camera>().height);
    }

    [Fact]
    public void RouteGizmosMarkTheStartTheEndAndTheLinesBetween()
    {
        Load(Stage1);
        Transform level = LevelManager.Instance.levels[0].transform;
        Vector3 start = level.GetChild(0).position, end = level.GetChild(1).position;
        level.GetChild(1).gameObject.SetActive(true);
        // Clearing the record first leaves only what this message draws.
        Gizmos.drawn.Clear();

        level.gameObject.SendMessage("OnDrawGizmosSelected");

        Assert.Equal(new[] { ("sphere", Color.red, start, start), ("line", Color.green, start, end), ("sphere", Color.green, end, end) }, Gizmos.drawn);
    }
}
