/*
 * Snaps the player onto the grid and resets its rotation when layer 8 enters.
 */
using UnityEngine;

public class PlayerIdentityRotation : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == 8)
        {
            PlayerBehaviour.instance.SnapPosToGrid(true);
        }
    }
}
