/*
 * Retags this hold each physics step while a layer-8 collider stays in its trigger. For each
 * camera angle, its flag decides whether the hold is treated as a wallhold or a foothold. As a
 * wallhold it copies its Wallpoint's _wallID into the player's walledID; as a foothold it sets
 * walledID to -1. The result therefore depends on the angle at the moment of contact and is
 * updated while contact lasts.
 */
using UnityEngine;

/// <summary>
/// The Wallpoint is read by GetComponent each time the hold is a wallhold, so it must be present.
/// </summary>
[RequireComponent(typeof(Wallpoint))]
public class FootholdWallholdSwitch : MonoBehaviour
{
    [Header("Wallhold on")]
    public bool angle1;
    public bool angle2;
    public bool angle3;
    public bool angle4;

    private void OnTriggerStay(Collider col)
    {
        if (col.gameObject.layer == 8)
        {
            // An angle outside 1 to 4 leaves both the tag and the player's walledID as they were.
            switch (GameManager.endurance ? EnduranceLevelManager.instance.currentAngle : LevelManager.instance.currentAngle)
            {
                case 1:
                    if (angle1)
                    {
                        tag = "Wallhold";
                        PlayerBehaviour.instance.walledID = GetComponent<Wallpoint>()._wallID;
                    }
                    else
                    {
                        tag = "Foothold";
                        // -1 clears the player's wall reference whenever this hold acts as a
                        // foothold.
                        PlayerBehaviour.instance.walledID = -1;
                    }
                    break;
                case 2:
                    if (angle2)
                    {
                        tag = "Wallhold";
                        PlayerBehaviour.instance.walledID = GetComponent<Wallpoint>()._wallID;
                    }
                    else
                    {
                        tag = "Foothold";
                        PlayerBehaviour.instance.walledID = -1;
                    }
                    break;
                case 3:
                    if (angle3)
                    {
                        tag = "Wallhold";
                        PlayerBehaviour.instance.walledID = GetComponent<Wallpoint>()._wallID;
                    }
                    else
                    {
                        tag = "Foothold";
                        PlayerBehaviour.instance.walledID = -1;
                    }
                    break;
                case 4:
                    if (angle4)
                    {
                        tag = "Wallhold";
                        PlayerBehaviour.instance.walledID = GetComponent<Wallpoint>()._wallID;
                    }
                    else
                    {
                        tag = "Foothold";
                        PlayerBehaviour.instance.walledID = -1;
                    }
                    break;
            }
        }
    }
}
