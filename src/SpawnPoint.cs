using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    //Eve spawnlayan object icin olusturlmus olmayan minik obje
    public Transform spawnTransform;

    
    //Spawnlamaya uygunmu kontrol
    public bool IsEmpty()
    {
        // Occupied means the spawn transform has any child.
        return spawnTransform.childCount == 0;
    }

    //Slotu temizle
    public void ClearSlot()
    {
        foreach (Transform child in spawnTransform.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    public void SpawnObject(ItemSO spawnItem)
    {
        // ID 1 items set the interactable's data without adding a visual, so that point still
        // counts as empty.
        if (spawnItem.ID != 1)
            Instantiate(spawnItem.Prefab, spawnTransform.position, Quaternion.identity, spawnTransform);

        GetComponent<Interactable>().SetItem(spawnItem); //eklenen parenti interaction ismiyle scripti bul degisken ismini degistirme input ettiklerin ile ayni olacak
    }
}
