/*
 * Invokes the assigned event whenever any 2D collider enters this trigger.
 */
using UnityEngine;
using UnityEngine.Events;

public class Doorway : MonoBehaviour
{
    public UnityEvent triggerEvent;

    private void OnTriggerEnter2D(Collider2D other)
    {
        triggerEvent.Invoke();
    }
}
