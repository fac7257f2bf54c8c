/*
 * When a layer-8 collider leaves this trigger, the player is marked as moving.
 */
using UnityEngine;

public class UnbalancePlayer : MonoBehaviour
{
    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.layer == 8)
        {
            PlayerBehaviour.instance.isMoving = true;
        }
    }
}
