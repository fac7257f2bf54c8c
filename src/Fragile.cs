/*
 * A waypoint that gives way under a layer-8 collider. Fall runs two seconds after entry, or a
 * quarter second after exit. It plays a sound, adds a Rigidbody to the parent so physics drops it,
 * and hides the parent two seconds later. Once it has fallen, anything staying in its trigger
 * pushes the player into moving, turns off the player's collider for 0.2 seconds, and disables
 * this collider.
 */
using UnityEngine;

[RequireComponent(typeof(Waypoint))]
public class Fragile : MonoBehaviour
{
    private bool isPlayerTrapped;

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == 8)
        {
            Invoke("Fall", 2f);
        }
    }

    /// <summary>
    /// No layer check here; the response is gated only by whether Fall has run.
    /// </summary>
    private void OnTriggerStay()
    {
        if (isPlayerTrapped)
        {
            PlayerBehaviour.instance.isMoving = true;
            PlayerBehaviour.instance.GetComponent<Collider>().enabled = false;
            Invoke("EnablePlayerCollider", 0.2f);
            GetComponent<Collider>().enabled = false;
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.layer == 8)
        {
            // Cancels every pending Invoke on this component, including the two-second Fall,
            // before scheduling the shorter one.
            CancelInvoke();
            Invoke("Fall", 0.25f);
            // Turning this trigger off means no further enter or exit events reach it.
            GetComponent<Collider>().enabled = false;
        }
    }

    private void Fall()
    {
        AudioManager.PlaySFX(1);
        isPlayerTrapped = true;
        transform.parent.gameObject.AddComponent<Rigidbody>();
        Invoke("DisableObject", 2f);
    }

    private void EnablePlayerCollider()
    {
        PlayerBehaviour.instance.GetComponent<Collider>().enabled = true;
    }

    private void DisableObject()
    {
        transform.parent.gameObject.SetActive(false);
    }
}
