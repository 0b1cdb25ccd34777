/*
 * Pairs a GameObject with a float delay in a plain data holder.
 */
using UnityEngine;

public class GameobjectDelay
{
    public GameObject go;
    public float delay;

    public GameobjectDelay(GameObject _go, float _delay)
    {
        go = _go;
        delay = _delay;
    }
}
