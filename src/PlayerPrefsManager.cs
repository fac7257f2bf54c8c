/*
 * Wraps four PlayerPrefs keys in static properties; the two bools are stored as the ints 1 or 0.
 */
using UnityEngine;

public class PlayerPrefsManager : MonoBehaviour
{
    #region Constants

    // set player prefs constants
    private const string CONTROL = "CONTROL";
    private const string COLOUR = "COLOUR";
    private const string MUTE = "MUTE";
    private const string INVERT_CAM = "INVERT_CAM";

    #endregion

    #region Accessible Preferences

    // prolly prefererable to use these instead of the constants lol
    public static int ControlType
    {
        // An unset key reads as control type 2.
        get { return PlayerPrefs.GetInt(CONTROL, 2); }
        set { PlayerPrefs.SetInt(CONTROL, value); }
    }

    public static int PlayerColour
    {
        get { return PlayerPrefs.GetInt(COLOUR, 0); }
        set { PlayerPrefs.SetInt(COLOUR, value); }
    }

    public static bool Mute
    {
        // Any stored value other than 1 reads as false.
        get { return PlayerPrefs.GetInt(MUTE, 0) == 1 ? true : false; }
        set { PlayerPrefs.SetInt(MUTE, value ? 1 : 0); }
    }

    public static bool InvertCam
    {
        get { return PlayerPrefs.GetInt(INVERT_CAM, 0) == 1 ? true : false; }
        set { PlayerPrefs.SetInt(INVERT_CAM, value ? 1 : 0); }
    }

    #endregion
}
