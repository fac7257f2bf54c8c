/*
 * Teleports the player between linked waypoints depending on the current camera angle. When layer
 * 8 enters, the link for the active angle is used unless the player's previous contact appears in
 * that angle's exclusion array. MoveToPosition then ends any slide onto a non-oil tile and places
 * the player half a unit above the linked waypoint.
 */
using UnityEngine;
using System.Collections;

public class Waypoint : MonoBehaviour
{
    //links up with other waypoints if player is in a certain axis
    public Waypoint linkAtAngle1, linkAtAngle2, linkAtAngle3, linkAtAngle4;

    // if player is previously from one of the excluded waypoints, it will not link
    [Header("Exclude if Player was previously from")]
    public Waypoint[] angle1, angle2, angle3, angle4;
    /// <summary>
    /// The field is shared across entries and angles, but every check below sets it again before
    /// reading it.
    /// </summary>
    bool change = true;

    //returns the position of this game object
    public Vector3 position
    {
        // For example, a waypoint at (2, 0, 3) yields (2, 0.5, 3), which is where linked moves put
        // the player.
        get { return transform.position + Vector3.up / 2; }
    }

    private int currAngle
    {
        get { return GameManager.endurance ? EnduranceLevelManager.instance.currentAngle : GameManager.tutorial ? TutorialManager.instance.currentAngle : LevelManager.instance.currentAngle; }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == 8)
        {
            // At most one of these blocks runs per entry, because currAngle holds a single value;
            // a missing link skips the block.
            if (currAngle == 1 && linkAtAngle1)
            {
                // A match sets change to false and stops the scan, while each non-matching element
                // sets it to true, so the result is false exactly when previousContact is in the
                // array.
                for (int i = 0; i < angle1.Length; i++)
                {
                    if (angle1[i] == PlayerBehaviour.instance.previousContact)
                    {
                        change = false; break;
                    }
                    change = true;
                }
                // An empty array never enters the loop, so this line lets an empty exclusion list
                // always allow the move.
                if (angle1.Length == 0) { change = true; }
                if (change) { StartCoroutine(MoveToPosition(1)); }
            }

            if (currAngle == 2 && linkAtAngle2)
            {
                for (int i = 0; i < angle2.Length; i++)
                {
                    if (angle2[i] == PlayerBehaviour.instance.previousContact)
                    {
                        change = false; break;
                    }
                    change = true;
                }
                if (angle2.Length == 0) { change = true; }
                if (change) { StartCoroutine(MoveToPosition(2)); }
            }

            if (currAngle == 3 && linkAtAngle3)
            {
                for (int i = 0; i < angle3.Length; i++)
                {
                    if (angle3[i] == PlayerBehaviour.instance.previousContact)
                    {
                        change = false; break;
                    }
                    change = true;
                }
                if (angle3.Length == 0) { change = true; }
                if (change) { StartCoroutine(MoveToPosition(3)); }
            }

            if (currAngle == 4 && linkAtAngle4)
            {
                for (int i = 0; i < angle4.Length; i++)
                {
                    if (angle4[i] == PlayerBehaviour.instance.previousContact)
                    {
                        change = false; break;
                    }
                    change = true;
                }
                if (angle4.Length == 0) { change = true; }
                if (change) { StartCoroutine(MoveToPosition(4)); }
            }
        }
    }

    //transitions player from one object to other object
    IEnumerator MoveToPosition(int i)
    {
        // Entering a waypoint not tagged Oil stops a running slide and clears the flags that the
        // stopped MoveSlip would have reset. On an oil waypoint the slide keeps running.
        if (PlayerBehaviour.instance.isSlipping && tag != "Oil")
        {
            PlayerBehaviour.instance.StopAllCoroutines();
            PlayerBehaviour.instance.isSlipping = PlayerBehaviour.instance.isMoving = false;
        }

        switch (i)
        {
            case 1:
                PlayerBehaviour.instance.transform.position = linkAtAngle1.position;
                break;
            case 2:
                PlayerBehaviour.instance.transform.position = linkAtAngle2.position;
                break;
            case 3:
                PlayerBehaviour.instance.transform.position = linkAtAngle3.position;
                break;
            case 4:
                PlayerBehaviour.instance.transform.position = linkAtAngle4.position;
                break;
        }

        // All the work happens before this first yield, so the move is applied during the
        // StartCoroutine call itself.
        yield return null;
    }
}
