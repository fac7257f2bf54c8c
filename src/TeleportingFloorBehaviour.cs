/*
 * Places the floor instantly at the FloorBehaviour position for the current angle every frame,
 * with no lerp.
 */
using UnityEngine;

/// <summary>
/// Reuses that component's positions array; positions[0] belongs to angle 1.
/// </summary>
[RequireComponent(typeof(FloorBehaviour))]
public class TeleportingFloorBehaviour : MonoBehaviour
{
    private int currAngle => GameManager.endurance ? EnduranceLevelManager.instance.currentAngle : LevelManager.instance.currentAngle;
    private FloorBehaviour fb;

    private void Start()
    {
        fb = GetComponent<FloorBehaviour>();
    }

    private void Update()
    {
        // Any angle other than 1 to 4 leaves the position unchanged.
        switch (currAngle)
        {
            case 1:
                transform.localPosition = fb.positions[0];
                break;
            case 2:
                transform.localPosition = fb.positions[1];
                break;
            case 3:
                transform.localPosition = fb.positions[2];
                break;
            case 4:
                transform.localPosition = fb.positions[3];
                break;
        }
    }
}
