/*
 * Runs the main menu's side panel: a split animation that narrows the main panel and slides the
 * side panel in, tab switching where the open tab's button is made non-interactable, notices that
 * hide after three seconds or on any click, and a progress reset. The endurance and time-trial
 * buttons are locked from GameManager.playerData, and the lock is checked again after a reset. The
 * static instance is set in Start, so the static SwitchSideContent and StartSplitMenuAnim need
 * Start to have run first. The Show methods and Update share one hideNotice field holding the
 * latest hide routine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    // static instance
    public static MenuManager instance;

    /// <summary>
    /// Set to true when SplitMenu begins; Start clears it.
    /// </summary>
    [HideInInspector] public bool hasTwoMenus = false;

    // side menu references
    [Header("Button References")]
    public Button btnClassic;
    public Button btnEndurance;
    public Button btnTimeTrial;
    public Button btnSettings;
    public Button btnCredits;

    [Header("Content References")]
    public GameObject menuClassic;
    public GameObject menuEndurance;
    public GameObject menuTimeTrial;
    public GameObject menuSettings;
    public GameObject menuCredits;

    [Header("Notice References")]
    public GameObject noticeClassic;
    public GameObject noticeEndurance;
    public GameObject noticeTimeTrial;
    public GameObject noticeTimeFirst;
    public GameObject noticeTimeSpecial;
    public GameObject noticeResetProg;
    public GameObject noticeProgResetted;

    // REF: Main to split UI ref
    public RectTransform mainRect;
    public RectTransform sideRect;

    // notice canvas refs
    public GameObject noticeCanvas;
    /// <summary>
    /// Holds only the most recent notice routine; each Show method overwrites it, so a click in
    /// Update can stop that one routine.
    /// </summary>
    private IEnumerator hideNotice;

    void Start()
    {
        instance = this;
        hasTwoMenus = false;

        // activates buttons... whoops
        btnClassic.interactable = true;
        btnEndurance.interactable = true;
        btnTimeTrial.interactable = true;
        btnSettings.interactable = true;
        btnCredits.interactable = true;

        // Gives Update's StopCoroutine a routine to work with before any notice has been shown;
        // this one is never started.
        hideNotice = HideNotice(noticeEndurance);

        CheckEndTimeUnlock();
    }

    /// <summary>
    /// Greys the button text to half alpha and switches off the Button component itself, not its
    /// interactable flag, so the interactable resets in Start and SwitchSideContent leave it
    /// locked. Nothing in this method turns the buttons back on.
    /// </summary>
    public void CheckEndTimeUnlock()
    {
        // endless button enable check
        if(!GameManager.playerData.hyimcxih)
        {
            btnEndurance.GetComponentInChildren<Text>().color = new Color(1f, 1f, 1f, 0.5f);
            btnEndurance.enabled = false;
        }

        // time trial button enable check
        if(!GameManager.playerData.dhthd.ContainsKey(2))
        {
            // Time trial stays locked unless dhthd contains key 2.
            btnTimeTrial.GetComponentInChildren<Text>().color = new Color(1f, 1f, 1f, 0.5f);
            btnTimeTrial.enabled = false;
        }
    }

    void Update()
    {
        // Acts on the press. UI Button clicks fire on release, so a notice opened by a button is
        // not hidden by that same click.
        if(Input.GetMouseButtonDown(0))
        {
            // stops any notice coroutine ongoing
            StopCoroutine(hideNotice);
            // disables all visible notices
            noticeCanvas.SetActive(false);
            noticeClassic.SetActive(false);
            noticeEndurance.SetActive(false);
            noticeTimeTrial.SetActive(false);
            noticeTimeFirst.SetActive(false);
            noticeTimeSpecial.SetActive(false);
            // *this one is an exception, won't get added in HideNotice()
            noticeProgResetted.SetActive(false);
        }
    }

    #region Switch Content

    // turns off all menu contents then activates a specific one
    // *useful for crappier code moments like pressing a side menu button
    public static void SwitchSideContent(string content)
    {
        // turns off
        instance.menuClassic.SetActive(false);
        instance.menuEndurance.SetActive(false);
        instance.menuTimeTrial.SetActive(false);
        instance.menuSettings.SetActive(false);
        instance.menuCredits.SetActive(false);

        // reset button active state
        instance.btnClassic.interactable = true;
        // Buttons locked by CheckEndTimeUnlock stay unusable, because only interactable is reset
        // here.
        instance.btnEndurance.interactable = true;
        instance.btnTimeTrial.interactable = true;
        instance.btnSettings.interactable = true;
        instance.btnCredits.interactable = true;

        // turn on next content
        switch(content)
        {
            // Example: "timeTrial" shows only menuTimeTrial and makes btnTimeTrial
            // non-interactable, so the open tab cannot be pressed again. Any other string, such as
            // "time", leaves every panel hidden and every button interactable.
            case "classic":
                instance.menuClassic.SetActive(true);
                instance.btnClassic.interactable = false;
                break;

            case "endurance":
                instance.menuEndurance.SetActive(true);
                instance.btnEndurance.interactable = false;
                break;

            case "timeTrial":
                instance.menuTimeTrial.SetActive(true);
                instance.btnTimeTrial.interactable = false;
                break;

            case "settings":
                instance.menuSettings.SetActive(true);
                instance.btnSettings.interactable = false;
                break;

            case "credits":
                instance.menuCredits.SetActive(true);
                instance.btnCredits.interactable = false;
                break;
            
            default:
                Debug.LogWarning("<b>MenuManager:</b> Please check if any string is misspelled.");
                break;
        }
    }

    #endregion

    #region Notices

    // shows and hides level type notice
    public void ShowClassicNotice()
    {
        // Each Show method turns on the shared canvas and its notice, then replaces hideNotice
        // with a fresh three-second hide routine. An earlier routine that is still running keeps
        // its timer and turns the canvas off when it ends.
        noticeCanvas.SetActive(true);
        noticeClassic.SetActive(true);
        hideNotice = HideNotice(noticeClassic);
        StartCoroutine(hideNotice);
    }
    public void ShowEnduranceNotice()
    {
        noticeCanvas.SetActive(true);
        noticeEndurance.SetActive(true);
        hideNotice = HideNotice(noticeEndurance);
        StartCoroutine(hideNotice);
    }
    public void ShowTimeTrialNotice()
    {
        noticeCanvas.SetActive(true);
        noticeTimeTrial.SetActive(true);
        hideNotice = HideNotice(noticeTimeTrial);
        StartCoroutine(hideNotice);
    }

    // special notices for time trial first-time and special
    public void ShowTimeFirstNotice()
    {
        noticeCanvas.SetActive(true);
        noticeTimeFirst.SetActive(true);
        hideNotice = HideNotice(noticeTimeFirst);
        StartCoroutine(hideNotice);
    }
    public void ShowTimeSpecialNotice()
    {
        noticeCanvas.SetActive(true);
        noticeTimeSpecial.SetActive(true);
        hideNotice = HideNotice(noticeTimeSpecial);
        StartCoroutine(hideNotice);
    }

    // reset prog notice
    void ShowProgResetted()
    {
        // Private, so only ResetProgConfirm calls it. Update's click handler also hides this
        // notice.
        noticeCanvas.SetActive(true);
        noticeProgResetted.SetActive(true);
        hideNotice = HideNotice(noticeProgResetted);
        StartCoroutine(hideNotice);
    }

    #endregion

    #region Animation Effects

    // wrapper function for the split menu effect (yeet)
    public static void StartSplitMenuAnim()
    {
        // Runs the coroutine on the stored instance, so callers need no reference to the menu.
        instance.StartCoroutine(instance.SplitMenu());
    }

    // Main UI centers > Split Content
    IEnumerator SplitMenu()
    {
        // t grows by scaled delta time, and t * 2 maps 0 to 0.5 s onto lerp 0 to 1. At t = 0.25
        // the main panel is 580 wide and the side panel sits at x 220. Lerp clamps, so the
        // overshooting last frame lands exactly on 360 and 0.
        hasTwoMenus = true;
        float t = 0f;
        while(t < 0.5f)
        {
            t += Time.deltaTime;
            mainRect.sizeDelta = new Vector2(Mathf.Lerp(800, 360, t * 2), 0f);
            sideRect.anchoredPosition = new Vector2(Mathf.Lerp(440, 0f, t * 2), 0f);
            yield return new WaitForEndOfFrame();
        }
    }

    // hides notices with 3 secs delay
    IEnumerator HideNotice(GameObject noticeTextToClose)
    {
         // WaitForSeconds counts scaled time. PauseManager.ExitConfirm restores timeScale to 1
         // before loading the menu, so this delay runs at normal speed.
         yield return new WaitForSeconds(3f);
         noticeTextToClose.SetActive(false);
         noticeCanvas.SetActive(false);
    }

    #endregion
    
    #region Reset Progress

    public void ShowResetProg()
    {
        // Only opens the confirmation; ResetProgConfirm does the work.
        noticeResetProg.SetActive(true);
    }

    public void ResetProgConfirm(bool i)
    {
        if(i)
        {
            // True replaces the save data with a new PlayerData, calls IO.WriteData, shows the
            // done notice and re-runs the lock check. The dialog closes for either answer.
            GameManager.playerData = new PlayerData();
            IO.WriteData();
            ShowProgResetted();
            CheckEndTimeUnlock();
        }
        noticeResetProg.SetActive(false);
    }

    #endregion
}
