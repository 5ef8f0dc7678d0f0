/*
 * Groups an array of spawn items under an integer key so they can be edited together in the
 * inspector.
 */
using UnityEngine;
using Outset;

[System.Serializable]
public class SpawnWaveGroup
{
    public int key;
    public SpawnItem[] spawnItems;
}
