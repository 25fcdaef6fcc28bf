/*
 * Draws a smoothed frame time and frame rate in green at the top of the screen.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    private float deltaTime = 0.0f;

    void Update()
    {
        // Each frame moves the average 10% toward the latest delta, e.g. 0.02 and 0.03 give 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;


        GUIStyle style = new GUIStyle();
        // Height and font size are 1/30 of screen height, e.g. 36 px at 1080.
        Rect rect = new Rect(w / 2f , 0, w, h * 2 / 60);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 60;
        style.normal.textColor = new Color(0.0f, 1.0f, 0.0f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
