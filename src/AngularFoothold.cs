/*
 * Shows or hides one foothold every frame to match the current camera angle. The angle comes from
 * the endurance manager in endurance mode and from the level manager otherwise, and each of the
 * four flags says whether the foothold exists at that angle.
 */
using UnityEngine;

public class AngularFoothold : MonoBehaviour
{
    public Waypoint foothold = null;
    public bool angle1;
    public bool angle2;
    public bool angle3;
    public bool angle4;


    int currAngle => GameManager.endurance ? EnduranceLevelManager.instance.currentAngle : LevelManager.instance.currentAngle;

    private void Update()
    {
        // An angle outside 1 to 4, such as 0, matches no case, so the foothold keeps whatever
        // active state it last had.
        switch (currAngle)
        {
            case (1):
                foothold.gameObject.SetActive(angle1);
                break;
            case (2):
                foothold.gameObject.SetActive(angle2);
                break;
            case (3):
                foothold.gameObject.SetActive(angle3);
                break;
            case (4):
                foothold.gameObject.SetActive(angle4);
                break;
        }
    }
}
