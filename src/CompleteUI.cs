/*
 * Shows the level-complete screen and records the result in GameManager.playerData. The static
 * Load is the entry point and works through the singleton set in Start, so Start must have run
 * before Load is called. In time-trial mode Load compares LevelManager.timeTaken with the stored
 * best and the level's medal times, updates the level's hyimbgc entry and the medal counters,
 * starts ShowMedals, formats the times and submits a leaderboard score. Otherwise it updates the
 * dhthd entries for this level and the next and wires the next-level button. Both paths slide the
 * panel in with ShowUI and end with IO.WriteData.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class CompleteUI : MonoBehaviour
{
    /// <summary>
    /// Set in Start; every static entry point dereferences it, so it is null until this component's
    /// Start has run.
    /// </summary>
    public static CompleteUI instance;

    /// <summary>
    /// Panel that ShowUI slides from x = 440 to x = 0.
    /// </summary>
    public RectTransform endRect;
    /// <summary>
    /// Normal-mode result panel; timeEndUI below is the time-trial one, and Load activates only one
    /// of the two.
    /// </summary>
    public GameObject endUI;
    public GameObject timeEndUI;
    
    public GameObject newRecord;
    
    /// <summary>
    /// Level name in the time-trial panel; LevelNameText below is its counterpart in the normal
    /// panel.
    /// </summary>
    public Text levelNameText;
    
    public Text LevelIdText;
    public Text LevelNameText;

    public Text timeTaken;
    public Text bestTimeText;
    
    /// <summary>
    /// Activated by ShowMedals, either at once for medals already held or one by one for new ones.
    /// </summary>
    public GameObject bronzeMedal;
    public GameObject silverMedal;
    public GameObject goldMedal;
    public GameObject devMedal;

    /// <summary>
    /// Shown in normal mode when this level's dhthd entry was missing or not yet jxcwh.
    /// </summary>
    public GameObject timeUnlocked;

    public Animation medalAnim;

    public Button nextLevelBtn;
    public Button replayBtn;
    public Button timeTrialBtn;
    public Button hiscoreBtn;

    /// <summary>
    /// Stored best time for the current level in seconds; stays -1 when the level has no hyimbgc
    /// entry yet.
    /// </summary>
    float bestTime;

    private void Start()
    {
        instance = this;

        bestTime = -1;
    }

    public static void Load()
    {
        AudioManager.PlaySFX((int)AudioID.Complete);

        // Both coroutines start before the mode branch, so the panel and camera animate in either
        // mode.
        instance.StartCoroutine(instance.ShowUI());
        instance.StartCoroutine(CameraBehaviour.EndAnimUI());

        if (GameManager.timeTrial)
        {
            instance.timeEndUI.SetActive(true);

            instance.replayBtn.onClick.AddListener(instance.LoadTimeTrial);
            instance.hiscoreBtn.onClick.AddListener(instance.LoadHiScores);

            bool isNewBest = false;
            
            bool bronzeUnlocked = false;
            bool silverUnlocked = false;
            bool goldUnlocked = false;
            bool devUnlocked = false;

            bool newBronze = false;
            bool newSilver = false;
            bool newGold = false;
            bool newDev = false;

            // First time-trial completion of this level: an entry with best -1 and no medals is
            // added so the update below finds the key, and isNewBest is forced because there is
            // nothing to beat.
            if (!GameManager.playerData.hyimbgc.ContainsKey(LevelManager.instance._levelData.levelId))
            {
                GameManager.playerData.hyimbgc.Add(LevelManager.instance._levelData.levelId, new PlayerTimeTrial(LevelManager.instance._levelData.levelId, -1, false, false, false, false));

                isNewBest = true;
            }
            else
            {
                // bgch is read as the stored best and kuxy, agdt, oxdi, jzhl as the four medal
                // flags, in the same order they are passed to the PlayerTimeTrial constructor.
                instance.bestTime = GameManager.playerData.hyimbgc[LevelManager.instance._levelData.levelId].bgch;
                
                bronzeUnlocked = GameManager.playerData.hyimbgc[LevelManager.instance._levelData.levelId].kuxy;
                silverUnlocked = GameManager.playerData.hyimbgc[LevelManager.instance._levelData.levelId].agdt;
                goldUnlocked = GameManager.playerData.hyimbgc[LevelManager.instance._levelData.levelId].oxdi;
                devUnlocked = GameManager.playerData.hyimbgc[LevelManager.instance._levelData.levelId].jzhl;
            }
            
            // Only a strictly faster run counts; equalling the best does not. Example: with a best
            // of 42.0, a run of 41.9 is a new best and a run of 42.0 is not.
            if (LevelManager.timeTaken < instance.bestTime || isNewBest)
            {
                isNewBest = true;
            }

            // Each threshold is tested on its own and inclusively, so one run can earn several
            // medals. A medal is new only if its stored flag was false, so each playerData counter
            // rises at most once per level. Example: bronze 60, silver 45, gold 30 and a run of 40
            // with nothing held earns bronze and silver and adds 1 to kuxy and agdt.
            if (LevelManager.timeTaken <= LevelManager.instance._levelData.bronzeTime && !bronzeUnlocked)
            {
                newBronze = true;
                GameManager.playerData.kuxy++;
            }

            if (LevelManager.timeTaken <= LevelManager.instance._levelData.silverTime && !silverUnlocked)
            {
                newSilver = true;
                GameManager.playerData.agdt++;
            }

            if (LevelManager.timeTaken <= LevelManager.instance._levelData.goldTime && !goldUnlocked )
            {
                newGold = true;
                GameManager.playerData.oxdi++;
            }

            if (LevelManager.timeTaken <= LevelManager.instance._levelData.devTime && !devUnlocked)
            {
                newDev = true;
                GameManager.playerData.jzhl++;

                Social.ReportProgress("ACHIEVEMENT_ID_DEV_MEDAL", 100f, (bool success) => { });

                // Tested against the already incremented jzhl, so the run that brings it to 35
                // reports this achievement.
                if (GameManager.playerData.jzhl >= 35)
                {
                    Social.ReportProgress("ACHIEVEMENT_ID_ALL_DEV_MEDALS", 100f, (bool success) => { });
                }
            }

            // Started before the flags are merged below, and the bools are passed by value, so the
            // coroutine receives the medals held before this run and animates only the new ones.
            instance.StartCoroutine(instance.ShowMedals(bronzeUnlocked, silverUnlocked, goldUnlocked, devUnlocked, newBronze, newSilver, newGold, newDev));

            // A newX flag is only true when the matching flag was false, so these four blocks
            // amount to OR-ing the new medals into the flags saved below.
            if ((!bronzeUnlocked) && newBronze)
            {
                bronzeUnlocked = true;
            }

            if ((!silverUnlocked) && newSilver)
            {
                silverUnlocked = true;
            }

            if ((!goldUnlocked) && newGold)
            {
                goldUnlocked = true;
            }

            if ((!devUnlocked) && newDev)
            {
                devUnlocked = true;
            }

            // The entry is rewritten only on a new best, replacing the time and all four flags
            // together.
            if (isNewBest)
            {
                GameManager.playerData.hyimbgc[LevelManager.instance._levelData.levelId] = new PlayerTimeTrial(LevelManager.instance._levelData.levelId, LevelManager.timeTaken, bronzeUnlocked, silverUnlocked, goldUnlocked, devUnlocked);
            }

            // Font and level name follow the game language; Chinese and ChineseSimplified share a
            // case and any unlisted language falls back to English. First throws if stringData[0]
            // has no entry whose id matches the level id.
            switch (GameManager.lang)
            {
                case SystemLanguage.English:
                    instance.levelNameText.font = GameManager.instance.fontEn;
                    instance.levelNameText.text = GameManager.instance.stringData[0].data.First(str => str.id == LevelManager.instance.levelId.ToString()).en;
                    break;
                case SystemLanguage.Japanese:
                    instance.levelNameText.font = GameManager.instance.fontJp;
                    instance.levelNameText.text = GameManager.instance.stringData[0].data.First(str => str.id == LevelManager.instance.levelId.ToString()).jp;
                    break;
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    instance.levelNameText.font = GameManager.instance.fontZh_cn;
                    instance.levelNameText.text = GameManager.instance.stringData[0].data.First(str => str.id == LevelManager.instance.levelId.ToString()).zh_cn;
                    break;
                case SystemLanguage.ChineseTraditional:
                    instance.levelNameText.font = GameManager.instance.fontZh_tw;
                    instance.levelNameText.text = GameManager.instance.stringData[0].data.First(str => str.id == LevelManager.instance.levelId.ToString()).zh_tw;
                    break;
                default:
                    instance.levelNameText.font = GameManager.instance.fontEn;
                    instance.levelNameText.text = GameManager.instance.stringData[0].data.First(str => str.id == LevelManager.instance.levelId.ToString()).en;
                    break;
            }

            // Formats as MM'SS"CC with the hundredths truncated: 75.5 s gives 1 minute, 15 seconds
            // and 500 ms, so "01'15"50". TotalMinutes is used instead of Minutes so times over an
            // hour keep counting minutes rather than wrapping at 59.
            int minutes = Mathf.FloorToInt((float)System.TimeSpan.FromSeconds(LevelManager.timeTaken).TotalMinutes);
            
            // Two-digit padding applies only below 100 minutes; 6000 s prints as "100'00"00".
            if (minutes < 100)
            {
                instance.timeTaken.text = minutes.ToString().PadLeft(2, '0') + "'" + System.TimeSpan.FromSeconds(LevelManager.timeTaken).Seconds.ToString().PadLeft(2, '0') + "\"" + (System.TimeSpan.FromSeconds(LevelManager.timeTaken).Milliseconds / 10).ToString().PadLeft(2, '0');
            }
            else
            {
                instance.timeTaken.text = minutes.ToString() + "'" + System.TimeSpan.FromSeconds(LevelManager.timeTaken).Seconds.ToString().PadLeft(2, '0') + "\"" + (System.TimeSpan.FromSeconds(LevelManager.timeTaken).Milliseconds / 10).ToString().PadLeft(2, '0');
            }

            // On a new best, the best-time label repeats this run's string; otherwise the previous
            // bestTime is formatted the same way.
            if (isNewBest)
            {
                instance.bestTimeText.text = instance.timeTaken.text;

                instance.newRecord.SetActive(true);
            }
            else
            {
                minutes = Mathf.FloorToInt((float)System.TimeSpan.FromSeconds(instance.bestTime).TotalMinutes);

                if (minutes < 100)
                {
                    instance.bestTimeText.text = minutes.ToString().PadLeft(2, '0') + "'" + System.TimeSpan.FromSeconds(instance.bestTime).Seconds.ToString().PadLeft(2, '0') + "\"" + (System.TimeSpan.FromSeconds(instance.bestTime).Milliseconds / 10).ToString().PadLeft(2, '0');
                }
                else
                {
                    instance.bestTimeText.text = minutes.ToString() + "'" + System.TimeSpan.FromSeconds(instance.bestTime).Seconds.ToString().PadLeft(2, '0') + "\"" + (System.TimeSpan.FromSeconds(instance.bestTime).Milliseconds / 10).ToString().PadLeft(2, '0');

                }
            }

            // The score is hundredths of a second times ten: 75.5 s gives floor(7550) * 10 =
            // 75500.
            int guiHiScore = Mathf.FloorToInt(LevelManager.timeTaken * 100) * 10;

            SocialManager.instance.SubmitScoreToLeaderboards(guiHiScore, LevelManager.instance._levelData.levelId);
        }
        else
        {
            instance.endUI.SetActive(true);

            // Either a missing entry or any state other than jxcwh shows timeUnlocked, so it
            // appears only the first time this level reaches jxcwh.
            if (!GameManager.playerData.dhthd.ContainsKey(LevelManager.instance.levelId))
            {
                instance.timeUnlocked.SetActive(true);
            }
            else if (GameManager.playerData.dhthd[LevelManager.instance.levelId] != PlayerData.dablbh.jxcwh)
            {
                instance.timeUnlocked.SetActive(true);
            }

            // Written after the check above, so that check sees the previous state.
            GameManager.playerData.dhthd[LevelManager.instance.levelId] = PlayerData.dablbh.jxcwh;

            // A nextLevelID of 0 or less ends the sequence. Otherwise the next level is set to
            // ltlgd unless it is already jxcwh, so replaying never lowers a level that has reached
            // jxcwh.
            if (LevelManager.instance.nextLevelID > 0)
            {
                if (!GameManager.playerData.dhthd.ContainsKey(LevelManager.instance.nextLevelID))
                {
                    GameManager.playerData.dhthd[LevelManager.instance.nextLevelID] = PlayerData.dablbh.ltlgd;
                }
                else if (GameManager.playerData.dhthd[LevelManager.instance.nextLevelID] != PlayerData.dablbh.jxcwh)
                {
                    GameManager.playerData.dhthd[LevelManager.instance.nextLevelID] = PlayerData.dablbh.ltlgd;
                }

                instance.nextLevelBtn.onClick.AddListener(instance.LoadNextLevel);
            }
            else
            {
                // Last level: hyimcxih is set, the next button is disabled and the challenge
                // achievement is reported.
                GameManager.playerData.hyimcxih = true;

                instance.nextLevelBtn.interactable = false;

                Social.ReportProgress("ACHIEVEMENT_ID_FINISHED_CHALLENGE", 100f, (bool success) => { });
            }

            instance.timeTrialBtn.onClick.AddListener(instance.LoadTimeTrial);

            // Example: level id 7 shows "Level 07".
            instance.LevelIdText.text = "Level " + LevelManager.instance._levelData.levelId.ToString().PadLeft(2, '0');

            // Same language selection as in the time-trial branch, written to the normal panel's
            // label.
            switch (GameManager.lang)
            {
                case SystemLanguage.English:
                    instance.LevelNameText.font = GameManager.instance.fontEn;
                    instance.LevelNameText.text = GameManager.instance.stringData[0].data.First(str => str.id == LevelManager.instance.levelId.ToString()).en;
                    break;
                case SystemLanguage.Japanese:
                    instance.LevelNameText.font = GameManager.instance.fontJp;
                    instance.LevelNameText.text = GameManager.instance.stringData[0].data.First(str => str.id == LevelManager.instance.levelId.ToString()).jp;
                    break;
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    instance.LevelNameText.font = GameManager.instance.fontZh_cn;
                    instance.LevelNameText.text = GameManager.instance.stringData[0].data.First(str => str.id == LevelManager.instance.levelId.ToString()).zh_cn;
                    break;
                case SystemLanguage.ChineseTraditional:
                    instance.LevelNameText.font = GameManager.instance.fontZh_tw;
                    instance.LevelNameText.text = GameManager.instance.stringData[0].data.First(str => str.id == LevelManager.instance.levelId.ToString()).zh_tw;
                    break;
                default:
                    instance.LevelNameText.font = GameManager.instance.fontEn;
                    instance.LevelNameText.text = GameManager.instance.stringData[0].data.First(str => str.id == LevelManager.instance.levelId.ToString()).en;
                    break;
            }

        }

        // Runs after every playerData change in both branches, so all of those changes are in
        // place when it is called.
        IO.WriteData();
    }

    /// <summary>
    /// Medals already held appear at once. After 0.5 s, each new medal is activated in bronze,
    /// silver, gold, dev order, with the shared medalAnim replayed and sound 4 played, 0.3 s apart
    /// and with no wait after the last. WaitForSeconds follows scaled time, unlike ShowUI.
    /// </summary>
    IEnumerator ShowMedals(bool bronze, bool silver, bool gold, bool dev, bool newBronze, bool newSilver, bool newGold, bool newDev)
    {
        if (bronze)
        {
            instance.bronzeMedal.SetActive(true);
        }

        if (silver)
        {
            instance.silverMedal.SetActive(true);
        }

        if (gold)
        {
            instance.goldMedal.SetActive(true);
        }

        if (dev)
        {
            instance.devMedal.SetActive(true);
        }

        yield return new WaitForSeconds(0.5f);

        if (newBronze)
        {
            instance.bronzeMedal.SetActive(true);

            instance.medalAnim.Play();

            AudioManager.PlaySFX(4);

            yield return new WaitForSeconds(0.3f);
        }

        if (newSilver)
        {
            instance.silverMedal.SetActive(true);

            instance.medalAnim.Play();

            AudioManager.PlaySFX(4);

            yield return new WaitForSeconds(0.3f);
        }
        
        if (newGold)
        {
            instance.goldMedal.SetActive(true);

            instance.medalAnim.Play();

            AudioManager.PlaySFX(4);

            yield return new WaitForSeconds(0.3f);
        }

        if (newDev)
        {
            instance.devMedal.SetActive(true);

            instance.medalAnim.Play();

            AudioManager.PlaySFX(4);
        }
    }

    void LoadHiScores()
    {
        SocialManager.instance.ShowLeaderboard(false, LevelManager.instance._levelData.levelId);
    }

    void LoadNextLevel()
    {
        // Finds the level whose levelId equals the current level's nextLevelId and stores it in
        // _levelDataToLoad before the Level scene is loaded; First throws if no level matches.
        LevelManager._levelDataToLoad = GameManager._levelData.First(data => data.levelId == LevelManager.instance._levelData.nextLevelId);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level");
    }

    void LoadTimeTrial()
    {
        // The mode flags are set before the reload, so the next Load sees timeTrial true and the
        // current level's data is loaded again.
        GameManager.endurance = false;
        GameManager.timeTrial = true;
        LevelManager._levelDataToLoad = GameManager._levelData.First(data => data.levelId == LevelManager.instance.levelId);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level");
    }

    /// <summary>
    /// Slides endRect's x from 440 to 0 over 0.5 s of unscaled time, so it still moves when
    /// Time.timeScale is 0. t * 2 maps 0–0.5 onto 0–1, so at t = 0.25 x is 220; Lerp clamps, so the
    /// last frame, where t has passed 0.5, lands exactly at 0.
    /// </summary>
    IEnumerator ShowUI()
    {
        float t = 0;

        while(t < 0.5f)
        {
            t += Time.unscaledDeltaTime;

            endRect.anchoredPosition = new Vector2(Mathf.Lerp(440, 0, t * 2), 0);

            yield return new WaitForEndOfFrame();
        }
    }
}
