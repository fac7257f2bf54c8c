using UnityEngine;
using System.Collections;

/// <summary>
/// Single player block. Trigger callbacks set contact and state flags; movement runs as coroutines
/// stepped once per physics tick.
/// </summary>
public class PlayerBehaviour : MonoBehaviour
{
    /// <summary>
    /// Last instance to run Awake wins. Other scripts reach the player only through this field.
    /// </summary>
    public static PlayerBehaviour instance;

    // Walking speed is a constant now
    const float MOVEMENT_TIME = 0.25f;

    // Hold whatever player has contacted with, to update player waypoint data
    Waypoint contactFloor;
    /// <summary>
    /// Read by Waypoint links to skip a jump when the player arrived from an excluded tile. Set
    /// each physics tick in OnTriggerStay, not on entry.
    /// </summary>
    [HideInInspector] public Waypoint previousContact;
    Wallpoint contactWall;

    /// <summary>
    /// Set in Awake. Every physics toggle assumes the object carries a Rigidbody.
    /// </summary>
    [HideInInspector] public Rigidbody _rb;

    // Boolean checks
    bool noMovement;
    /// <summary>
    /// True for the whole of a roll or slide, set again in MoveSlip, so wall snapping in
    /// OnTriggerStay waits until a roll ends.
    /// </summary>
    [HideInInspector] public bool isMoving;
    [HideInInspector] public bool isSlipping;
    [HideInInspector] public bool isCollided;
    /// <summary>
    /// Set by MoveSlip and cleared on the next foothold. It skips the landing thud once, right
    /// after a slide.
    /// </summary>
    bool wasSlipping;
    bool hasWallCamMoved; // Makes sure camera doesn't follow player every update while player is on wall

    // Keeps track of wall ID
    // -1: Not walling
    // 0-3: Walled (positive x wall, positive z wall, negative x wall, negative z wall respectively)
    // 4-7: Walled on bottom (positive x wall, positive z wall, negative x wall, negative z wall respectively)
    public int walledID;

    // Keeps track of current direction of motion (taken from PlayerController)
    [HideInInspector] public Vector3 prevDir;

    /// <summary>
    /// Idle only when no roll or slide is running and a surface has allowed movement.
    /// </summary>
    public bool isStationary
    {
        get { return (!isMoving && !isSlipping && !noMovement); }
    }

    void Awake()
    {
        // Setting player constants
        instance = this;
        // -1 means floor movement. PosDiffCalc and MoveToNextPos both branch on this value.
        walledID = -1;

        _rb = GetComponent<Rigidbody>();

        // Start player at no movement
        noMovement = true;

        // Set all checks to false during awake
        isMoving = isSlipping = isCollided = wasSlipping = hasWallCamMoved = false;
    }

    /// <summary>
    /// Contact with a surface decides the state: floor allows movement, wall pins the block without
    /// gravity, oil starts a slide.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        switch (col.tag)
        {
            case "Foothold":
                // Note the floor player is contacting
                contactFloor = col.GetComponent<Waypoint>();
                // Leaving a wall for a floor clears wall data, so later rolls use floor axes.
                contactWall = null;
                walledID = -1;

                // Sets player to be child of current floor (probably redundant if player never walks off walls)
                transform.SetParent(col.transform);

                // While a slide is running, landing does nothing here. The slide's own end snaps
                // the block.
                if (!isSlipping)
                {
                    // No slipping means standard movement
                    noMovement = false;
                    if (wasSlipping) { wasSlipping = false; } // Player thud SFX if there hasn't been slipping
                    else { AudioManager.PlaySFX(6); }

                    StartCoroutine(CameraBehaviour.FollowPlayer());

                    // Keep player within grid
                    SnapPosToGrid();
                }

                // Goal logic for Endurance Mode
                if (GameManager.endurance && EnduranceLevelManager.instance.levelTransition)
                {
                    // The camera is detached before geometry is deleted, so it is not carried
                    // along with the level.
                    CameraBehaviour.instance.transform.SetParent(null); // Keep camera facing the same direction
                    EnduranceLevelManager.instance.levelTransition = false;
                    StartCoroutine(EnduranceLevelManager.instance.DeleteGeometry());
                }
                break;
            case "Wallhold":
                // Thud SFX when player walls
                AudioManager.PlaySFX(6);

                // Note the wall player is contacting
                contactWall = col.GetComponent<Wallpoint>();
                // A Wallpoint is also a Waypoint, so previousContact can record walls the same way
                // as floors.
                contactFloor = contactWall;
                walledID = contactWall._wallID;

                // Sets player to be child of current floor (probably redundant if player never walks off walls)
                transform.SetParent(col.transform);

                // Pinning waits until a roll has finished, so the rolling coroutine is not stopped
                // halfway through.
                if (!isMoving && !isSlipping)
                {
                    // Stop gravity effects on wall
                    noMovement = false;
                    _rb.useGravity = false;
                    // Kinematic only until LateUpdate clears it. OnTriggerStay sets it again each
                    // physics tick.
                    _rb.isKinematic = true;

                    // Stop other movement-related functions
                    StopAllCoroutines();

                    // Keep player within grid
                    SnapPosToGrid();
                }
                break;
            case "Oil":
                // Oil keeps gravity on so the block does not hang mid-air during a slide.
                _rb.useGravity = true;

                // Note the floor player is contacting
                contactFloor = col.GetComponent<Waypoint>();
                contactWall = null;
                walledID = -1;

                // Sets player to be child of current floor (probably redundant if player never walks off walls)
                transform.SetParent(col.transform);

                // isCollided blocks a new slide after hitting a bush or crate, until the next roll
                // clears it.
                if (!isSlipping && !isCollided)
                {
                    // Thud SFX if player slips
                    if (col.GetComponent<Mute>()) { }
                    else { AudioManager.PlaySFX(6); }

                    // Player is slipping begin MoveSlip coroutine
                    StartCoroutine(MoveSlip(prevDir));

                    StartCoroutine(CameraBehaviour.FollowPlayer());

                    // (No need to snap player to grid if player is slipping)
                }
                break;
        }
    }

    /// <summary>
    /// Runs every physics tick and starts new slides as each one ends, so oil keeps moving the
    /// player along prevDir.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        switch (col.tag)
        {
            case "Foothold":
                if (!isSlipping)
                {
                    noMovement = false;
                    previousContact = contactFloor;
                    if (wasSlipping) { wasSlipping = false; }
                }
                break;
            case "Wallhold":
                // Unlike OnTriggerEnter, this only checks isMoving. A running slide also sets
                // isMoving, so this covers both cases.
                if (!isMoving)
                {
                    // Stop gravity effects on wall
                    noMovement = false;
                    _rb.useGravity = false;
                    _rb.isKinematic = true;

                    // Keep player within grid
                    SnapPosToGrid(true);

                    // previousContact becomes the wall
                    previousContact = contactFloor;

                    // Start to wall the camera if it hasn't started
                    if (!hasWallCamMoved) { StartCoroutine(CameraBehaviour.FollowPlayer()); hasWallCamMoved = true; }
                }
                break;
            case "Oil":
                if (!isSlipping)
                {
                    // previousContact becomes the oil
                    previousContact = contactFloor;

                    // For preventing movement on collision with bush/crate
                    if (!isCollided)
                    {
                        // Begin moving on oil
                        StartCoroutine(MoveSlip(prevDir));
                        // A new slide starts only when isSlipping is false. The slide that just
                        // finished sets it false, so this chains slides tile by tile.
                        StartCoroutine(CameraBehaviour.FollowPlayer());
                    }
                }
                break;
        }
    }

    void LateUpdate()
    {
        // Kinematic is undone every frame, so code that wants the block kept pinned must set it
        // again on each physics tick.
        _rb.isKinematic = false;
    }

    // Keep player position within grid
    public void SnapPosToGrid(bool rotation = false)
    {
        // Snap position
        transform.position = new Vector3(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y), Mathf.RoundToInt(transform.position.z));
        
        // Reorientate raycasting so that raycasting doesn't go in the path of gravity
        if (rotation)
        {
            // Rolling leaves the block rotated a multiple of 90 degrees. Resetting the rotation
            // keeps local axes equal to world axes.
            transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// _key values: 0 up, 1 left, 2 right, 3 down, taken relative to the camera angle.
    /// </summary>
    public void MovePlayerPos(int _key)
    {
        // Sets the correct x and z relative to where user is walking
        Vector3 posDiff = PosDiffCalc(_key);

        // Moving towards the direction of posDiff
        StartCoroutine(MoveToNextPos(posDiff));
    }

    // Determine direction of motion depending on camera angle 
    Vector3 PosDiffCalc(int _key)
    {
        // Camera angle comes from whichever manager is active: endurance first, then tutorial,
        // then normal levels. Angles 1 to 4 each rotate the key mapping a quarter turn.
        switch (GameManager.endurance ? EnduranceLevelManager.instance.currentAngle : GameManager.tutorial ? TutorialManager.instance.currentAngle : LevelManager.instance.currentAngle)
        {
            case 1:
                switch (_key)
                {
                    case 0: // Up
                        switch (walledID)
                        {
                            case 3: return new Vector3(0, -1, 0);
                            // On a wall at right angles to the key's direction, the key moves up
                            // the wall, and a bottom wall (5) does the same. The opposite wall
                            // maps that key to down.
                            case 1: case 5: return new Vector3(0, 1, 0); // Flip when wall is perpendicular
                            default: return new Vector3(0, 0, -1);
                        }

                    case 1: // Left
                        switch (walledID)
                        {
                            case 0: case 4: return new Vector3(0, 1, 0); // Flip when wall is perpendicular
                            case 2: return new Vector3(0, -1, 0);
                            default: return new Vector3(-1, 0, 0);
                        }

                    case 2: // Right
                        switch (walledID)
                        {
                            case 2: case 6: return new Vector3(0, 1, 0); // Flip when wall is perpendicular
                            case 0: return new Vector3(0, -1, 0);
                            default: return new Vector3(1, 0, 0);
                        }

                    case 3: // Down
                        switch (walledID)
                        {
                            case 3: case 7: return new Vector3(0, 1, 0); // Flip when wall is perpendicular
                            case 1: return new Vector3(0, -1, 0);
                            default: return new Vector3(0, 0, 1);
                        }
                }
                break;
            case 2:
                switch (_key)
                {
                    case 0: // Up
                        switch (walledID)
                        {
                            case 2: case 6: return new Vector3(0, 1, 0); // Flip when wall is perpendicular
                            case 0: return new Vector3(0, -1, 0);
                            default: return new Vector3(1, 0, 0);
                        }

                    case 1: // Left
                        switch (walledID)
                        {
                            case 3: return new Vector3(0, -1, 0);
                            case 1: case 5: return new Vector3(0, 1, 0); // Flip when wall is perpendicular
                            default: return new Vector3(0, 0, -1);
                        }

                    case 2: // Right
                        switch (walledID)
                        {
                            case 1: return new Vector3(0, -1, 0);
                            case 3: case 7: return new Vector3(0, 1, 0); // Flip when wall is perpendicular
                            default: return new Vector3(0, 0, 1);
                        }

                    case 3: // Down
                        switch (walledID)
                        {
                            case 0: case 4: return new Vector3(0, 1, 0); // Flip when wall is perpendicular
                            case 2: return new Vector3(0, -1, 0);
                            default: return new Vector3(-1, 0, 0);
                        }
                }
                break;
            case 3:
                switch (_key)
                {
                    case 0: // Up
                        switch (walledID)
                        {
                            case 1: return new Vector3(0, -1, 0);
                            case 3: case 7: return new Vector3(0, 1, 0); // Flip when wall is perpendicular
                            default: return new Vector3(0, 0, 1);
                        }

                    case 1: // Left
                        switch (walledID)
                        {
                            case 0: return new Vector3(0, -1, 0);
                            case 2: case 6: return new Vector3(0, 1, 0); // Flip when wall is perpendicular
                            default: return new Vector3(1, 0, 0);
                        }

                    case 2: // Right
                        switch (walledID)
                        {
                            case 0: case 4: return new Vector3(0, 1, 0); // Flip when wall is perpendicular
                            case 2: return new Vector3(0, -1, 0);
                            default: return new Vector3(-1, 0, 0);
                        }

                    case 3: // Down
                        switch (walledID)
                        {
                            case 1: case 5: return new Vector3(0, 1, 0); // Flip when wall is perpendicular
                            case 3: return new Vector3(0, -1, 0);
                            default: return new Vector3(0, 0, -1);
                        }
                }
                break;
            case 4:
                switch (_key)
                {
                    case 0: // Up
                        switch (walledID)
                        {
                            case 0: case 4: return new Vector3(0, 1, 0); // Flip when wall is perpendicular
                            case 2: return new Vector3(0, -1, 0);
                            default: return new Vector3(-1, 0, 0);
                        }

                    case 1: // Left
                        switch (walledID)
                        {
                            case 1: return new Vector3(0, -1, 0);
                            case 3: case 7: return new Vector3(0, 1, 0); // Flip when wall is perpendicular
                            default: return new Vector3(0, 0, 1);
                        }

                    case 2: // Right
                        switch (walledID)
                        {
                            case 3: return new Vector3(0, -1, 0);
                            case 1: case 5: return new Vector3(0, 1, 0); // Flip when wall is perpendicular
                            default: return new Vector3(0, 0, -1);
                        }

                    case 3: // Down
                        switch (walledID)
                        {
                            case 0: return new Vector3(0, -1, 0);
                            case 2: case 6: return new Vector3(0, 1, 0); // Flip when wall is perpendicular
                            default: return new Vector3(1, 0, 0);
                        }
                }
                break;
        }
        // An unknown angle or key gives zero, which still starts a roll of length zero.
        return Vector3.zero;
    }

    // Handles motion-related transformation of player
    IEnumerator MoveToNextPos(Vector3 posDiff)
    {
        // Rigidbody Physics
        _rb.useGravity = false;
        // Kinematic and gravity are switched off so physics does not fight the scripted roll.
        _rb.isKinematic = true;

        // Booleans for player state
        isMoving = true;
        // Blocks isStationary until a surface trigger clears it after landing.
        noMovement = true;
        hasWallCamMoved = false;

        // Countdown timer
        float t = MOVEMENT_TIME;
        // Height already applied. Each step adds only the change, so the block rises and falls
        // along a half sine that peaks at 0.2 at mid-roll.
        float previousHeight = 0;

        // Grab current wall tag
        int _wall = walledID;

        // Update to latest direction of movement
        this.prevDir = posDiff;

        while (t > 0f)
        {
            // Moving linearly towards wanted position
            t -= Time.fixedDeltaTime;

            // Rotation as it moves depends on walking plane
            float angle = Mathf.Lerp(0, 180, (MOVEMENT_TIME - t) / MOVEMENT_TIME);
            // For example, at a quarter of the roll the angle is 45, so the height is
            // 0.2*cos(45°)≈0.141.
            float displacementY = 0.2f * Mathf.Cos(Mathf.Deg2Rad * (90 - angle)), toDisplace = displacementY - previousHeight;

            // Checking for walled ID (orientation of walking)
            switch (_wall)
            {
                case -1: // If current walking plane is the floor
                    // Each physics step turns 90*dt/0.25 degrees. With a 0.02 s step that is 7.2
                    // degrees, which adds up to 90 over the roll.
                    transform.Rotate(new Vector3(posDiff.z * 90, 0, posDiff.x * -90) * Time.fixedDeltaTime / MOVEMENT_TIME, Space.World);
                    transform.Translate(posDiff.x * Time.fixedDeltaTime / MOVEMENT_TIME, toDisplace, posDiff.z * Time.fixedDeltaTime / MOVEMENT_TIME, Space.World);
                    previousHeight = displacementY;
                    break;
                case 0: // Positive X wall
                    transform.Rotate(new Vector3(0, posDiff.z * -90, posDiff.y * 90) * Time.fixedDeltaTime / MOVEMENT_TIME, Space.World);
                    transform.Translate(toDisplace, posDiff.y * Time.fixedDeltaTime / MOVEMENT_TIME, posDiff.z * Time.fixedDeltaTime / MOVEMENT_TIME, Space.World);
                    previousHeight = displacementY;
                    break;
                case 1: // Positive Z wall
                    transform.Rotate(new Vector3(posDiff.y * -90, posDiff.x * 90, 0) * Time.fixedDeltaTime / MOVEMENT_TIME, Space.World);
                    transform.Translate(posDiff.x * Time.fixedDeltaTime / MOVEMENT_TIME, posDiff.y * Time.fixedDeltaTime / MOVEMENT_TIME, toDisplace, Space.World);
                    previousHeight = displacementY;
                    break;
                case 2: // Negative X wall
                    transform.Rotate(new Vector3(0, posDiff.z * 90, posDiff.y * -90) * Time.fixedDeltaTime / MOVEMENT_TIME, Space.World);
                    transform.Translate(-toDisplace, posDiff.y * Time.fixedDeltaTime / MOVEMENT_TIME, posDiff.z * Time.fixedDeltaTime / MOVEMENT_TIME, Space.World);
                    previousHeight = displacementY;
                    break;
                case 3: // Negative Z wall
                    transform.Rotate(new Vector3(posDiff.y * 90, posDiff.x * -90, 0) * Time.fixedDeltaTime / MOVEMENT_TIME, Space.World);
                    transform.Translate(posDiff.x * Time.fixedDeltaTime / MOVEMENT_TIME, posDiff.y * Time.fixedDeltaTime / MOVEMENT_TIME, -toDisplace, Space.World);
                    previousHeight = displacementY;
                    break;
                case 4: // Bottom -x wall
                    // A bottom wall rolls like a floor when moveAsFloor allows it, and otherwise
                    // like the matching side wall. IDs 4–7 map to the side walls 0–3.
                    if (moveAsFloor) { goto case -1; }
                    else { goto case 0; }
                case 5: // Bottom +z wall
                    if (moveAsFloor) { goto case -1; }
                    else { goto case 1; }
                case 6: // Bottom +x wall
                    if (moveAsFloor) { goto case -1; }
                    else { goto case 2; }
                case 7: // Bottom -z wall
                    if (moveAsFloor) { goto case -1; }
                    else { goto case 3; }
            }

            // Steps once per physics tick, so the countdown matches fixedDeltaTime.
            yield return new WaitForFixedUpdate();
        }

        isMoving = false;
        // The roll has ended, so an oil slide may start again.
        isCollided = false;

        // Physics
        _rb.useGravity = true;

        // The snap corrects float drift so the block lands on whole units.
        SnapPosToGrid(true);
    }

    // Automated movement on Oil floors
    IEnumerator MoveSlip(Vector3 posDiff)
    {
        // Setting current bool states
        isSlipping = isMoving = wasSlipping = true;

        // Countdown timer
        float t = MOVEMENT_TIME;

        // Keeping track of direction
        prevDir = posDiff;

        // The start position is captured once, so the Lerp covers exactly one tile no matter what
        // else moves the player.
        Vector3 pos = transform.position;

        while (t > 0f)
        {
            t -= Time.fixedDeltaTime;

            // Continuous transformation
            transform.position = Vector3.Lerp(pos, pos + posDiff, (MOVEMENT_TIME - t) / MOVEMENT_TIME);

            yield return new WaitForFixedUpdate();
        }

        isSlipping = isMoving = false;

        // Just in case
        SnapPosToGrid();
    }

    // Cancelling active coroutines if necessary
    public void CancelMovement()
    {
        // Stops slides and rolls, including camera coroutines started from this object.
        StopAllCoroutines();
        _rb.useGravity = true;
        _rb.isKinematic = false;
    }

    // Bottom wall checker for floor calculations
    bool moveAsFloor
    {
        // True when the last move direction is one the bottom wall's ticked flags mark as floor
        // rolling. Needs contactWall set whenever walledID is 4–7.
        get
        {
            switch (walledID)
            {
                case 4:
                    if (prevDir == Vector3.right) { return true; }
                    else if (contactWall.positiveZ && prevDir == Vector3.forward) {return true;}
                    else if (contactWall.negativeZ && prevDir == Vector3.back) { return true; }
                    else { return false; }
                case 5:
                    if (prevDir == Vector3.forward) { return true; }
                    else if (contactWall.positiveX && prevDir == Vector3.right) { return true; }
                    else if (contactWall.negativeX && prevDir == Vector3.left) { return true; }
                    else { return false; }
                case 6:
                    if (prevDir == Vector3.left) { return true; }
                    else if (contactWall.positiveZ && prevDir == Vector3.forward) { return true; }
                    else if (contactWall.negativeZ && prevDir == Vector3.back) { return true; }
                    else { return false; }
                case 7:
                    if (prevDir == Vector3.back) { return true; }
                    else if (contactWall.positiveX && prevDir == Vector3.right) { return true; }
                    else if (contactWall.negativeX && prevDir == Vector3.left) { return true; }
                    else { return false; }
                default: return false;
            }
        }
    }
}
