/*
 * Animates childImage through its sprites every 0.07 seconds; when a cycle ends, the first sibling
 * moves its group to a random spot taken from FireworksSpawner's list.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using System;
public class Fireworks : MonoBehaviour
{
    public Sprite[] animationSprites;
    public Image childImage;
    private int frameIndex = 0;
    // Use this for initialization
    void Start()
    {
        InvokeRepeating("ChangeAnimationImage", 0.01f, 0.07f);
    }

    private void ChangeAnimationImage()
    {
        // An empty spot list is refilled from every object tagged FireWorks, which includes the
        // ones the spawner creates.
        if(FireworksSpawner.instance.fireworksTransformList.Count < 1)
        {
            GameObject[] fireworksSpots = GameObject.FindGameObjectsWithTag("FireWorks");
            foreach (var spot in fireworksSpots)
            {
                FireworksSpawner.instance.fireworksTransformList.Add(spot.transform);
            }
        }
        // Restarts once the last frame has been shown: with 10 sprites frames 0–9 are shown.
        if (frameIndex == animationSprites.Length && gameObject.transform.GetSiblingIndex() == 0)
        {
            frameIndex = 0;
            // Only sibling 0 moves; the parent's second and third children follow it to the same
            // spot, so the parent needs three children.
            int spotIndex = UnityEngine.Random.Range(0, FireworksSpawner.instance.fireworksTransformList.Count);
            Vector3 spotPosition = FireworksSpawner.instance.fireworksTransformList[spotIndex].localPosition;
            gameObject.transform.localPosition = spotPosition;
            gameObject.transform.parent.GetChild(1).localPosition = spotPosition;
            gameObject.transform.parent.GetChild(2).localPosition = spotPosition;
            FireworksSpawner.instance.fireworksTransformList.Remove(FireworksSpawner.instance.fireworksTransformList[spotIndex]);
        }
        else if (frameIndex == animationSprites.Length)
        {
            frameIndex = 0;
        }
        // Wrapping happens before use, so the index never equals animationSprites.Length here.
        childImage.sprite = animationSprites[frameIndex];
        childImage.SetNativeSize();
        frameIndex += 1;
    }
}
