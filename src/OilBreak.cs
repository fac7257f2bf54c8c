/*
 * Stops the player when it enters this trigger while moving in the wall's direction. Start turns
 * wallDir into a unit vector, and both trigger callbacks compare it with
 * PlayerBehaviour.instance.prevDir for layer 8 colliders, doing nothing while the player is
 * slipping or already collided.
 */
using UnityEngine;

public class OilBreak : MonoBehaviour
{
    public enum Direction
    {
        POSITIVE_X, POSITIVE_Z, NEGATIVE_X, NEGATIVE_Z
    }
    public Direction wallDir;

    Vector3 dirCheck;

    void Start()
    {
        switch (wallDir)
        {
            case Direction.POSITIVE_X:
                dirCheck = Vector3.right;
                break;
            case Direction.POSITIVE_Z:
                dirCheck = Vector3.forward;
                break;
            case Direction.NEGATIVE_X:
                dirCheck = Vector3.left;
                break;
            case Direction.NEGATIVE_Z:
                dirCheck = Vector3.back;
                break;
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == 8)
        {
            // Unity's Vector3 == compares approximately, so prevDir must point along this axis;
            // setting isCollided stops the test from passing again.
            if (PlayerBehaviour.instance.prevDir == dirCheck && !PlayerBehaviour.instance.isSlipping && !PlayerBehaviour.instance.isCollided)
            {
                PlayerBehaviour.instance.isCollided = true;
                PlayerBehaviour.instance.isMoving = false;

                PlayerBehaviour.instance.CancelMovement();
            }
        }
    }

    /// <summary>
    /// Repeats the test each frame without CancelMovement, so a player that entered while slipping
    /// is still stopped once slipping ends.
    /// </summary>
    private void OnTriggerStay(Collider col)
    {
        if (col.gameObject.layer == 8)
        {
            if (PlayerBehaviour.instance.prevDir == dirCheck && !PlayerBehaviour.instance.isSlipping && !PlayerBehaviour.instance.isCollided)
            {
                PlayerBehaviour.instance.isCollided = true;
                PlayerBehaviour.instance.isMoving = false;
            }
        }
    }
}
