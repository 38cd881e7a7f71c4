using UnityEngine;

[CreateAssetMenu(fileName ="ItemSO",menuName ="GGJ19BUG/ItemSO")]
public class ItemSO : ScriptableObject
{
    public string itemName;
    /// <summary>
    /// 0 is reserved for an empty hand, and 1 spawns no model.
    /// </summary>
    public int ID;
    public GameObject Prefab;
    public Sprite image; //item rendered in inventory not the back drop for interaction
    public AudioClip sound;
}
