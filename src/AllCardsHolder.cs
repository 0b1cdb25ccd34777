/*
 * Keeps one card sprite holder alive across scene loads: a second copy destroys itself, and the
 * surviving one is reachable through instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllCardsHolder : MonoBehaviour
{
    public static AllCardsHolder instance;
    public List<Sprite> cards_spriteSheet;
    public Sprite[] smallCardsSheet;
    private Sprite[] karoSprites;
    private Sprite[] macaSprites;
    private Sprite[] sinekSprites;
    private Sprite[] kupaSprites;
    private void Awake()
    {

        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(this);
        instance = this;
    }
}
