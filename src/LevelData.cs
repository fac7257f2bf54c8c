using UnityEngine;

/// <summary>
/// One level: its ids, start, geometry, medal times and endurance time bonuses.
/// </summary>
public class LevelData : ScriptableObject
{
    public int levelId;
    public string levelName;
    public int nextLevelId;
    public LevelManager.CamAngles startAngle;
    public Vector3 startPos;
    public GameObject levelGeometry;
    public Sprite icon;

    [Header("Endurance")]
    public float timeGiven;
    public float timeGivenFrenzied;

    [Header("Time Trial")]
    public float bronzeTime;
    public float silverTime;
    public float goldTime;
    public float devTime;
}
