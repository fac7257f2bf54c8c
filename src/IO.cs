using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Saves GameManager.playerData to one file under the persistent data path and loads it back.
/// </summary>
public static class IO
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    static string path
    {
        get { return Path.Combine(Application.persistentDataPath, "playerdata.json"); }
    }

    // Starts a new PlayerData when there is no save or reset is true.
    public static void ReadData(bool reset)
    {
        if (reset || !File.Exists(path))
        {
            GameManager.playerData = new PlayerData();
        }
        else
        {
            GameManager.playerData = JsonSerializer.Deserialize<PlayerData>(File.ReadAllText(path), options);
        }
    }

    public static void WriteData()
    {
        File.WriteAllText(path, JsonSerializer.Serialize(GameManager.playerData, options));
    }
}
