/*
 * Pairs one item with the spawn points it may be placed on.
 */
using UnityEngine;

[System.Serializable]
public struct SpawnArray
{
    public ItemSO spawnItem;
    public SpawnPoint[] spawnTransforms;
}
