using UnityEngine;

public class Goal : Waypoint
{
    // chain reaction of camera moving before level ends
    void OnTriggerEnter(Collider col)
    {
        // Only the player (layer 8) reaches the goal.
        if (col.gameObject.layer != 8)
        {
            return;
        }

        StartCoroutine(CameraBehaviour.FollowPlayer());

        if (GameManager.endurance)
        {
            // functions differently for endurance, cos a new level is generated
            EnduranceLevelManager.ReachedGoal();
        }
        else if (GameManager.tutorial)
        {
            TutorialManager.ReachedGoal();
        }
        else
        {
            LevelManager.ReachedGoal();
        }
    }
}
