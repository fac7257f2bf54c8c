/*
 * Reloads the active scene asynchronously when anything enters this trigger; in endurance mode it
 * does so only while GameManager.isInGame is set, and it increments deathCount first.
 */
using UnityEngine;

public class RestartLevel : MonoBehaviour
{
    private void OnTriggerEnter()
    {
        if (GameManager.endurance)
        {
            if (GameManager.isInGame)
            {
                EnduranceLevelManager.deathCount++;
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            }
        }
        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        }
    }
}
