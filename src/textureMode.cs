/*
 * Draws the Playback's current texture full screen, with Play and Pause buttons on top.
 */
using UnityEngine;

public class textureMode : MonoBehaviour {
public Playback playback; // must be assigned in inspector
void OnGUI(){
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), playback.GetTexture ());
		
		if (GUI.Button (new Rect (10, 10, 150, 50), "Play")) {
		// Play starts playback only when it is not already playing.
		if(!playback.IsPlaying)
			playback.Play ();
		}
		
		if (GUI.Button (new Rect (220, 10, 100, 30), "Pause")) {
			playback.Pause(!playback.IsPaused);
		}
	}
}
