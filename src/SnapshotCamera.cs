using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Disabled in Awake and only rendered through explicit Render calls in TakeSnapshot.
/// </summary>
[RequireComponent(typeof(Camera))]
public class SnapshotCamera : MonoBehaviour
{
    public Camera gameplayCamera;

    public string folder = "MM2Snaps/MM2-Snap";

    private Camera snapCam;
    private int resWidth;
    private int resHeight;

    private void Awake()
    {
        snapCam = GetComponent<Camera>();

        gameObject.SetActive(false);
    }

    // Take a picture - useful for mobile
    public void TakeSnapshot(Image targetImage, float superSize)
    {
        // superSize scales the screen size: 1920x1080 at 1.5 gives 2880x1620.
        resWidth = Mathf.RoundToInt(Screen.width*superSize);
        resHeight = Mathf.RoundToInt(Screen.height*superSize);

        snapCam.fieldOfView = gameplayCamera.fieldOfView;

        // assign the render texture (if undasigned) to camera
        if (snapCam.targetTexture == null)
        {
            snapCam.targetTexture = new RenderTexture(resWidth, resHeight, 24);
        }
        else
        {
            snapCam.targetTexture.Release();
            snapCam.targetTexture.width = resWidth;
            snapCam.targetTexture.height = resHeight;
        }

        // create screenshot objectH
        Texture2D snapshot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);   // RGB24 is better to save in jpg  or ARGB32 in png

        // render camera
        snapCam.Render();

        // make snapshot
        RenderTexture.active = snapCam.targetTexture;
        // ReadPixels copies from RenderTexture.active, so that must be set just before. The read
        // rectangle must fit the snapshot texture.
        snapshot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0, false);
        snapshot.Apply();

        // encode image to byte array
        byte[] bytes = snapshot.EncodeToPNG();

        // save image to png file
        string filename = string.Format("{0}/{1}/Snap_{2}x{3}_{4}.png", Application.persistentDataPath, folder, resWidth, resHeight, System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
        // folder may hold a subpath, and CreateDirectory creates every missing part.
        string directoryName = Application.persistentDataPath + "/" + folder;
        if(!Directory.Exists(directoryName))
        {
            Directory.CreateDirectory(directoryName);
        }
        File.WriteAllBytes(filename, bytes);
        Debug.Log("SnapshotTaken");

        // convert screenshot bytes to png sprite
        Sprite sprite = Sprite.Create(snapshot, new Rect(0,0,snapshot.width, snapshot.height), new Vector2(0.5f, 0.5f), 75.0f); // last param: pixelsPerUnit 

        //put screenshot into image to share
        targetImage.sprite = sprite;
        targetImage.color = Color.white;
        snapCam.gameObject.SetActive(false);

    }
}
