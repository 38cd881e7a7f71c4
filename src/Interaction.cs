/*
 * Lets the player target the nearest usable object inside a circle and interact with it by key
 * press. Each frame it picks a target and moves a marker object onto it. On interactKey it runs a
 * coroutine that calls Interactable.Interact with the held ID, then puts the picked-up prefab in
 * the hand or clears the hand on delivery. interactID is the held item's ID, with 0 meaning empty,
 * and isInteracting blocks movement while the coroutine runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Interaction : MonoBehaviour
{
    public LayerMask interactableLayerMask;
    public KeyCode interactKey;
    public GameObject interactionPrefab;
    public int interactID;
    public Transform handTransform;

    public float interactRadius=5; //Cok kucuk oluyor duvara yapisiyorum.

    /// <summary>
    /// The marker is parked here when nothing is targeted.
    /// </summary>
    Vector3 idlePosition = new Vector3(-100, -100, -100);
    public Vector3 interactionOffset;

    GameObject interactionGO;
    GameObject lastObject;
    public bool isInteracting;


    public AudioClip interactAClip; //for item pick up sound
    public AudioClip wroungSound; //for wroung click sound
    AudioSource aSource;

    IEnumerator InteractIEnum(GameObject nearestInteractable, float seconds)
    {
        // While this is set, IsometricMovement zeroes the player's input.
        isInteracting = true;
        yield return new WaitForSecondsRealtime(seconds);
        GameObject tempGO;
        // interactID is passed in and written back, so it becomes the returned ID: the item's ID
        // on pick-up, 0 on delivery, unchanged on a wrong item.
        bool delivered= nearestInteractable.GetComponent<Interactable>().Interact(interactID, out interactID, out tempGO, wroungSound);
        if (tempGO)
        {
            Instantiate(tempGO, handTransform.position, Quaternion.identity, handTransform);
            aSource.PlayOneShot(interactAClip);
        }
        else if (delivered)
        {
            // Delivery empties the hand by destroying every child of handTransform.
            foreach (Transform child in handTransform.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
        }
        isInteracting = false;
    }

    private void Start()
    {
        // Parented under gameplayOBJ so the marker disappears when the ending hides gameplay.
        interactionGO = Instantiate(interactionPrefab, idlePosition, Quaternion.identity, FindObjectOfType<GameManagerScript>().gameplayOBJ.transform);
        aSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
        GameObject nearestInteractable = GetNearestInteractable();
        
        //Eger hedeflediimiz interactable farkliysa gizmos objesini konumlandirma
        if (lastObject != nearestInteractable)
            UpdateInteractionBox(nearestInteractable);

        //Eger hedeflediimiz bir interactable varsa ve oldu da E ye tiklanmissa interaction yap.
        if (Input.GetKeyDown(interactKey) && nearestInteractable)
        {
            StartCoroutine(InteractIEnum(nearestInteractable, 0));
        }

        
    }

    private void UpdateInteractionBox(GameObject GO)
    {
        if(GO)
        {
            interactionGO.transform.position = GO.transform.position;
        }
        else
        {
            interactionGO.transform.position = idlePosition;
        }
        lastObject = GO;
    }

    private GameObject GetNearestInteractable()
    {
        //Eger daire icindeki objeler dizisi bos ise null. doner.
        RaycastHit2D[] cast = Physics2D.CircleCastAll(transform.position + interactionOffset, interactRadius, Vector2.up, 0f, interactableLayerMask);

        // The cast above has zero distance, so it acts as an overlap test of the circle around the
        // offset point.
        int c = cast.Length;
        if(c == 0)
        {
            return null;
        }
        //Eger iiteraction radius icinde interactable var ise mesafelerini hesapla
        float distance = Mathf.Infinity;
        GameObject output = null;

        for (int i = 0; i < c; i++)
        {
            // Distance is measured from the player's position, not from the offset circle center.
            float tmpDist = (transform.position - cast[i].transform.position).magnitude;
            Interactable tmpInter = cast[i].transform.GetComponent<Interactable>();
            if (tmpDist < distance)
            {   
                // When empty-handed, only objects holding an item count; when holding something,
                // every object passes this check.
                if(interactID != 0 || tmpInter.item)
                {
                    // The object must also still have an unpicked item or accept deliveries at
                    // all. For example, holding ID 3 targets any object with a non-empty IDList,
                    // even one not listing 3, and Interact then plays the wrong sound.
                    if (!tmpInter.isInteracted || tmpInter.IDList.Length != 0)
                    {
                        distance = tmpDist;
                        output = cast[i].transform.gameObject;
                    }
                }
            }
        }
        
        return output;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Shows the targeting circle in the editor.
        Gizmos.DrawWireSphere(transform.position + interactionOffset, interactRadius);
    }
}
