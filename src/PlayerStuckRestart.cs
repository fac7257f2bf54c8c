/*
 * Reloads the active scene if something stays in this trigger for 1.5 seconds. Entering restarts
 * the countdown and leaving stops it. In endurance mode the death count is incremented before the
 * reload.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerStuckRestart : MonoBehaviour
{
    private float t;

    private void OnTriggerEnter()
    {
        t = 1.5f;
        // One countdown at a time: another entry restarts it.
        StopAllCoroutines();
        StartCoroutine(RestartLevel());
    }

    private void OnTriggerExit()
    {
        // Stops the countdown; t is reset only on the next entry.
        StopAllCoroutines();
    }

    private IEnumerator RestartLevel()
    {
        while (t > 0f)
        {
            t -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        if (GameManager.endurance)
        {
            EnduranceLevelManager.deathCount++;
        }

        // Reloads by build index, so the current scene starts over.
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
    }
}
