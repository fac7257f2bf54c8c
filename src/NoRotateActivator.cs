/*
 * When a collider on layer 8 enters this trigger, copies ableToRotate into the active level
 * manager, which is EnduranceLevelManager in endurance mode and LevelManager otherwise.
 */
using UnityEngine;

public class NoRotateActivator : MonoBehaviour
{
    public bool ableToRotate;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == 8)
        {
            if (GameManager.endurance)
            {
                EnduranceLevelManager.instance.ableToRotate = ableToRotate;
            }
            else
            {
                LevelManager.instance.ableToRotate = ableToRotate;
            }
        }
    }
}
