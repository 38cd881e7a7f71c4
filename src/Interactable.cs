/*
 * Holds one item that an empty hand can pick up, plus a list of item IDs this object accepts as
 * deliveries. SpawnPoint calls SetItem to arm it. Interact then reports the new held ID and any
 * prefab back to Interaction.
 */
using UnityEngine;

public class Interactable : MonoBehaviour
{
    public float interactionTime = 1;
    public Sprite before;
    public Sprite after;
    public ItemSO item;
    public ItemSO[] IDList;
    public AudioSource aSource;
    public bool isInteracted = true;

    private void Awake()
    {
        // Starts as already interacted, whatever the inspector says, so nothing can be picked up
        // until SetItem runs.
        isInteracted = true;
    }

    private void Start()
    {
        aSource = gameObject.AddComponent<AudioSource>();
    }

    public virtual bool Interact(int interactionID, out int returnID, out GameObject returnOBJ, AudioClip wrongSound)
    {
        // By default the held ID comes back unchanged, which is the wrong-item outcome.
        returnID = interactionID;
        returnOBJ = null;

        // Pick-up needs an armed item and an empty hand (ID 0); it returns false because nothing
        // was delivered.
        if (!isInteracted && interactionID == 0 && item)
        {
            isInteracted = true;
            returnID = item.ID;
            returnOBJ = item.Prefab;

            GetComponent<SpawnPoint>().ClearSlot();
            if (after)
                GetComponent<SpriteRenderer>().sprite = after;
            FindObjectOfType<GameManagerScript>().SetHandText(item.itemName, item.image);
            item = null;
            return false;
        }

        for (int i = IDList.Length, j=0; j< i; j++)
        {
            if (IDList[j].ID == interactionID)
            {
                // A matching held ID is consumed, which leaves the hand empty.
                returnID = 0;
                if (after)
                    GetComponent<SpriteRenderer>().sprite = after;
                FindObjectOfType<GameManagerScript>().SetHandText("", null);
                aSource.PlayOneShot(IDList[j].sound);
                return true;
            }
        }

        aSource.PlayOneShot(wrongSound);
        return false;

    }

    public virtual void SetItem(ItemSO newItem)
    {
        if (before)
            GetComponent<SpriteRenderer>().sprite = before;
        item = newItem;
        isInteracted = false;
    }

    
}
