/*
 * Pairs an integer key with an integer weight, serializable so Unity shows and saves it in the
 * inspector.
 */
using UnityEngine;

[System.Serializable]
public class RandomGroupItem
{
    public int key;
    public int weight;
}
