/*
 * Switches one collider according to whether a layer-8 collider is inside this trigger. By default
 * the target collider is on only while such a collider is inside; with disableCollider set the
 * roles invert, so it is off only while one is inside. Leaving starts a 0.3 second delay before
 * the outside state returns, and a new entry cancels that delay.
 */
using UnityEngine;

public class ColliderActivator : MonoBehaviour
{
    public bool disableCollider;
    public Collider _col;

    private bool isOnCol;

    private void Start()
    {
        isOnCol = false;
        // Applies the outside state at start; isOnCol is false here, so the check in
        // DisableCollider passes.
        DisableCollider();
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == 8)
        {
            if (!disableCollider)
            {
                _col.enabled = true;
            }
            else
            {
                _col.enabled = false;
            }
            isOnCol = true;

            // Cancels a pending restore from an earlier exit, so a quick leave and re-enter keeps
            // the inside state.
            CancelInvoke("DisableCollider");
        }
    }

    private void OnTriggerStay(Collider col)
    {
        if (col.gameObject.layer == 8)
        {
            if (!disableCollider)
            {
                _col.enabled = true;
            }
            else
            {
                _col.enabled = false;
            }
            isOnCol = true;
        }
    }

    /// <summary>
    /// Any collider leaving, not just layer 8, clears isOnCol and schedules the restore.
    /// </summary>
    private void OnTriggerExit()
    {
        isOnCol = false;
        Invoke("DisableCollider", 0.3f);
    }

    private void DisableCollider()
    {
        // If OnTriggerStay set isOnCol again during the 0.3 second wait, the restore is skipped.
        if (!isOnCol)
        {
            if (!disableCollider)
            {
                _col.enabled = false;
            }
            else
            {
                _col.enabled = true;
            }
        }
    }
}
