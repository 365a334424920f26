/*
 * Caps the frame rate, optionally forces periodic garbage collection, and takes screenshots. Tab
 * saves a timestamped PNG to disk and bumps a capture counter kept in PlayerPrefs. CaptureScreen
 * instead shows the screenshot UI and hands an Image and the `superSize` value to the snapshot
 * camera.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;


public class GameController : MonoBehaviour
{
    // Public Member Data
    [Header("Garbage Collection")]
    public bool collectGarbage;

    [Header("Framerate Optimization")]
    public bool adjustFramerate = true;
    public int targetFramerate = 30;
    /// <summary>
    /// Must be nonzero when collectGarbage is on, because Update takes the frame count modulo this
    /// value.
    /// </summary>
    public int frameInterval = 30;

    public SnapshotCamera snapCam;
    public GameObject screenshotGUI;
    public Image screenshotImage;
    [Header("Screenshot")]
    public string folder = "E:/3D ART/Portfolio/Pictures";
    public float superSize = 1f;

    // Private Member Data
    private int take;

    private void Awake()
    {
        if (adjustFramerate)
            Application.targetFrameRate = targetFramerate;

        // Restores the capture count saved by earlier runs, defaulting to 0.
        take = PlayerPrefs.GetInt("Take", 0);
    }

    private void Update()
    {
        // With frameInterval 30, a collection runs on frames 30, 60, 90 and so on.
        if (collectGarbage && Time.frameCount % frameInterval == 0)
        {
            System.GC.Collect();
        }

        if (Input.GetKeyDown(KeyCode.Tab))
            CaptureScreenPC();
    }

    public void SetSuperSize(float size)
    {
        superSize = size;
    }

    public void CaptureScreen()
    {
        screenshotGUI.SetActive(true);
        snapCam.gameObject.SetActive(true);
        screenshotImage.sprite = null;
        // A clear color hides the image until the snapshot camera fills in a sprite.
        screenshotImage.color = Color.clear;

        snapCam.TakeSnapshot(screenshotImage, superSize);

    }
    
    public void CaptureScreenPC()
    {
        // The timestamp only goes down to seconds, so two captures in the same second share a
        // path.
        string path = string.Format("{0}/MM2Snapshot_{1}.png", folder, System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
        if (!Directory.Exists(folder))
        {
            Directory.CreateDirectory(folder);
        }

        // The factor 2 renders the file at twice the screen resolution.
        ScreenCapture.CaptureScreenshot(path, 2);

        take++;
        PlayerPrefs.SetInt("Take", take);

        Debug.Log("Screenshot '" + path + "' saved successfully!");
    }
}
