/*
 * Immediate-mode buttons and a toggle control a Playback's play, pause and loop.
 */
using UnityEngine;

public class materialMode : MonoBehaviour {
public Playback playback; // must be assigned in inspector
void OnGUI(){
if (GUI.Button (new Rect (10, 10, 100, 30), "Play")) {
				playback.Play ();
		}
		
		if (GUI.Button (new Rect (220, 10, 100, 30), "Pause")) {
			// Each press flips the paused state.
			playback.Pause(!playback.IsPaused);
		}

playback.loop = GUI.Toggle(new Rect(10, 50, 100, 30), playback.loop, "Loop");
}
}
