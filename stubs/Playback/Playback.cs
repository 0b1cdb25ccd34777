// Stand-in for the Playback asset: plays a sequence of textures at FPS frames a second.
using System;
using UnityEngine;

public class Playback : MonoBehaviour
{
    public Texture2D[] frames = new Texture2D[0];
    public float FPS = 12;
    public bool loop;
    float position; // in frames
    bool playing, paused;

    public bool IsPlaying => playing;
    public bool IsPaused => paused;

    public void Play() { position = 0; playing = true; paused = false; }

    public void Pause(bool pause) { paused = pause; }

    public Texture2D GetTexture() => frames == null || frames.Length == 0 ? null : frames[Math.Min((int)position, frames.Length - 1)];

    void Update()
    {
        if (!playing || paused || frames == null || frames.Length == 0) return;
        position += Time.deltaTime * FPS;
        if (position < frames.Length) return;
        if (loop) position %= frames.Length;
        else { position = frames.Length - 1; playing = false; }
    }
}
