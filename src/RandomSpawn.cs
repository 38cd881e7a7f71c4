/*
 * At start, places each configured item on a randomly chosen empty SpawnPoint from that item's own
 * list.
 */
using UnityEngine;

public class RandomSpawn : MonoBehaviour
{
    public SpawnArray[] spawns;

    void Start()
    {
        SpawnEachItem();

    }

    void SpawnEachItem()
    {
        for (int i = spawns.Length, j = 0; j < i; j++)
        {
            int arrayLength = spawns[j].spawnTransforms.Length;
            int randNum;
            SpawnPoint tmp;

            // Retries until an empty point is drawn, so each list needs at least one free point.
            do
            {
                randNum = Random.Range(0, arrayLength);
                tmp = spawns[j].spawnTransforms[randNum];

            } while (!tmp.IsEmpty());


            tmp.SpawnObject(spawns[j].spawnItem);
        }
    }
}
