/*
 * Runs a secret floor tile in endurance mode. Start removes the tile's parent outside endurance or
 * on easy difficulty, and otherwise shows or hides the lock object according to
 * EnduranceLevelManager.secretExt. When layer 8 enters, a hidden lock means the secret is opened
 * through SecretUnlock, and the lock is then shown. The entry for levelIdToUnlock in
 * GameManager.playerData.dhthd is then set to PlayerData.dablbh.ltlgd, saved with IO.WriteData and
 * reported as achievement progress.
 */
using UnityEngine;

public class SecretFloorBehaviour : MonoBehaviour
{
    public int levelIdToUnlock;
    public GameObject lockObject;

    void Start()
    {
        if (!GameManager.endurance) { Destroy(transform.parent.gameObject); }
        else if (EnduranceLevelManager._difficulty == (int)EnduranceLevelManager.Difficulty.easy) { Destroy(transform.parent.gameObject); }
        else if (EnduranceLevelManager.secretExt)
        {
            lockObject.SetActive(true);
        }
        else { lockObject.SetActive(false); }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == 8)
        {
            // The lock acts as a once-only flag: the sound and SecretUnlock run only on an entry
            // made while the lock is hidden.
            if (!lockObject.activeInHierarchy)
            {
                AudioManager.PlaySFX(3);
                EnduranceLevelManager.instance.SecretUnlock(levelIdToUnlock);
            }
            lockObject.SetActive(true);

            // Data is written and achievements are reported only when the stored value changes,
            // through either a new key or a different value, so repeat visits cause no extra
            // writes.
            if (!GameManager.playerData.dhthd.ContainsKey(levelIdToUnlock))
            {
                GameManager.playerData.dhthd.Add(levelIdToUnlock, PlayerData.dablbh.ltlgd);
                IO.WriteData();

                Social.ReportProgress("SECRET_PATHFINDER_ACHIEVEMENT_ID", 100, (bool success) => {
                    // Nothing
                });
                // The second achievement needs all six keys, 900 to 905, to be present, whatever
                // their stored values.
                if (GameManager.playerData.dhthd.ContainsKey(900) &&
                     GameManager.playerData.dhthd.ContainsKey(901) &&
                     GameManager.playerData.dhthd.ContainsKey(902) &&
                     GameManager.playerData.dhthd.ContainsKey(903) &&
                     GameManager.playerData.dhthd.ContainsKey(904) &&
                     GameManager.playerData.dhthd.ContainsKey(905))
                {
                    Social.ReportProgress("SECRET_MASTER_ACHIEVEMENT_ID", 100, (bool success) => {
                        // Nothing
                    });
                }
            }
            else if (GameManager.playerData.dhthd[levelIdToUnlock] != PlayerData.dablbh.ltlgd)
            {
                GameManager.playerData.dhthd[levelIdToUnlock] = PlayerData.dablbh.ltlgd;
                IO.WriteData();

                Social.ReportProgress("SECRET_PATHFINDER_ACHIEVEMENT_ID", 100, (bool success) => {
                    // Nothing
                });
                if (GameManager.playerData.dhthd.ContainsKey(900) &&
                     GameManager.playerData.dhthd.ContainsKey(901) &&
                     GameManager.playerData.dhthd.ContainsKey(902) &&
                     GameManager.playerData.dhthd.ContainsKey(903) &&
                     GameManager.playerData.dhthd.ContainsKey(904) &&
                     GameManager.playerData.dhthd.ContainsKey(905))
                {
                    Social.ReportProgress("SECRET_MASTER_ACHIEVEMENT_ID", 100, (bool success) => {
                        // Nothing
                    });
                }
            }
        }
    }

}
