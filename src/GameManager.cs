/*
 * Holds game-wide state: a singleton that persists across scene loads and owns the level and
 * string data, plus static flags naming the current mode that other scripts set and read.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance = null;

    public static PlayerData playerData;
    public static bool GPGSInit;
    public LevelData[] levelData;
    /// <summary>
    /// Static shortcut to the singleton's inspector array, so an instance must exist before it is
    /// read.
    /// </summary>
    public static LevelData[] _levelData
    {
        get
        {
            return instance.levelData;
        }
    }
    public StringData[] stringData;

    // fonts
    public Font fontEn, fontJp, fontZh_cn, fontZh_tw;

    // gamemodes
    public static bool endurance, tutorial, timeTrial, isInGame;
    public static SystemLanguage lang;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        IO.ReadData(false);

        Application.targetFrameRate = 50;

        lang = Application.systemLanguage;
    }

    private void Start()
    {
        // The tutorial flag is not reset here.
        isInGame = timeTrial = endurance = false;
    }
}
