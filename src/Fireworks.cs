using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using System;
/// <summary>
/// Flips through sprite frames every 0.07 s; the first sibling moves the group to a new spot each
/// cycle.
/// </summary>
public class Fireworks : MonoBehaviour
{
    public Sprite[] animationSprites;
    public Image childImage;
    private int i = 0;
    // Use this for initialization
    void Start()
    {
        InvokeRepeating("ChangeAnimationImage", 0.01f, 0.07f);
    }

    private void ChangeAnimationImage()
    {
        // Once every spot is used up, the list is refilled from all objects tagged "FireWorks".
        if(FireworksSpawner.instance.fireworksTransformList.Count < 1)
        {
            GameObject[] obj = GameObject.FindGameObjectsWithTag("FireWorks");
            foreach (var item in obj)
            {
                FireworksSpawner.instance.fireworksTransformList.Add(item.transform);
            }
        }
        // Restarts once the last frame has been shown: with 10 sprites frames 0–9 are shown.
        if (i == animationSprites.Length && gameObject.transform.GetSiblingIndex() == 0)
        {
            i = 0;
            int rand = 0;
            rand = UnityEngine.Random.Range(0, FireworksSpawner.instance.fireworksTransformList.Count);
            Vector3 randPositon = FireworksSpawner.instance.fireworksTransformList[rand].localPosition;
            gameObject.transform.localPosition = randPositon;
            // Children 1 and 2 of the parent are moved with this one so the group stays together.
            gameObject.transform.parent.GetChild(1).localPosition = randPositon;
            gameObject.transform.parent.GetChild(2).localPosition = randPositon;
            // Removes the spot just used so the next move picks another one.
            FireworksSpawner.instance.fireworksTransformList.Remove(FireworksSpawner.instance.fireworksTransformList[rand]);
        }
        else if (i == animationSprites.Length)
        {
            i = 0;
        }
        childImage.sprite = animationSprites[i];
        childImage.SetNativeSize();
        i += 1;
    }
}
