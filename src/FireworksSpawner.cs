/*
 * Spawns fireworksCount fireworks on the first Canvas found, one per timeForInstantiate seconds,
 * each at a random spot and colour; used spots and colours leave their lists, so none repeats
 * until they are refilled.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class FireworksSpawner : MonoBehaviour
{

    public static FireworksSpawner instance;
    public GameObject fireworksPrefab;
    public List<Color> fireworksColors;
    public List<Color> fireWorksColorsHolder;
    public List<Transform> fireworksTransformList;
    public List<Transform> fireworksTransformListHolder;
    public int fireworksCount;
    public float timer;
    public float timeForInstantiate;
    private void Awake()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= timeForInstantiate && fireworksCount > 0)
        {
            InstantiateFireWorks();
            // The timer restarts from zero rather than keeping the overshoot, so spawns land at
            // least timeForInstantiate seconds apart.
            timer = 0;
            fireworksCount--;
        }
    }

    public void InstantiateFireWorks()
    {
        GameObject tempFireWorks = Instantiate(fireworksPrefab, FindObjectOfType<Canvas>().transform);
        // The tag lets Fireworks find these objects when its spot list runs empty.
        tempFireWorks.tag = "FireWorks";
        tempFireWorks.transform.SetAsLastSibling();
        // The int maximum is exclusive, so any spot in the list can be picked.
        int spotIndex = UnityEngine.Random.Range(0, fireworksTransformList.Count);
        tempFireWorks.transform.localPosition = fireworksTransformList[spotIndex].localPosition;
        fireworksTransformList.Remove(fireworksTransformList[spotIndex]);
        int fireworksColorIndex = UnityEngine.Random.Range(0, fireworksColors.Count);
        // All three children get the same colour; the prefab needs three children with an Image,
        // and both lists must be non-empty.
        for (int i = 0; i < 3; i++)
        {

            tempFireWorks.transform.GetChild(i).GetComponent<UnityEngine.UI.Image>().color = fireworksColors[fireworksColorIndex];
        }
        fireworksColors.Remove(fireworksColors[fireworksColorIndex]);
        
    }
}
