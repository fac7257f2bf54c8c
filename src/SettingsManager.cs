/*
 * Binds the settings menu UI to the preferences in PlayerPrefsManager. Start shows the saved
 * control type, colour and toggles, and each button handler writes a new value and updates the
 * same widgets. The selected control button is marked by making it non-interactable and showing
 * its description; the selected colour is marked by an opaque highlight image. Mute also switches
 * audio through AudioManager, and a control change is passed to ControlsManager only while
 * GameManager.isInGame is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    [Header("Control Buttons")]
    public Button controlBtn0;
    public Button controlBtn1;
    public Button controlBtn2;
    public Button controlBtn3;

    [Header("Control Button Desc")]
    public GameObject ctrlBtnTxt0;
    public GameObject ctrlBtnTxt1;
    public GameObject ctrlBtnTxt2;
    public GameObject ctrlBtnTxt3;

    [Header("Colour Button Selection")]
    public Image colourSelect0;
    public Image colourSelect1;
    public Image colourSelect2;
    public Image colourSelect3;
    public Image colourSelect4;
    public Image colourSelect5;

    [Header("Others")]
    public Image muteBtn;
    public Image invertCamBtn;

    void Start()
    {
        // sets control type from saved player prefs
        switch(PlayerPrefsManager.ControlType)
        {
            // A saved value outside 0 to 3 matches no case, leaving every button interactable and
            // no description shown.
            case 0:
                controlBtn0.interactable = false;
                ctrlBtnTxt0.SetActive(true);
                break;

            case 1:
                controlBtn1.interactable = false;
                ctrlBtnTxt1.SetActive(true);
                break;

            case 2:
                controlBtn2.interactable = false;
                ctrlBtnTxt2.SetActive(true);
                break;

            case 3:
                controlBtn3.interactable = false;
                ctrlBtnTxt3.SetActive(true);
                break;
        }

        switch(PlayerPrefsManager.PlayerColour) //sets colour from player prefs
        {
            // Only the saved colour's highlight is set opaque; the others keep their alpha from
            // the scene, and a value outside 0 to 5 highlights none.
            case 0:
                colourSelect0.color = new Color(1,1,1,1);
                break;

            case 1:
                colourSelect1.color = new Color(1,1,1,1);
                break;

            case 2:
                colourSelect2.color = new Color(1,1,1,1);
                break;

            case 3:
                colourSelect3.color = new Color(1,1,1,1);
                break;

            case 4:
                colourSelect4.color = new Color(1,1,1,1);
                break;
            
            case 5:
                colourSelect5.color = new Color(1,1,1,1);
                break;
        }

        // Each image is shown while its setting is off: muting hides muteBtn and inverting hides
        // invertCamBtn. MuteBtn and InvertCamBtn keep this pairing.
        muteBtn.enabled = PlayerPrefsManager.Mute ? false : true; //sets mute from player prefs
        invertCamBtn.enabled = PlayerPrefsManager.InvertCam ? false : true;
    }

    // toggles mute in settings
    public void MuteBtn()
    {
        // Reads the stored value and writes its opposite, so the image, the pref and the audio
        // state change together.
        if(PlayerPrefsManager.Mute)
        {
            muteBtn.enabled = true;
            PlayerPrefsManager.Mute = false;
            AudioManager.UnmuteAudio();
        }
        else
        {
            muteBtn.enabled = false;
            PlayerPrefsManager.Mute = true;
            AudioManager.MuteAllAudio();
        }
    }

    // toggles camera invert in settings
    public void InvertCamBtn()
    {
        // Only flips the image and stores the flag; no other call is made here.
        if(PlayerPrefsManager.InvertCam)
        {
            invertCamBtn.enabled = true;
            PlayerPrefsManager.InvertCam = false;
        }
        else
        {
            invertCamBtn.enabled = false;
            PlayerPrefsManager.InvertCam = true;
        }
    }

    // changes control
    public void ChangeControls(int i)
    {
        // reset all stuff
        controlBtn0.interactable = true;
        // Clears every selection first so that one button ends up marked. An i outside 0 to 3
        // leaves none marked and ControlType unchanged.
        controlBtn1.interactable = true;
        controlBtn2.interactable = true;
        controlBtn3.interactable = true;
        ctrlBtnTxt0.SetActive(false);
        ctrlBtnTxt1.SetActive(false);
        ctrlBtnTxt2.SetActive(false);
        ctrlBtnTxt3.SetActive(false);

        // change controls bang bang
        switch(i)
        {
            case 0:
                PlayerPrefsManager.ControlType = 0;
                controlBtn0.interactable = false;
                ctrlBtnTxt0.SetActive(true);
                // LevelManager's Update reads ControlType every frame and shows the camera
                // controls only for types 1 and 2, so a change made while paused takes effect on
                // the HUD at once.
                if(GameManager.isInGame) ControlsManager.instance.ChangeControlType();
                break;

            case 1:
                PlayerPrefsManager.ControlType = 1;
                controlBtn1.interactable = false;
                ctrlBtnTxt1.SetActive(true);
                if(GameManager.isInGame) ControlsManager.instance.ChangeControlType();
                break;

            case 2:
                PlayerPrefsManager.ControlType = 2;
                controlBtn2.interactable = false;
                ctrlBtnTxt2.SetActive(true);
                if(GameManager.isInGame) ControlsManager.instance.ChangeControlType();
                break;

            case 3:
                PlayerPrefsManager.ControlType = 3;
                controlBtn3.interactable = false;
                ctrlBtnTxt3.SetActive(true);
                if(GameManager.isInGame) ControlsManager.instance.ChangeControlType();
                break;
        }
    }

    // changes player colours
    public void ChangeColour(int i)
    {
        // reset colours
        colourSelect0.color = new Color(1,1,1,0);
        // Alpha 0 hides every highlight before the chosen one is raised to alpha 1. Example: i = 3
        // stores colour 3 and shows only colourSelect3; i = 6 stores nothing and leaves all of
        // them hidden.
        colourSelect1.color = new Color(1,1,1,0);
        colourSelect2.color = new Color(1,1,1,0);
        colourSelect3.color = new Color(1,1,1,0);
        colourSelect4.color = new Color(1,1,1,0);
        colourSelect5.color = new Color(1,1,1,0);

        // set active colour
        switch(i)
        {
            case 0:
                PlayerPrefsManager.PlayerColour = 0;
                colourSelect0.color = new Color(1,1,1,1);
                break;

            case 1:
                PlayerPrefsManager.PlayerColour = 1;
                colourSelect1.color = new Color(1,1,1,1);
                break;

            case 2:
                PlayerPrefsManager.PlayerColour = 2;
                colourSelect2.color = new Color(1,1,1,1);
                break;

            case 3:
                PlayerPrefsManager.PlayerColour = 3;
                colourSelect3.color = new Color(1,1,1,1);
                break;

            case 4:
                PlayerPrefsManager.PlayerColour = 4;
                colourSelect4.color = new Color(1,1,1,1);
                break;

            case 5:
                PlayerPrefsManager.PlayerColour = 5;
                colourSelect5.color = new Color(1,1,1,1);
                break;
        }
    }
}
