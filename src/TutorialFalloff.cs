/*
 * Anything entering this trigger sends the player to 10 units above the tutorial start position.
 */
using UnityEngine;

public class TutorialFalloff : MonoBehaviour
{
    private void OnTriggerEnter()
    {
        PlayerBehaviour.instance.transform.position = TutorialManager.instance.tutorialLevelData.startPos + Vector3.up * 10f;
    }
}
