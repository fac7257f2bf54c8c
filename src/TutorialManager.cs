/*
 * Runs the tutorial scene as a timed chain of info-text animations started with Invoke, revealing
 * the d-pad and then the camera buttons as the player shows each skill. tutorialPart gates the
 * chain: it becomes 1 when movement is introduced, 2 once PlayerBehaviour reports the player
 * moving, and 3 once a camera rotation starts, after which the goal floor is raised. Update also
 * opens the Escape menu and respawns a deactivated player. ReachedGoal updates
 * GameManager.playerData and plays the end animations.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first manager; a later duplicate destroys its own GameObject.
    /// </summary>
    public static TutorialManager instance;
    private Vector3 startPos;
    [HideInInspector]
    public int currentAngle = 1;
    public LevelData tutorialLevelData;
    public GameObject player;
    
    [Header("Floor Activation")]
    public GameObject active;
    public GameObject inactive;

    [Header("UI")]
    public RectTransform endRect;
    public GameObject dPad;
    public GameObject cameraRotationBtns;
    public GameObject exitMenu;

    [Header("Tutorial Infotexts")]
    public Animation welcomeInfotext;
    public Animation basicsInfotext;
    public Animation movementInfotext;
    public Animation anglesInfotext;
    public Animation rotateInfotext;
    public Animation greatInfotext;
    public Animation goalInfotext;

    [HideInInspector]
    public bool isRotating;
    [HideInInspector]
    public int nextAngle;

    /// <summary>
    /// Starts at 0, which Update ignores until ShowMovementInfotext sets it to 1.
    /// </summary>
    int tutorialPart;

    private void Awake()
    {
        startPos = tutorialLevelData.startPos;
        currentAngle = 1;
        nextAngle = 0;
        
        if (!instance)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        GameManager.tutorial = true;

        //instantiate player and play welcome text animation
        player = Instantiate(player, startPos + Vector3.up * 10.0f, Quaternion.identity);
        // Set here and cleared only by ShowMovementInfotext, so the part-1 check fires on the
        // first move after the d-pad appears.
        PlayerBehaviour.instance.isMoving = true;
        // Timing from Start: welcome at 1 s, basics at 6 s, movement and d-pad at 11 s.
        Invoke("ShowWelcomeInfotext", 1.0f);
    }

    void Update()
    {
        // timeScale stays 0 until ExitNo or ExitYes restores it.
        if (Input.GetKey(KeyCode.Escape))
        {
            exitMenu.SetActive(true);
            Time.timeScale = 0;
        }

        //bool variables for turning and moving done to trigger texts
        if (tutorialPart == 1)
        {
            if (PlayerBehaviour.instance.isMoving)
            {
                // The part advances before scheduling, so each pair of Invokes is queued only
                // once: great plays 1.5 s later, angles at 6.5 s, and rotate 5 s after that.
                tutorialPart = 2;
                Invoke("ShowGreatInfotext", 1.5f);
                Invoke("ShowAnglesInfotext", 6.5f);
            }
        }
        else if (tutorialPart == 2)
        {
            if (isRotating)
            {
                tutorialPart = 3;
                Invoke("ShowGreatInfotext", 1.5f);
                Invoke("ShowGoalInfotext", 6.5f);
            }
        }

        //respawning
        if (!player.activeInHierarchy)
        {
            player.transform.SetParent(transform.root);
            player.SetActive(true);
            player.transform.position = startPos + Vector3.up * 10.0f;
        }
    }

    //show next tutorial info text
    void ShowWelcomeInfotext()
    {
        welcomeInfotext.Play();
        Invoke("ShowBasicsInfotext", 5.0f);
    }
    void ShowBasicsInfotext()
    {
        basicsInfotext.Play();
        Invoke("ShowMovementInfotext", 5.0f);
    }
    void ShowMovementInfotext()
    {
        movementInfotext.Play();
        dPad.SetActive(true);
        PlayerBehaviour.instance.isMoving = false;

        tutorialPart = 1;
    }
    void ShowAnglesInfotext()
    {
        anglesInfotext.Play();
        Invoke("ShowRotateInfotext", 5.0f);
    }
    void ShowRotateInfotext()
    {
        rotateInfotext.Play();
        cameraRotationBtns.SetActive(true);
    }
    void ShowGreatInfotext()
    {
        greatInfotext.Play();
    }
    void ShowGoalInfotext()
    {
        StartCoroutine(ActivateGoal());
        goalInfotext.Play();
    }

    //rotates the camera when not already rotating and the player is stationary
    public void SwitchCam(bool dir)
    {
        // A new rotation starts only when none is running and the player is stationary; InvertCam
        // swaps which button turns which way.
        if (!isRotating && PlayerBehaviour.instance.isStationary)
        {
            if (dir)
            {
                ChangeAngle(PlayerPrefsManager.InvertCam ? -1 : 1);
            }
            else
            {
                ChangeAngle(PlayerPrefsManager.InvertCam ? 1 : -1);
            }
        }
    }

    //function is called from within the if statement of the SwitchCam function
    void ChangeAngle(int i)
    {
        isRotating = true;
        if (i == 1)
        {
            StartCoroutine(CameraBehaviour.CameraRotation(true));
        }
        else
        {
            StartCoroutine(CameraBehaviour.CameraRotation(false));
        }
        // Wraps within 1 to 4: from 4 with +1 gives 5, stored as 1; from 1 with -1 gives 0, stored
        // as 4.
        nextAngle = currentAngle + i;

        if (nextAngle == 5)
        {
            nextAngle = 1;
        }
        else if (nextAngle == 0)
        {
            nextAngle = 4;
        }
    }

    //if "no" button is pressed, resume game
    public void ExitNo()
    {
        exitMenu.SetActive(false);
        Time.timeScale = 1.0f;
    }

    //if "yes" button is pressed to leave tutorial, reset game states and return to main menu scene
    public void ExitYes()
    {
        GameManager.isInGame = false;
        GameManager.tutorial = false;

        SceneManager.LoadScene("MainMenu");
        Time.timeScale = 1.0f;
    }

    //when level is complete, reverse some game settings
    public static void ReachedGoal()
    {
        GameManager.isInGame = false;
        GameManager.tutorial = false;
        PlayerBehaviour.instance.isMoving = true;

        AudioManager.PlaySFX((int)AudioID.Complete);

        // ShowUI uses unscaled time, so the panel slides in even while timeScale is 0.
        instance.StartCoroutine(instance.ShowUI());
        instance.StartCoroutine(CameraBehaviour.EndAnimUI());

        // Key 1 becomes ltlgd when it is missing or holds anything other than jxcwh; an existing
        // jxcwh entry is kept. Both entries are set before IO.WriteData.
        GameManager.playerData.dhthd[0] = PlayerData.dablbh.jxcwh;

        if (!GameManager.playerData.dhthd.ContainsKey(1))
        {
            GameManager.playerData.dhthd[1] = PlayerData.dablbh.ltlgd;
        }
        else if (GameManager.playerData.dhthd[1] != PlayerData.dablbh.jxcwh)
        {
            GameManager.playerData.dhthd[1] = PlayerData.dablbh.ltlgd;
        }

        IO.WriteData();
    }

    //rises and sinks down the floor
    IEnumerator ActivateGoal()
    {
        AudioManager.PlaySFX(5);

        float t = 0;
        Vector3 initPosInactive = Vector3.zero, targetPosInactive = Vector3.zero, initPosActive = Vector3.zero;
        //raise the inactive
        targetPosInactive = inactive.transform.position;
        inactive.transform.position = targetPosInactive + Vector3.down * 20.0f;
        initPosInactive = inactive.transform.position;
        inactive.SetActive(true);

        //sink down active
        initPosActive = active.transform.position;

        // inactive starts 20 units below its placed position and rises to it while active sinks 20
        // units. Both lerps use t*4, reaching 1 at t=0.25; Lerp clamps, so the last step past 0.25
        // lands exactly on the targets.
        while (t <= 0.25f)
        {
            t += Time.deltaTime;
            inactive.transform.position = Vector3.Lerp(initPosInactive, targetPosInactive, t * 4.0f);
            active.transform.position = Vector3.Lerp(initPosActive, initPosActive + Vector3.down * 20.0f, t * 4.0f);

            yield return new WaitForFixedUpdate();
        }

        active.SetActive(false);
    }

    //animation ui ending animation
    IEnumerator ShowUI()
    {
        float t = 0.0f;

        while (t < 0.5f)
        {
            t += Time.unscaledDeltaTime;
            // t*2 reaches 1 at 0.5 s, so at t=0.25 x is 220. The final iteration has t of at least
            // 0.5, so x ends at exactly 0.
            endRect.anchoredPosition = new Vector2(Mathf.Lerp(440.0f, 0.0f, t * 2.0f), 0.0f);
            yield return new WaitForEndOfFrame();
        }
    }
}
