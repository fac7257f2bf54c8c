/*
 * Drives the camera rig, a single instance reached through the static `instance` set in Start. The
 * rig's yaw is snapped to one of four fixed angles, and its child camera has a fixed pitch. Static
 * coroutines move the rig to follow the player and turn it 90 degrees around the player. They also
 * write the finished angle back to whichever manager is active (endurance, tutorial or level), set
 * up the angle for the next endurance level, and slide the view for the end-of-level UI. Several
 * methods branch on GameManager.endurance and GameManager.tutorial to pick the manager that holds
 * the current and next angle.
 */
using System.Collections;

using UnityEngine;

public class CameraBehaviour : MonoBehaviour
{
    public static CameraBehaviour instance;
    /// <summary>
    /// Yaw in degrees for angles 1 to 4; each step subtracts 90 (45, 315 = -45, 225, 135).
    /// </summary>
    public const int CAM_ANGLE_1 = 45;
    public const int CAM_ANGLE_2 = 315;
    public const int CAM_ANGLE_3 = 225;
    public const int CAM_ANGLE_4 = 135;
    /// <summary>
    /// Seconds of rotation left in CameraRotation; it is 0 when no turn is in progress.
    /// </summary>
    [HideInInspector] public float _rotRem;

    private void Start()
    {
        // All static methods go through this reference, so none of them may run before this Start.
        instance = this;
        if (!GameManager.tutorial)
        {
            // Outside the tutorial the start angle and position come from the level data; in the
            // tutorial the rig keeps its scene placement.
            ResetAngleAndPosition();
        }
        // Only the child camera gets this pitch; the rig's own rotation carries the yaw alone.
        GetComponentInChildren<Camera>().transform.localRotation = Quaternion.Euler(35.26f, 0f, 0f);
    }

    public static void ResetAngleAndPosition()
    {
        // Maps the manager's start-angle enum to the matching yaw. An unmatched value leaves the
        // rotation unchanged.
        switch (GameManager.endurance ? EnduranceLevelManager.instance.startAngle : LevelManager.instance.startAngle)
        {
            case LevelManager.CamAngles.CAM_ANGLE_1:
                instance.transform.rotation = Quaternion.Euler(0f, CAM_ANGLE_1, 0f);
                break;
            case LevelManager.CamAngles.CAM_ANGLE_2:
                instance.transform.rotation = Quaternion.Euler(0f, CAM_ANGLE_2, 0f);
                break;
            case LevelManager.CamAngles.CAM_ANGLE_3:
                instance.transform.rotation = Quaternion.Euler(0f, CAM_ANGLE_3, 0f);
                break;
            case LevelManager.CamAngles.CAM_ANGLE_4:
                instance.transform.rotation = Quaternion.Euler(0f, CAM_ANGLE_4, 0f);
                break;
        }

        // The rig starts 1 unit above the start position in endurance mode and 10 units above it
        // otherwise.
        instance.transform.position = GameManager.endurance ? EnduranceLevelManager.instance._levelData.startPos + Vector3.up : LevelManager.instance.startPos + (Vector3.up * 10f);
    }

    private void AdjustAngle()
    {
        // Unlike ResetAngleAndPosition, this also checks the tutorial manager. It snaps the rig to
        // the exact yaw of the current angle and discards any drift left by frame-step rotation.
        switch (GameManager.endurance ? EnduranceLevelManager.instance.currentAngle : GameManager.tutorial ? TutorialManager.instance.currentAngle : LevelManager.instance.currentAngle)
        {
            case 1:
                instance.transform.rotation = Quaternion.Euler(0f, CAM_ANGLE_1, 0f);
                break;
            case 2:
                instance.transform.rotation = Quaternion.Euler(0f, CAM_ANGLE_2, 0f);
                break;
            case 3:
                instance.transform.rotation = Quaternion.Euler(0f, CAM_ANGLE_3, 0f);
                break;
            case 4:
                instance.transform.rotation = Quaternion.Euler(0f, CAM_ANGLE_4, 0f);
                break;
        }
    }

    /// <summary>
    /// Moves the rig onto the player's position. In the plain case it lerps from wherever it is
    /// with a factor (0.2 - t) * 5 that grows each fixed step. With a 0.02 step the factors run
    /// 0.1, 0.2 and so on, and the step that takes t to zero or below uses 1 or more, so the rig
    /// ends exactly on the player.
    /// </summary>
    public static IEnumerator FollowPlayer()
    {
        float t = 0.2f;
        float u = 0.25f;
        Vector3 originalPos = instance.transform.position;
        instance.AdjustAngle();

        // When the player is slipping, the rig first tracks it for 0.25 seconds at no more than 10
        // units per second. It then waits, frame by frame, until the player reports a collision,
        // and only then does the final lerp.
        if (PlayerBehaviour.instance.isSlipping)
        {
            while (u > 0f)
            {
                u -= Time.fixedDeltaTime;
                instance.transform.position = Vector3.MoveTowards(instance.transform.position, PlayerBehaviour.instance.transform.position, Time.fixedDeltaTime * 10f);
                yield return new WaitForFixedUpdate();
            }

            while (!PlayerBehaviour.instance.isCollided)
            {
                yield return null;
            }

            while (t > 0f)
            {
                t -= Time.fixedDeltaTime;
                instance.transform.position = Vector3.Lerp(instance.transform.position, PlayerBehaviour.instance.transform.position, (0.2f - t) * 5f);
                yield return new WaitForFixedUpdate();
            }
        }
        else
        {
            while (t > 0f)
            {
                t -= Time.fixedDeltaTime;
                instance.transform.position = Vector3.Lerp(instance.transform.position, PlayerBehaviour.instance.transform.position, (0.2f - t) * 5f);
                yield return new WaitForFixedUpdate();
            }
        }
    }

    /// <summary>
    /// Turns the rig 90 degrees: 0.5 seconds at 180 degrees per second. True turns by -90 degrees,
    /// the direction that takes CAM_ANGLE_1 to CAM_ANGLE_2. Afterwards it copies the manager's
    /// nextAngle into currentAngle and resets nextAngle to 0.
    /// </summary>
    public static IEnumerator CameraRotation(bool direction)
    {
        if (GameManager.tutorial)
        {
            // In the tutorial, the player is marked as moving for the whole turn and released at
            // the end of the tutorial branch.
            PlayerBehaviour.instance.isMoving = true;
        }

        instance._rotRem = 0.5f;
        // While parented to the player, the rig follows any player movement during the turn; it is
        // unparented right after.
        instance.transform.SetParent(PlayerBehaviour.instance.transform);

        while (instance._rotRem > 0f)
        {
            instance._rotRem -= Time.fixedDeltaTime;

            if (direction)
            {
                instance.transform.Rotate(0f, -90f * Time.fixedDeltaTime * 2f, 0f);
            }
            else
            {
                instance.transform.Rotate(0f, 90f * Time.fixedDeltaTime * 2f, 0f);
            }

            yield return new WaitForFixedUpdate();
        }
        // The last step can overshoot the 90 degrees, and AdjustAngle at the end snaps the yaw
        // back to the exact value.
        instance._rotRem = 0f;

        instance.transform.parent = null;

        

        if (GameManager.endurance)
        {
            // For control types 0 and 4, a held left mouse button keeps isRotating true after the
            // turn. The wait loop below then holds the coroutine until the button is released.
            // Other control types clear the flag at once.
            if (PlayerPrefsManager.ControlType == 0 || PlayerPrefsManager.ControlType == 4)
            {
                if (!Input.GetMouseButton(0))
                {
                    EnduranceLevelManager.instance.isRotating = false;
                }
            }
            else
            {
                EnduranceLevelManager.instance.isRotating = false;
            }

            // currentAngle changes only after the visual turn, so objects that read it switch
            // after the rotation rather than during it.
            EnduranceLevelManager.instance.currentAngle = EnduranceLevelManager.instance.nextAngle;
            EnduranceLevelManager.instance.nextAngle = 0;

            while (EnduranceLevelManager.instance.isRotating)
            {
                if (!Input.GetMouseButton(0))
                {
                    EnduranceLevelManager.instance.isRotating = false;
                }
                yield return null;
            }
        }
        else if (GameManager.tutorial)
        {
            TutorialManager.instance.isRotating = false;
            PlayerBehaviour.instance.isMoving = false;
            TutorialManager.instance.currentAngle = TutorialManager.instance.nextAngle;
            TutorialManager.instance.nextAngle = 0;
        }
        else
        {
            if (PlayerPrefsManager.ControlType == 0 || PlayerPrefsManager.ControlType == 4)
            {
                if (!Input.GetMouseButton(0))
                {
                    LevelManager.instance.isRotating = false;
                }
            }
            else
            {
                LevelManager.instance.isRotating = false;
            }

            LevelManager.instance.currentAngle = LevelManager.instance.nextAngle;
            LevelManager.instance.nextAngle = 0;

            while (LevelManager.instance.isRotating)
            {
                if (!Input.GetMouseButton(0))
                {
                    LevelManager.instance.isRotating = false;
                }
                yield return null;
            }
        }

        instance.AdjustAngle();
    }

    /// <summary>
    /// Waits 0.75 seconds, then sets the rig's yaw and the endurance currentAngle from the start
    /// angle of the level data about to load. It then re-enables the player's BoxCollider.
    /// </summary>
    public static IEnumerator EnduranceNextLevelAngleTransition()
    {
        yield return new WaitForSeconds(0.75f);
        switch (EnduranceLevelManager._levelDataToLoad.startAngle)
        {
            case LevelManager.CamAngles.CAM_ANGLE_1:
                instance.transform.rotation = Quaternion.Euler(0f, CAM_ANGLE_1, 0f);
                EnduranceLevelManager.instance.currentAngle = 1;
                break;
            case LevelManager.CamAngles.CAM_ANGLE_2:
                instance.transform.rotation = Quaternion.Euler(0f, CAM_ANGLE_2, 0f);
                EnduranceLevelManager.instance.currentAngle = 2;
                break;
            case LevelManager.CamAngles.CAM_ANGLE_3:
                instance.transform.rotation = Quaternion.Euler(0f, CAM_ANGLE_3, 0f);
                EnduranceLevelManager.instance.currentAngle = 3;
                break;
            case LevelManager.CamAngles.CAM_ANGLE_4:
                instance.transform.rotation = Quaternion.Euler(0f, CAM_ANGLE_4, 0f);
                EnduranceLevelManager.instance.currentAngle = 4;
                break;
        }

        PlayerBehaviour.instance.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Runs on unscaled time, so it still animates while the time scale is 0. Over 0.5 seconds it
    /// moves the camera about 5 units to its right and the controls object 5 units left in the
    /// rig's space.
    /// </summary>
    public static IEnumerator EndAnimUI()
    {
        float t = 0;
        while (t < 0.5)
        {
            t += Time.unscaledDeltaTime;
            instance.GetComponentInChildren<Camera>().transform.Translate(Vector3.right * 10f * Time.unscaledDeltaTime);
            ControlsManager.instance.transform.Translate(Vector3.left * 10f * Time.unscaledDeltaTime, instance.transform);
            yield return new WaitForEndOfFrame();
        }
    }
}
