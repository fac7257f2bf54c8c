/*
 * Pauses gameplay by setting timeScale to 0 and showing the pause panel, triggered by the pause
 * button, by Escape, or by the app being paused. Resume runs a three-second countdown in unscaled
 * time, then restores timeScale and starts a ten-second cooldown during which pausing is blocked.
 * isPaused is static and gates LevelManager's timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseManager : MonoBehaviour
{
    public static PauseManager instance = null;

    // references
    public RectTransform mainRect;
    public RectTransform sideRect;
    public GameObject settingsMenu;
    public GameObject exitWarning;
    public GameObject countdownPanel;
    public Text countdownText;
    public Button settingsBtn;
    public Button pauseBtn;
    public Image pauseCooldown;

    /// <summary>
    /// Seconds left before pausing is allowed again; Escape and OnApplicationPause both require it
    /// to be 0 or less.
    /// </summary>
    public float cooldown;
    public static bool isPaused;

    void Start()
    {
        instance = this;
        isPaused = false;
    }
    
    void Update()
    {
        // hot keys for pause
        if(Input.GetKey(KeyCode.Escape))
        {
            // GetKey is true on every frame the key is held; the isPaused check stops it from
            // pausing again.
            if(!isPaused && cooldown <= 0)
            {
                if(GameManager.isInGame)
                    PauseBtn();
            }
        }
    }

    // UI stuff
    public void PauseBtn()
    {
        Time.timeScale = 0f;
        isPaused = true;
        mainRect.gameObject.SetActive(true);
    }
    public void ResumeBtn()
    {
        // Restores the unsplit values that ShowSettings animates from, so the next pause opens
        // without the settings side panel.
        mainRect.sizeDelta = new Vector2(800f, 0f);
        sideRect.anchoredPosition = new Vector2(440f, 0f);
        mainRect.gameObject.SetActive(false);

        settingsBtn.interactable = true;

        // Called on every resume, after any settings change made while paused.
        PlayerTintBehaviour.ChangePlayerTint();

        StartCoroutine(Countdown());
    }
    public void SettingsBtn()
    {
        StartCoroutine(instance.ShowSettings());
    }
    public void ExitBtn()
    {
        exitWarning.SetActive(true);
    }

    #region Animation & Routines

    // an exit confirmation
    public void ExitConfirm(bool i)
    {
        if(i) //if yes
        {
            if(GameManager.endurance)
                EnduranceLevelManager.levelStarted = false;
            isPaused = false;
            GameManager.endurance = false;
            GameManager.timeTrial = false;
            GameManager.isInGame = false;

            // timeScale is global and survives the scene load, so it must be reset from the paused
            // 0. The static flags are cleared for the same reason.
            Time.timeScale = 1f; // fixes black screen bug
            SceneManager.LoadScene("MainMenu");
        }
        else //if no...
            exitWarning.SetActive(false);
    }

    // shows settings ROP
    IEnumerator ShowSettings()
    {
        settingsBtn.interactable = false;
        settingsMenu.SetActive(true);

        float t = 0f;
        while(t < 0.5f)
        {
            // Uses unscaled time because timeScale is 0 while paused, which would keep deltaTime
            // at 0 and stall the animation.
            t += Time.unscaledDeltaTime;
            mainRect.sizeDelta = new Vector2(Mathf.Lerp(800, 360, t * 2), 0f);
            sideRect.anchoredPosition = new Vector2(Mathf.Lerp(440, 0f, t * 2), 0f);
            yield return new WaitForEndOfFrame();
        }
    }

    // 10 seconds cooldown until pause btn ready
    IEnumerator Countdown()
    {
        cooldown = 10f;

        countdownPanel.SetActive(true);
        // Counts 3 seconds of real time; Ceil shows 2.4 as "3" and 0.2 as "1". Game time stays
        // frozen and isPaused stays true until the count ends.
        float ct = 3f;
        while(ct > 0f)
        {
            ct -= Time.unscaledDeltaTime;
            countdownText.text = Mathf.Ceil(ct).ToString();
            yield return new WaitForEndOfFrame();
        }
        Time.timeScale = 1f;
        countdownPanel.SetActive(false);

        isPaused = false;
        settingsMenu.SetActive(false);

        StartCoroutine(Cooldown());
    }
    IEnumerator Cooldown()
    {
        while(cooldown > 0)
        {
            pauseBtn.interactable = false;
            // Runs after timeScale is back to 1, so scaled delta time drains it in about ten
            // seconds. The fill goes from 1 to 0; 5 s left gives 0.5.
            cooldown -= Time.deltaTime;
            pauseCooldown.fillAmount = cooldown/10f;
            yield return new WaitForEndOfFrame();
        }
        pauseBtn.interactable = true;
    }

    #endregion

    // function when app is paused
    void OnApplicationPause(bool paused)
    {
        // Same gate as Escape, so backgrounding the app during play pauses it.
        if(paused && !isPaused && cooldown <= 0)
        {
            if(GameManager.isInGame)
                PauseBtn();
        }
    }
}
