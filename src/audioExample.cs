/*
 * Draws a slider that sets the Playback frame rate between 0.5 and 60.
 */
using UnityEngine;

public class audioExample : MonoBehaviour {
public Playback p;
private void OnGUI()
{
    GUI.Box(new Rect(10f, 10f, 200f ,40f), "Try changing the FPS!");
    p.FPS = GUI.HorizontalSlider (new Rect(10f, 55f, 200f, 30f), p.FPS, .5f, 60);
}
}
