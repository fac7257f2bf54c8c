/*
 * When a layer-8 collider enters, the player is snapped to the grid and stops moving.
 */
using UnityEngine;

public class PlayerStick : MonoBehaviour
{
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == 8)
        {
            PlayerBehaviour.instance.SnapPosToGrid(true);
            PlayerBehaviour.instance.isMoving = false;
        }
    }
}
