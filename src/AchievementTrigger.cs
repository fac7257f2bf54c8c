/*
 * Reports an achievement through SocialManager when a collider on layer 8 enters this trigger
 * while the current camera angle matches one of the ticked angle flags. The enum value chosen in
 * the inspector selects the key that is reported.
 */
using UnityEngine;

public class AchievementTrigger : MonoBehaviour
{
    public enum AchievementID
    {
        SPODERMAN = 4,
        OILED = 5,
        MISCALCULATION = 16,
        TUMBLING = 15
    }

    public AchievementID achievementToUnlock;
    public bool angle1, angle2, angle3, angle4;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == 8)
        {
            // currentAngle holds a single value, so at most one of these four checks passes per
            // entry and the achievement is reported once. Endurance reads EnduranceLevelManager,
            // and every other mode reads LevelManager.
            if (angle1) { if (GameManager.endurance ? EnduranceLevelManager.instance.currentAngle == 1 : LevelManager.instance.currentAngle == 1) { UnlockAchievement(); } }
            if (angle2) { if (GameManager.endurance ? EnduranceLevelManager.instance.currentAngle == 2 : LevelManager.instance.currentAngle == 2) { UnlockAchievement(); } }
            if (angle3) { if (GameManager.endurance ? EnduranceLevelManager.instance.currentAngle == 3 : LevelManager.instance.currentAngle == 3) { UnlockAchievement(); } }
            if (angle4) { if (GameManager.endurance ? EnduranceLevelManager.instance.currentAngle == 4 : LevelManager.instance.currentAngle == 4) { UnlockAchievement(); } }
        }
    }

    void UnlockAchievement()
    {
        switch (achievementToUnlock)
        {
            case AchievementID.OILED: SocialManager.instance.ReportAchievement("oiled"); break;
            case AchievementID.SPODERMAN: SocialManager.instance.ReportAchievement("spoderman"); break;
            case AchievementID.MISCALCULATION: SocialManager.instance.ReportAchievement("miscalculation"); break;
            case AchievementID.TUMBLING: SocialManager.instance.ReportAchievement("tumbling"); break;
        }
    }
}
