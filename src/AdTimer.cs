/*
 * Persistent timer that counts seconds while it updates and raises three ready flags once their
 * thresholds pass; the flags are never cleared here.
 */
using UnityEngine;

public class AdTimer : MonoBehaviour
{
    public static AdTimer instance;
    [Tooltip("Passed Time in Seconds")]
    public float passedTime;
    public bool isAdReady;
    public bool isFilterAdReady;
    public bool isResetAdReady;
    public int secondsOfResetAd;
    public int secondsOfFilterAndFinishPanel;
    public int secondsOfAd;
    public void Awake()
    {
        if (PlayerPrefs.HasKey("Ad"))
        {
            // With the Ad key stored, Update never runs, so the flags keep their serialized
            // values.
            this.enabled = false;
        }
        DontDestroyOnLoad(this);
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
    }
    // Use this for initialization
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Update is called once per frame
    void Update()
    {
        passedTime += Time.deltaTime;
        // With secondsOfAd at 30, isAdReady turns true once 30 seconds have passed.
        if (passedTime >= secondsOfAd)
        {
            isAdReady = true;
        }
        if (passedTime >= secondsOfFilterAndFinishPanel)
        {
            isFilterAdReady = true;
        }
        if (passedTime >= secondsOfResetAd)
        {
            isResetAdReady = true;
        }
    }


}
