/*
 * Shows or hides one wallhold every frame to match the current camera angle. The angle comes from
 * the endurance or level manager, and each of the four flags says whether the wallhold exists at
 * that angle.
 */
using UnityEngine;

public class AngularWallhold : MonoBehaviour
{
    public Wallpoint wallhold;
    public bool angle1;
    public bool angle2;
    public bool angle3;
    public bool angle4;

    int currAngle => GameManager.endurance ? EnduranceLevelManager.instance.currentAngle : LevelManager.instance.currentAngle;

    private void Update()
    {
        // Only angles 1 to 4 are handled; any other value leaves the wallhold's active state
        // untouched.
        switch (currAngle)
        {
            case(1):
                wallhold.gameObject.SetActive(angle1);
                break;
            case(2):
                wallhold.gameObject.SetActive(angle2);
                break;
            case(3):
                wallhold.gameObject.SetActive(angle3);
                break;
            case(4):
                wallhold.gameObject.SetActive(angle4);
                break;
        }
    }
}
