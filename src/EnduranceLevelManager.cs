/*
 * Runs endurance mode, a chain of levels played against one shared countdown. Awake builds the
 * first level from the static _levelDataToLoad, and Start spawns the player; for a run not yet
 * started, it also sets the clock by difficulty and begins a three-second ready/go countdown.
 * Update ticks the clock, redraws the timer and ends the run at zero. Reaching a goal either
 * builds the next level 51 units below the player and adds its time bonus, or ends the run on the
 * level with id 29. Static fields carry the clock, counts and difficulty between these steps, and
 * ButtonManager also spends time and adds moves through them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EnduranceLevelManager : MonoBehaviour
{
    public static EnduranceLevelManager instance = null;

    public int levelId;
    public string levelName;
    public int nextLevelID;
    public Vector3 startPos;
    public LevelManager.CamAngles startAngle;
    public bool isLevelInverted;

    public LevelData _levelData;
    public bool hasReachedGoal;
    [HideInInspector] public GameObject player;
    /// <summary>
    /// Camera angle from 1 to 4; ChangeAngle wraps around this range.
    /// </summary>
    [HideInInspector] public int currentAngle = 1;
    public bool ableToRotate = true;
    [HideInInspector] public bool isRotating;
    /// <summary>
    /// Target angle of a turn; 0 after Awake.
    /// </summary>
    [HideInInspector] public int nextAngle;
    [Header("UI References")]
    public Text timeRemSecDisplay;
    public Text timeRemCsDisplay;
    public Text movesDisplay;
    public GameObject secretUnlockedText;
    public GameObject timeGivenText;
    public Text timeGivenDisplay;
    public GameObject camControls;
    public GameObject readyText, goText;
    public GameObject noRotateDisplay;

    public static float timeRemaining;
    public static int movesTaken, deathCount;
    public static LevelData _levelDataToLoad;
    public static int _difficulty;
    public enum Difficulty
    {
        easy = 1,
        normal = 2,
        hard = 3
    }

    GameObject currentGeometry, nextGeometry;

    /// <summary>
    /// levelStarted gates the clock; secretExt allows one secret bonus per level and is cleared at
    /// each goal.
    /// </summary>
    public static bool levelStarted, secretExt;

    /// <summary>
    /// Seconds text the alarm last sounded for, so it plays once per displayed second.
    /// </summary>
    string countdownAlarmSeconds = string.Empty;

    public bool levelTransition;

    private void Awake()
    {
        // Without data to load, the inspector values stay in use and no geometry is built here.
        if(_levelDataToLoad != null)
        {
            _levelData = _levelDataToLoad;
            startAngle = _levelData.startAngle;
            startPos = _levelData.startPos;
            currentGeometry = Instantiate(_levelData.levelGeometry);
        }

        switch(startAngle)
        {
            case LevelManager.CamAngles.CAM_ANGLE_1:
                currentAngle = 1;
                break;
            case LevelManager.CamAngles.CAM_ANGLE_2:
                currentAngle = 2;
                break;
            case LevelManager.CamAngles.CAM_ANGLE_3:
                currentAngle = 3;
                break;
            case LevelManager.CamAngles.CAM_ANGLE_4:
                currentAngle = 4;
                break;
        }

        nextAngle = 0;

        instance = this;
    }

    private void Start()
    {
        // Spawns the player prefab one unit above the start point.
        Instantiate(player, startPos + Vector3.up, Quaternion.identity);

        // Only a run not yet started sets the clock and counts. The player's isSlipping flag stays
        // set until LevelStart, which Invoke fires at 3 s, the same length as ReadyGo's 2 s of
        // ready plus 1 s of go.
        if(!levelStarted)
        {
            PlayerBehaviour.instance.isSlipping = true;
            // Hard starts with the most time, 60 s, but each move on it costs 2 s; easy starts
            // with 45 s and normal with 30 s.
            switch((Difficulty)_difficulty)
            {
                case Difficulty.easy:
                    timeRemaining = 45;
                    break;
                case Difficulty.normal:
                    timeRemaining = 30;
                    break;
                case Difficulty.hard:
                    timeRemaining = 60;
                    break;
            }
            
            movesTaken = deathCount = 0;
            StartCoroutine(ReadyGo());
            Invoke("LevelStart", 3);
        }
    }

    private void Update()
    {
        if(levelStarted && !PauseManager.isPaused)
        {
            timeRemaining -= Time.deltaTime;
        }

        // Camera buttons show only when rotation is allowed and ControlType is 1 or 2.
        if(ableToRotate)
        {
            if(PlayerPrefsManager.ControlType == 1 || PlayerPrefsManager.ControlType == 2)
            {
                camControls.SetActive(true);
            }
            else
            {
                camControls.SetActive(false);
            }
        }
        else
        {
            camControls.SetActive(false);
        }

        if(!ableToRotate)
        {
            noRotateDisplay.SetActive(true);
        }
        else
        {
            noRotateDisplay.SetActive(false);
        }

        // Timer
        if(!hasReachedGoal)
        {
            // Shows whole seconds padded to two digits below 100, with centiseconds taken from the
            // millisecond part, so 7.384 s shows 07 and 38.
            int s = Mathf.FloorToInt((float)System.TimeSpan.FromSeconds(timeRemaining).TotalSeconds);

            if(s < 100)
            {
                timeRemSecDisplay.text = s.ToString().PadLeft(2, '0');
            }
            else
            {
                timeRemSecDisplay.text = s.ToString();
            }

            timeRemCsDisplay.text = (System.TimeSpan.FromSeconds(timeRemaining).Milliseconds / 10).ToString().PadLeft(2, '0');
            
            movesDisplay.text = movesTaken.ToString();

            // In the last 10 s the digits turn red and sound effect 0 plays once each time the
            // seconds text changes.
            if(timeRemaining <= 10)
            {
                if(countdownAlarmSeconds != timeRemSecDisplay.text)
                {
                    AudioManager.PlaySFX(0);
                    countdownAlarmSeconds = timeRemSecDisplay.text;
                }

                timeRemSecDisplay.color = new Color(1, 0.25f, 0.25f);
                timeRemCsDisplay.color = new Color(1, 0.25f, 0.25f);
            }
            else
            {
                timeRemSecDisplay.color = Color.white;
                timeRemCsDisplay.color = Color.white;
            }

            // Running out of time ends the run: the failure screen loads, the counters are hidden,
            // the player's isSlipping and isMoving flags are set, and hasReachedGoal keeps this
            // branch from running again.
            if(timeRemaining <= 0)
            {
                EnduranceCompleteUI.Load(false);
                timeRemSecDisplay.text = "00";
                timeRemCsDisplay.text = "00";
                movesDisplay.transform.parent.gameObject.SetActive(false);
                timeRemSecDisplay.gameObject.SetActive(false);
                timeRemCsDisplay.gameObject.SetActive(false);
                PlayerBehaviour.instance.isSlipping = true;
                PlayerBehaviour.instance.isMoving = true;
                GameManager.isInGame = false;
                hasReachedGoal = true;
            }
        }
        else
        {
            hasReachedGoal = true;
        }
    }

    //Camera Angle
    public void ChangeAngle(int i)
    {
        isRotating = true;

        if(i == 1)
        {
            StartCoroutine(CameraBehaviour.CameraRotation(true));
        }
        else
        {
            StartCoroutine(CameraBehaviour.CameraRotation(false));
        }

        if(currentAngle + i == 5)
        {
            nextAngle = 1;
        }
        else if(currentAngle + i == 0)
        {
            nextAngle = 4;
        }
        else
        {
            nextAngle = currentAngle + i;
        }
    }

    void LevelStart()
    {
        levelStarted = true;
        PlayerBehaviour.instance.isSlipping = false;
    }

    public void IncrementMove()
    {
        movesTaken++;
    }

    /// <summary>
    /// Static so it can be called without a reference; it works through instance.
    /// </summary>
    public static void ReachedGoal()
    {
        // Reaching a goal on hard with under 10 s left reports the close-call achievement.
        if(_difficulty == (int)Difficulty.hard && timeRemaining < 10)
        {
            UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_FRENZY_CLOSE_CALL", 100, success => { });
        }

        // Every level except the one with id 29 chains to its successor. That one ends the run as
        // a success and clears levelStarted, so the next run's Start sets the clock again.
        if(instance._levelData.levelId != 29)
        {
            instance.StartCoroutine(instance.TransitionToNextLevel());
            secretExt = false;
        }
        else
        {
            secretExt = false;
            levelStarted = false;
            instance.hasReachedGoal = true;
            PlayerBehaviour.instance.isMoving = true;
            instance.timeRemSecDisplay.gameObject.SetActive(false);
            instance.timeRemCsDisplay.gameObject.SetActive(false);
            instance.movesDisplay.transform.parent.gameObject.SetActive(false);
            EnduranceCompleteUI.Load(true);
        }
    }

    /// <summary>
    /// The notice shows when this level has no entry in dhthd, or one not equal to jxcwh. Normal
    /// grants 5 s and hard 10 s, once per level through secretExt, and easy grants nothing.
    /// </summary>
    public void SecretUnlock(int levelID)
    {
        if(GameManager.playerData.dhthd.ContainsKey(levelID))
        {
            if(GameManager.playerData.dhthd[levelID] != PlayerData.dablbh.jxcwh)
            {
                secretUnlockedText.SetActive(true);
            }
        }
        else
        {
            secretUnlockedText.SetActive(true);
        }

        if(_difficulty == (int)Difficulty.normal && !secretExt)
        {
            TimeExtension(5);
            secretExt = true;
        }
        else if(_difficulty == (int)Difficulty.hard && !secretExt)
        {
            TimeExtension(10);
            secretExt = true;
        }
    }

    public void TimeExtension(float time)
    {
        StartCoroutine(ActivateTimeExtension(time));
    }

    IEnumerator ActivateTimeExtension(float time)
    {
        timeRemaining += time;
        timeGivenText.SetActive(true);
        // The label shows the whole and hundredths parts: 5 gives + 05"00 and 7.5 gives + 07"50.
        timeGivenDisplay.text = "+ " + Mathf.Floor(time).ToString().PadLeft(2, '0') + "\"" + ((time - Mathf.Floor(time)) * 100).ToString().PadLeft(2, '0');
        // After 3 s both the bonus and the secret notices are hidden.
        yield return new WaitForSeconds(3);
        timeGivenText.SetActive(false);
        secretUnlockedText.SetActive(false);
    }

    IEnumerator TransitionToNextLevel()
    {
        // After a short pause the player is unparented, the camera is parented to it, and its
        // collider is turned off for the transition.
        yield return new WaitForSeconds(0.25f);
        PlayerBehaviour.instance.transform.SetParent(null);
        CameraBehaviour.instance.transform.SetParent(PlayerBehaviour.instance.transform);
        PlayerBehaviour.instance.GetComponent<BoxCollider>().enabled = false;

        // get data from next levels
        _levelDataToLoad = System.Linq.Enumerable.First(GameManager._levelData, data => data.levelId == _levelData.nextLevelId);
        // The geometry origin is placed at the player's position minus 51 units up minus startPos,
        // so the new level's start point lands exactly 51 units below the player.
        nextGeometry = Instantiate(_levelDataToLoad.levelGeometry, PlayerBehaviour.instance.transform.position
        + Vector3.down * 51 - _levelDataToLoad.startPos, Quaternion.identity);

        // From here _levelData refers to the new level, so the bonus below and later goal checks
        // use its values.
        _levelData = _levelDataToLoad;

        StartCoroutine(CameraBehaviour.FollowPlayer());
        StartCoroutine(CameraBehaviour.EnduranceNextLevelAngleTransition());
        levelTransition = true;

        // Hard grants the level's timeGivenFrenzied, and other difficulties grant timeGiven.
        if(_difficulty == (int)Difficulty.hard)
        {
            TimeExtension(_levelData.timeGivenFrenzied);
        }
        else
        {
            TimeExtension(_levelData.timeGiven);
        }
    }

    IEnumerator ReadyGo()
    {
        readyText.SetActive(true);
        yield return new WaitForSeconds(2);
        readyText.SetActive(false);
        goText.SetActive(true);
        yield return new WaitForSeconds(1);
        goText.SetActive(false);
    }

    /// <summary>
    /// After 1 s destroys the old level and makes the new one current, ready for the next swap.
    /// </summary>
    public IEnumerator DeleteGeometry()
    {
        yield return new WaitForSeconds(1);
        Destroy(currentGeometry);
        currentGeometry = nextGeometry;
    }
}
