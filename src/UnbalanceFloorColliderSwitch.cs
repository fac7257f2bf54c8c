/*
 * Each frame, picks which of two colliders is enabled for the current camera angle. If the angle's
 * flag is set, the box collider is disabled and the unbalance collider enabled; otherwise the
 * reverse. Outside angles 1 to 4 both colliders keep their current state.
 */
using UnityEngine;

public class UnbalanceFloorColliderSwitch : MonoBehaviour
{
    /// <summary>
    /// Used when the current angle's flag is off.
    /// </summary>
    public Collider boxCollider;
    /// <summary>
    /// Used when the current angle's flag is on.
    /// </summary>
    public Collider unBalanceCollider;

    [Header("Angles to unbalance")]
    public bool angle1;
    public bool angle2;
    public bool angle3;
    public bool angle4;

    private void Update()
    {
        // The angle is read each frame, so the switch follows a rotation as soon as currentAngle
        // changes.
        switch (GameManager.endurance ? EnduranceLevelManager.instance.currentAngle : LevelManager.instance.currentAngle)
        {
            case 1:
                if (angle1)
                {
                    // Within each case, the collider being turned off is disabled before the other
                    // is enabled.
                    boxCollider.enabled = false;
                    unBalanceCollider.enabled = true;
                }
                else
                {
                    unBalanceCollider.enabled = false;
                    boxCollider.enabled = true;
                }
                break;
            case 2:
                if (angle2)
                {
                    boxCollider.enabled = false;
                    unBalanceCollider.enabled = true;
                }
                else
                {
                    unBalanceCollider.enabled = false;
                    boxCollider.enabled = true;
                }
                break;
            case 3:
                if (angle3)
                {
                    boxCollider.enabled = false;
                    unBalanceCollider.enabled = true;
                }
                else
                {
                    unBalanceCollider.enabled = false;
                    boxCollider.enabled = true;
                }
                break;
            case 4:
                if (angle4)
                {
                    boxCollider.enabled = false;
                    unBalanceCollider.enabled = true;
                }
                else
                {
                    unBalanceCollider.enabled = false;
                    boxCollider.enabled = true;
                }
                break;
        }
    }
}
