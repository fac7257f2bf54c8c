using UnityEngine;

public class Goal : Waypoint
{
    // chain reaction of camera moving before level ends
    void OnTriggerEnter(Collider col)
    {
        // Reacts to any collider, not just layer 8.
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
