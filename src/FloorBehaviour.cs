/*
 * Places a floor piece at one of four local positions, indexed by camera angle minus one. When the
 * manager reports a rotation in progress, a coroutine lerps the floor over 0.5 seconds toward the
 * position for nextAngle. isMoving keeps Update from starting a second move. In endurance mode it
 * also snaps to the current angle's position whenever no rotation is running.
 */
using System.Collections;

using UnityEngine;

public class FloorBehaviour : MonoBehaviour
{
    private bool isMoving;
    /// <summary>
    /// Indexed by angle - 1, so angle 1 uses positions[0]; an angle of 0 or above 4 would index
    /// outside the array.
    /// </summary>
    public Vector3[] positions = new Vector3[4];

    private void Start()
    {
        isMoving = false;
        if (GameManager.endurance)
        {
            transform.localPosition = positions[EnduranceLevelManager.instance.currentAngle - 1];
        }
        else
        {
            transform.localPosition = positions[LevelManager.instance.currentAngle - 1];
        }
    }

    private void Update()
    {
        if (GameManager.endurance)
        {
            if (EnduranceLevelManager.instance.isRotating && !isMoving)
            {
                // Starts the move on the first frame isRotating is seen. Later frames are skipped
                // because isMoving is true.
                StartCoroutine(MoveToNextPos(positions[EnduranceLevelManager.instance.nextAngle - 1]));
            }
            else if (!EnduranceLevelManager.instance.isRotating)
            {
                transform.localPosition = positions[EnduranceLevelManager.instance.currentAngle - 1];
            }
        }
        else if (LevelManager.instance.isRotating && !isMoving)
        {
            StartCoroutine(MoveToNextPos(positions[LevelManager.instance.nextAngle - 1]));
        }
    }

    private IEnumerator MoveToNextPos(Vector3 nextPos)
    {
        float timer = 0;
        isMoving = true;
        Vector3 currPos = transform.localPosition;

        // The lerp factor timer * 2 reaches 1 at 0.5 seconds. For example, timer 0.25 puts the
        // floor halfway. The loop also requires exact arrival, so it ends only on a step whose
        // clamped factor places the floor on nextPos.
        while (timer < 0.5f || transform.localPosition != nextPos)
        {
            timer += Time.fixedDeltaTime;
            transform.localPosition = Vector3.Lerp(currPos, nextPos, timer * 2f);
            yield return new WaitForFixedUpdate();
        }

        isMoving = false;
    }
}
