/*
 * Marks a waypoint as a wall and turns the inspector direction into the integer _wallID, which the
 * player reads on contact. PlayerBehaviour's moveAsFloor reads the four bool flags on bottom walls
 * to decide whether a move along that axis rolls as if on the floor.
 */
using UnityEngine;

public class Wallpoint : Waypoint
{
    public enum WallDirection
    {
        POSITIVE_X,
        POSITIVE_Z,
        NEGATIVE_X,
        NEGATIVE_Z,
        BTM_POS_X,
        BTM_POS_Z,
        BTM_NEG_X,
        BTM_NEG_Z
    }

    public WallDirection direction;

    [Header("Tick if player is rolling on the floor in these directions.")]
    public bool positiveX = false, positiveZ = false, negativeX = false, negativeZ = false;
    [HideInInspector] public int _wallID;

    // Starting by getting which wall it is
    void Start()
    {
        // The mapping follows declaration order, so POSITIVE_X gives 0 and BTM_NEG_Z gives 7;
        // _wallID stays 0 until Start runs.
        switch (direction)
        {
            case WallDirection.POSITIVE_X:
                _wallID = 0;
                break;
            case WallDirection.POSITIVE_Z:
                _wallID = 1;
                break;
            case WallDirection.NEGATIVE_X:
                _wallID = 2;
                break;
            case WallDirection.NEGATIVE_Z:
                _wallID = 3;
                break;
            case WallDirection.BTM_POS_X:
                _wallID = 4;
                break;
            case WallDirection.BTM_POS_Z:
                _wallID = 5;
                break;
            case WallDirection.BTM_NEG_X:
                _wallID = 6;
                break;
            case WallDirection.BTM_NEG_Z:
                _wallID = 7;
                break;
        }
    }
}
