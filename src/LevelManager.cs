using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Per-level controller and static singleton. A second copy destroys its own GameObject in Awake,
/// but its Awake has already spawned geometry when level data was queued.
/// </summary>
public class LevelManager : MonoBehaviour
{
    // static instance declarations
    public static LevelManager instance;

    // level data declarations
    public int levelId;
    public string levelName;
    public int nextLevelID;
    public Vector3 startPos;
    public enum CamAngles{CAM_ANGLE_1, CAM_ANGLE_2, CAM_ANGLE_3, CAM_ANGLE_4};
    public CamAngles startAngle;
    public bool isLevelInverted;
    public LevelData _levelData;
    [HideInInspector] public GameObject player;

    // level status declarations
    [HideInInspector] public bool isRotating = false;
    [HideInInspector] public int nextAngle;
    public int currentAngle = 1;
    public bool ableToRotate = true;
    public bool hasReachedGoal = false;

    // silly little timer
    public static float timeTaken;
    private bool levelStarted;
    public int movesTaken;

    // UI references
    [Header("UI References")]
    public Text timeTakenDisplay;
    public Text levelNameText;
    public GameObject camControls;
    public GameObject noRotateDisplay;
    private Text movesLabel;

    #region Level Loading

    /// <summary>
    /// Static so a menu can set it before the level scene loads. Awake copies from it only when it
    /// is non-null; otherwise the inspector values stand.
    /// </summary>
    public static LevelData _levelDataToLoad;

    void Awake()
    {
        if(_levelDataToLoad)
        {
            // configure level from the data to load, then spawn its geometry
            _levelData = _levelDataToLoad;
            levelId = _levelData.levelId;
            levelName = _levelData.levelName;
            startAngle = _levelData.startAngle;
            startPos = _levelData.startPos;
            nextLevelID = _levelData.nextLevelId;
            // The geometry is instantiated from the level data asset, so the scene itself needs no
            // room objects for data-driven levels.
            Instantiate(_levelData.levelGeometry);
        }
        
        // set initial current angle based on start angle
        switch (startAngle)
        {
            case CamAngles.CAM_ANGLE_1:
                currentAngle = 1;
                break;

            case CamAngles.CAM_ANGLE_2:
                    currentAngle = 2;
                break;

            case CamAngles.CAM_ANGLE_3:
                    currentAngle = 3;
                break;

            case CamAngles.CAM_ANGLE_4:
                    currentAngle = 4;
                break;
        }
        // Zero means no pending rotation target; real angles run 1 to 4.
        nextAngle = 0;

        // static instance configuration
        if (instance == null)
            instance = this;
        else
            Destroy(this.gameObject);
    }

    #endregion

    #region Initialisation

    // level setup on start
    void Start()
    {
        #region UI
        // local language setup
        switch(GameManager.lang)
        {
            case SystemLanguage.English:
                levelNameText.font = GameManager.instance.fontEn;
                // First throws if no entry's id matches levelId as a string, so every level needs
                // a row in stringData[0].
                levelNameText.text = GameManager.instance.stringData[0].data.First(str => str.id == levelId.ToString()).en;
                break;
            
            case SystemLanguage.Japanese:
                levelNameText.font = GameManager.instance.fontJp;
                levelNameText.text = GameManager.instance.stringData[0].data.First(str => str.id == levelId.ToString()).jp;
                break;
            
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
                levelNameText.font = GameManager.instance.fontZh_cn;
                levelNameText.text = GameManager.instance.stringData[0].data.First(str => str.id == levelId.ToString()).zh_cn;
                break;
            
            case SystemLanguage.ChineseTraditional:
                levelNameText.font = GameManager.instance.fontZh_tw;
                levelNameText.text = GameManager.instance.stringData[0].data.First(str => str.id == levelId.ToString()).zh_tw;
                break;

            // Any language without its own case falls back to the English font and text.
            default:
                levelNameText.font = GameManager.instance.fontEn;
                levelNameText.text = GameManager.instance.stringData[0].data.First(str => str.id == levelId.ToString()).en;
                break;
        }

        // show time counter on HUD only on time trial
        if(GameManager.timeTrial)
            timeTakenDisplay.transform.parent.gameObject.SetActive(true);
        #endregion

        // Spawns ten units above startPos so the player falls in. The player field must hold a
        // prefab, since the spawned copy is not kept here.
        Instantiate(player, startPos + Vector3.up * 10, Quaternion.identity); //spawn player from air
        
        // Only the first level entered from the menu resets the static timer and waits half a
        // second. Later levels keep adding to the same timeTaken, which lets a time trial run
        // count across levels.
        if(!GameManager.isInGame) //if coming from main menu, wait for player to spawn before starting
        {
            timeTaken = 0f;
            // Invoke calls LevelStart by name, so renaming that method silently breaks the timer
            // start.
            Invoke("LevelStart", 0.5f);
            GameManager.isInGame = true;
        }
        else // if not, start immediately
        {
            LevelStart();
        }
    }

    #endregion

    #region Per Frame Functions

    void Update()
    {
        // increase time count if game level is started but not paused
        if(levelStarted && !PauseManager.isPaused)
        {
            // Time.deltaTime is scaled, and pausing also checks isPaused, so paused time is not
            // counted.
            timeTaken += Time.deltaTime;
        }

        // control overlay control show
        if(ableToRotate && (PlayerPrefsManager.ControlType == 1 || PlayerPrefsManager.ControlType == 2))
            camControls.SetActive(true);
        else
            camControls.SetActive(false);
        
        // if level is not static
        if(!ableToRotate)
            noRotateDisplay.SetActive(true);
        else
            noRotateDisplay.SetActive(false);

        // display time
        if(!hasReachedGoal)
        {
            // For example, timeTaken 125.678 gives 2 minutes, 5 seconds, 67 hundredths, shown as
            // 02'05"67. Past 99 minutes the minutes are not padded.
            int minutes = Mathf.FloorToInt((float)System.TimeSpan.FromSeconds(timeTaken).TotalMinutes);
            if(minutes < 100)
                timeTakenDisplay.text = minutes.ToString().PadLeft(2, '0') + "'" + System.TimeSpan.FromSeconds(timeTaken).Seconds.ToString().PadLeft(2, '0') + "\"" + (System.TimeSpan.FromSeconds(timeTaken).Milliseconds / 10).ToString().PadLeft(2, '0');
            else
                timeTakenDisplay.text = minutes.ToString() + "'" + System.TimeSpan.FromSeconds(timeTaken).Seconds.ToString().PadLeft(2, '0') + "\"" + (System.TimeSpan.FromSeconds(timeTaken).Milliseconds / 10).ToString().PadLeft(2, '0');
        }
        else
            hasReachedGoal = true; //get out of this leveraging stupid code
    }

    #endregion

    #region Rotation

    // wrapper function for camera rotation that turns the room
    public void ChangeAngle(int i)
    {
        // start rotation & fetch next angle based on current and rotation direction
        isRotating = true;
        // Any value other than 1 rotates the camera the other way, but nextAngle below is computed
        // with the raw value, so callers should pass only 1 or -1.
        if (i == 1)
            StartCoroutine(CameraBehaviour.CameraRotation(true));
        else
            StartCoroutine(CameraBehaviour.CameraRotation(false));

        // Wraps through 1..4: from 4 with +1 gives 1, from 1 with -1 gives 4.
        if (currentAngle + i == 5)
            nextAngle = 1;
        else if (currentAngle + i == 0)
            nextAngle = 4;
        else
            nextAngle = currentAngle + i;
    }

    #endregion

    #region Flags & Triggers

    void LevelStart()
    {
        levelStarted = true;
    }

    // activated when player reaches goal
    public static void ReachedGoal()
    {
        // Setting this stops the HUD timer text from updating, freezing the shown time at the
        // goal.
        instance.hasReachedGoal = true; //leveraging bool lol

        GameManager.isInGame = false;
        // Marking the player as moving appears to block further input once the goal is reached.
        PlayerBehaviour.instance.isMoving = true;
        instance.timeTakenDisplay.transform.parent.gameObject.SetActive(false);

        // Uses the static instance, so this needs a live LevelManager in the scene.
        CompleteUI.Load();
    }

    #endregion
}
