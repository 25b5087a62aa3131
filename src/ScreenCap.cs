using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ScreenCap : MonoBehaviour {

    public static string url;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Renders the main camera at a fixed 1600x900 into a sprite for the bug report, whatever the
    /// screen size is.
    /// </summary>
    public static IEnumerator CaptureScreen(Image target)
    {
        // wait for graphics to render
        yield return new WaitForEndOfFrame();

        // remember sizes
        var resWidth = Screen.width;
        var resHeight = Screen.height;
        // overwrite size to fit uis
        resWidth = 1600;
        resHeight = 900;

        Camera mainCam = Camera.main.transform.GetComponent<Camera>();

        RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
        mainCam.targetTexture = rt;

        // create a texture
        Texture2D _screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
        // "render" the camera output
        mainCam.Render();
        // mark the texture to be the camera output
        RenderTexture.active = rt;
        // fill the texture pixels from the current render texture (camera output)
        _screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
        // cleanup
        _screenShot.Apply();
        // The camera target and active texture must be cleared before destroying rt, or the camera
        // would keep rendering to a destroyed texture.
        mainCam.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);
        string filename = "foo";
        Debug.Log(string.Format("Took screenshot to: {0}", filename));

        target.sprite = Sprite.Create(_screenShot, new Rect(0.0f, 0.0f, resWidth, resHeight), new Vector2(0.0f, 0.0f));

    }
}
