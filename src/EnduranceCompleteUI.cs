/*
 * Builds the end-of-run screen for endurance mode. Start, run when the scene object starts,
 * records the instance, reads the saved best time for the current difficulty and writes the
 * localized difficulty label. The static Load is then called with completed true or false. It
 * slides the panel in, wires the two buttons and fills the labels. On success it also compares
 * timeRemaining with that cached best, stores a new best, reports achievements and submits a
 * score, and on both paths it finishes with IO.WriteData. Replay and LoadHiScores are the button
 * handlers.
 */
using System.Collections;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EnduranceCompleteUI : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Start, so Load throws a NullReferenceException if it runs before this
    /// component has started.
    /// </summary>
    public static EnduranceCompleteUI instance;

    public RectTransform endRect;

    public GameObject endUI;

    public GameObject bestTimeText;

    public Text completeText, difficultyText, timeRem, movesCount, deathCount;

    public Button replayBtn;

    public Button hiscoreBtn;

    /// <summary>
    /// Best remaining time for the active difficulty, cached by Start and compared by Load; a
    /// larger value is better.
    /// </summary>
    float bestTime;

    void Start()
    {
        instance = this;
        // _difficulty is cast to the enum; a value matching none of the three cases leaves
        // bestTime at 0 and difficultyText as it was.
        switch ((EnduranceLevelManager.Difficulty)EnduranceLevelManager._difficulty)
        {
            case EnduranceLevelManager.Difficulty.easy:
                bestTime = GameManager.playerData.enduranceBestTimeEasy;
                switch (GameManager.lang)
                {
                    // default shares the English branch, so any language not listed gets the
                    // English font and text; every language switch below uses the same layout.
                    default:
                    case SystemLanguage.English:
                        difficultyText.font = GameManager.instance.fontEn;
                        difficultyText.text = "Easy";
                        break;

                    case SystemLanguage.Japanese:
                        difficultyText.font = GameManager.instance.fontJp;
                        difficultyText.text = "易しい";
                        break;

                    case SystemLanguage.Chinese:
                    case SystemLanguage.ChineseSimplified:
                        difficultyText.font = GameManager.instance.fontZh_cn;
                        difficultyText.text = "简单";
                        break;

                    case SystemLanguage.ChineseTraditional:
                        difficultyText.font = GameManager.instance.fontZh_tw;
                        difficultyText.text = "簡單";
                        break;
                }
                break;

            case EnduranceLevelManager.Difficulty.normal:
                bestTime = GameManager.playerData.enduranceBestTimeNormal;
                switch (GameManager.lang)
                {
                    default:
                    case SystemLanguage.English:
                        difficultyText.font = GameManager.instance.fontEn;
                        difficultyText.text = "Normal";
                        break;

                    case SystemLanguage.Japanese:
                        difficultyText.font = GameManager.instance.fontJp;
                        difficultyText.text = "普通";
                        break;

                    case SystemLanguage.Chinese:
                    case SystemLanguage.ChineseSimplified:
                        difficultyText.font = GameManager.instance.fontZh_cn;
                        difficultyText.text = "普通";
                        break;

                    case SystemLanguage.ChineseTraditional:
                        difficultyText.font = GameManager.instance.fontZh_tw;
                        difficultyText.text = "普通";
                        break;
                }
                break;

            case EnduranceLevelManager.Difficulty.hard:
                bestTime = GameManager.playerData.enduranceBestTimeHard;
                switch (GameManager.lang)
                {
                    default:
                    case SystemLanguage.English:
                        difficultyText.font = GameManager.instance.fontEn;
                        difficultyText.text = "Frenzied";
                        break;

                    case SystemLanguage.Japanese:
                        difficultyText.font = GameManager.instance.fontJp;
                        difficultyText.text = "激走";
                        break;

                    case SystemLanguage.Chinese:
                    case SystemLanguage.ChineseSimplified:
                        difficultyText.font = GameManager.instance.fontZh_cn;
                        difficultyText.text = "疯狂";
                        break;

                    case SystemLanguage.ChineseTraditional:
                        difficultyText.font = GameManager.instance.fontZh_tw;
                        difficultyText.text = "瘋狂";
                        break;
                }
                break;
        }
    }



    /// <summary>
    /// completed defaults to true; false takes the failure layout, which neither touches the stored
    /// best times nor submits a score.
    /// </summary>
    public static void Load(bool completed = true)
    {
        // Both coroutines run on this component's GameObject, so they stop if that object is
        // deactivated or destroyed.
        instance.StartCoroutine(instance.ShowUI());

        instance.StartCoroutine(CameraBehaviour.EndAnimUI());

        // Reset here and set again by Replay, which turns isInGame back on before reloading the
        // scene.
        EnduranceLevelManager.levelStarted = false;
        GameManager.isInGame = false;
        instance.replayBtn.onClick.AddListener(instance.Replay);
        instance.hiscoreBtn.onClick.AddListener(instance.LoadHiScores);

        // ShowUI has already placed the panel near x = 440 by now, because a coroutine runs up to
        // its first yield inside StartCoroutine.
        instance.endUI.SetActive(true);
        if (completed)
        {
            AudioManager.PlaySFX((int)AudioID.Complete);
            switch (GameManager.lang)
            {
                default:
                case SystemLanguage.English:
                    instance.completeText.font = GameManager.instance.fontEn;
                    instance.completeText.text = "Complete";
                    break;

                case SystemLanguage.Japanese:
                    instance.completeText.font = GameManager.instance.fontJp;
                    instance.completeText.text = "クリア";
                    break;

                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    instance.completeText.font = GameManager.instance.fontZh_cn;
                    instance.completeText.text = "完　成";
                    break;

                case SystemLanguage.ChineseTraditional:
                    instance.completeText.font = GameManager.instance.fontZh_tw;
                    instance.completeText.text = "完　成";
                    break;
            }
            // Strictly greater, so equalling the stored best is not a record. With a best of 12.5
            // and a timeRemaining of 12.75, bestTimeText is shown and 12.75 is stored.
            if (EnduranceLevelManager.timeRemaining > instance.bestTime)
            {
                instance.bestTimeText.SetActive(true);
                // Only the current difficulty's best is overwritten, and its achievement is
                // reported at 100, which Unity's Social API treats as fully unlocked; the empty
                // callback discards the success flag.
                switch ((EnduranceLevelManager.Difficulty)EnduranceLevelManager._difficulty)
                {
                    case EnduranceLevelManager.Difficulty.easy:
                        GameManager.playerData.enduranceBestTimeEasy = EnduranceLevelManager.timeRemaining;
                        Social.ReportProgress(GPGSIds.achievement_hiker, 100, (success) => { });
                        break;

                    case EnduranceLevelManager.Difficulty.normal:
                        GameManager.playerData.enduranceBestTimeNormal = EnduranceLevelManager.timeRemaining;
                        Social.ReportProgress(GPGSIds.achievement_normally, 100, (success) => { });
                        break;

                    case EnduranceLevelManager.Difficulty.hard:
                        GameManager.playerData.enduranceBestTimeHard = EnduranceLevelManager.timeRemaining;
                        Social.ReportProgress(GPGSIds.achievement_calm_under_pressure, 100, (success) => { });
                        break;
                }
            }
            // Easy runs never qualify for this move-count achievement; on normal or hard, 449
            // moves qualifies and 450 does not.
            if ((EnduranceLevelManager.Difficulty)EnduranceLevelManager._difficulty != EnduranceLevelManager.Difficulty.easy)
            {
                if (EnduranceLevelManager.movesTaken <= 449)
                {
                    Social.ReportProgress(GPGSIds.achievement_professional_mapper, 100, (success) => { });
                }
            }
            // Whole seconds, then hundredths after the quote. For example, 12.5 s shows as 12"50
            // and 125.25 s shows as 125"25.
            int seconds = Mathf.FloorToInt((float)TimeSpan.FromSeconds(EnduranceLevelManager.timeRemaining).TotalSeconds);
            // Only whole seconds below 100 get padded, so 7.05 s reads 07"05. Hundredths come from
            // the TimeSpan's millisecond part divided by 10.
            if (seconds < 100)
            {
                instance.timeRem.text = seconds.ToString().PadLeft(2, '0') + "\""
                + (TimeSpan.FromSeconds(EnduranceLevelManager.timeRemaining).Milliseconds / 10)
                    .ToString().PadLeft(2, '0');
            }
            else
            {
                instance.timeRem.text = seconds.ToString() + "\""
                + (TimeSpan.FromSeconds(EnduranceLevelManager.timeRemaining).Milliseconds / 10)
                    .ToString().PadLeft(2, '0');
            }

            instance.movesCount.text = EnduranceLevelManager.movesTaken.ToString();
            instance.deathCount.text = EnduranceLevelManager.deathCount.ToString();

            // The leaderboard score is hundredths of a second, floored: 12.345 s of remaining time
            // gives 1234.
            int score = Mathf.FloorToInt(EnduranceLevelManager.timeRemaining * 100);
            // Moves and difficulty go along with the score; the failure branch submits nothing.
            SocialManager.instance.SubmitScoreToLeaderboards(score, EnduranceLevelManager.movesTaken, EnduranceLevelManager._difficulty);
        }
        else
        {
            switch (GameManager.lang)
            {
                default:
                case SystemLanguage.English:
                    instance.completeText.font = GameManager.instance.fontEn;
                    instance.completeText.text = "Failed";
                    break;

                case SystemLanguage.Japanese:
                    instance.completeText.font = GameManager.instance.fontJp;
                    instance.completeText.text = "失　敗";
                    break;

                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    instance.completeText.font = GameManager.instance.fontZh_cn;
                    instance.completeText.text = "失　败";
                    break;

                case SystemLanguage.ChineseTraditional:
                    instance.completeText.font = GameManager.instance.fontZh_tw;
                    instance.completeText.text = "失　敗";
                    break;
            }
            // A red heading (r 1, g and b 0.25) marks a failed run; time, moves and deaths show
            // dashes in place of values.
            instance.completeText.color = new Color(1f, .25f, .25f);
            instance.timeRem.text = "--\"--";
            instance.movesCount.text = "--";
            instance.deathCount.text = "--";
        }
        // Runs on both branches, after any new best time has been stored in playerData.
        IO.WriteData();
    }

    void LoadHiScores()
    {
        // Passes true together with the difficulty of the run just shown.
        SocialManager.instance.ShowLeaderboard(true, EnduranceLevelManager._difficulty);
    }

    /// <summary>
    /// Restarts endurance from the beginning. Mode flags are set for endurance rather than time
    /// trial, the run is marked unstarted, and the level whose levelId is 1 is queued before the
    /// Endurance scene loads.
    /// </summary>
    void Replay()
    {
        GameManager.endurance = true;
        GameManager.timeTrial = false;
        GameManager.isInGame = true;
        EnduranceLevelManager.levelStarted = false;
        // First throws InvalidOperationException if no entry in _levelData has levelId 1.
        EnduranceLevelManager._levelDataToLoad = GameManager._levelData.First(data => data.levelId == 1);
        SceneManager.LoadScene("Endurance");
    }

    /// <summary>
    /// Slides endRect from x = 440 to 0 over half a second of unscaled time, so it still moves when
    /// Time.timeScale is 0. Lerp clamps its third argument, so the last step lands exactly on 0; at
    /// t = 0.25, x is 220.
    /// </summary>
    IEnumerator ShowUI()
    {
        float t = 0;
        while (t < .5f)
        {
            t += Time.unscaledDeltaTime;
            endRect.anchoredPosition = new Vector2(
                Mathf.Lerp(440, 0, t * 2),
                0);
            yield return new WaitForEndOfFrame();
        }
    }
}
