/*
 * TakeShot adds this component to the main camera, or reuses it, arms grab and stores a callback.
 * After that camera's next render, OnPostRender copies the screen into a new Texture2D and hands
 * it to the callback once.
 */
using UnityEngine;

public class ScreenShot : MonoBehaviour {

    public Texture2D tex;
    /// <summary>
    /// Starts true, so a freshly added component captures on the camera's first render.
    /// </summary>
    public bool grab=true;

    void OnPostRender()
    {
        if (grab)
        {
            tex = new Texture2D(Screen.width, Screen.height);
            // ReadPixels copies the full screen from the active render target, starting at the
            // bottom-left corner.
            tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            tex.Apply();
            // Cleared so that each TakeShot call captures only once.
            grab = false;
            if (actionF != null)
            {
                actionF(tex);
            }
        }
    }

    PLPDelegate_Screenshot actionF;
    public static void TakeShot(PLPDelegate_Screenshot actionf)
    {
        ScreenShot ss = Camera.main.GetComponent<ScreenShot>();
        if (ss == null)
        {
            ss = Camera.main.gameObject.AddComponent<ScreenShot>();
            
        }
        ss.grab = true;
        // A second TakeShot before the capture replaces the callback, so only the latest one
        // receives the texture.
        ss.actionF = actionf;
    }

}
