/*
 * Builds the LevelData assets the GameManager receives at load and the geometry each one points
 * to. It also builds the localized level names and the player object that the Level, Tutorial and
 * Endurance scenes share. Table chains levels 1 to 29 by nextLevelId and adds the secret levels
 * 900 to 905 with no next level. Level lays out the tiles and timing for one id, and Tile and
 * SecretFloor put a trigger foothold on each tile.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level table and each level's geometry: tiles with a foothold on top, a goal on the last
/// tile, and a wide RestartLevel trigger far below.
/// </summary>
public static class Levels
{
    public static LevelData[] Table()
    {
        List<LevelData> table = new List<LevelData>();
        for (int id = 1; id <= 29; id++)
        {
            // Level 29 gets next id 0, as each secret level does, so the table holds 35 entries.
            table.Add(Level(id, id < 29 ? id + 1 : 0));
        }
        for (int id = 900; id <= 905; id++)
        {
            table.Add(Level(id, 0));
        }
        return table.ToArray();
    }

    static LevelData Level(int id, int next)
    {
        // Each id gets a fresh LevelData instance that starts at camera angle 1 and the origin.
        LevelData data = ScriptableObject.CreateInstance<LevelData>();
        data.name = "Level " + id;
        data.levelId = id;
        data.levelName = "Level " + id;
        data.nextLevelId = next;
        data.startAngle = LevelManager.CamAngles.CAM_ANGLE_1;
        data.startPos = Vector3.zero;
        data.icon = new Sprite { name = "icon " + id };
        data.timeGiven = 6;
        data.timeGivenFrenzied = 12;

        GameObject level = Engine.Template("Level " + id);
        int steps;
        if (id == 2)
        {
            // Two parts joined only by a link that works at camera angle 2.
            Tile(level.transform, 0, 0, 0, false);
            Tile(level.transform, 1, 0, 0, false);
            // The link is the Waypoint at (2, 0, 0), whose linkAtAngle2 is the tile at (2, 0, 3);
            // the goal at (4, 0, 3) lies on the far side of it.
            Waypoint link = Tile(level.transform, 2, 0, 0, false);
            link.linkAtAngle2 = Tile(level.transform, 2, 0, 3, false);
            Tile(level.transform, 3, 0, 3, false);
            Tile(level.transform, 4, 0, 3, true);
            steps = 5;
        }
        else
        {
            // Successive ids give 2, 3 or 4 steps in turn. For id 4, steps = 2 + 1 = 3, so tiles
            // run from x 0 to x 3 and the goal is the fourth tile.
            steps = 2 + id % 3;
            for (int x = 0; x <= steps; x++)
            {
                Tile(level.transform, x, 0, 0, x == steps);
            }
            // Beside the second tile: level 1's floor unlocks 900, those of levels 3 to 7 unlock 901 to 905.
            if (id == 1 || (id >= 3 && id <= 7))
            {
                SecretFloor(level.transform, 1, 0, 1, id == 1 ? 900 : 898 + id);
            }
        }
        // The trigger is 400 by 400 and sits 60 units below the level's origin, far wider than the
        // tiles laid out here.
        GameObject restart = Build.At("Restart", level.transform, new Vector3(0, -60, 0));
        Build.Box(restart, new Vector3(400, 1, 400), true);
        Build.Add<RestartLevel>(restart);
        data.levelGeometry = level;

        // The fall from the spawn takes about 1.4 s, then each step about 0.3 s.
        data.devTime = 1.5f + 0.35f * steps;
        data.goldTime = data.devTime + 1;
        data.silverTime = data.devTime + 3;
        data.bronzeTime = data.devTime + 10;
        return data;
    }

    public static Waypoint Tile(Transform level, float x, float y, float z, bool goal)
    {
        // Each tile is a solid unit cube. Its foothold child sits half a unit up, on the top face,
        // as a thin trigger tagged "Foothold" carrying the Waypoint or Goal that the caller gets
        // back.
        GameObject tile = Build.At("Tile", level, new Vector3(x, y, z));
        Build.Box(tile, Vector3.one, false);
        GameObject foothold = Build.At("Foothold", tile.transform, Vector3.up * 0.5f);
        foothold.tag = "Foothold";
        Build.Box(foothold, new Vector3(0.8f, 0.1f, 0.8f), true);
        return goal ? Build.Add<Goal>(foothold) : Build.Add<Waypoint>(foothold);
    }

    // A floor off the path that unlocks a secret level in endurance.
    static void SecretFloor(Transform level, float x, float y, float z, int unlocks)
    {
        Waypoint foothold = Tile(level, x, y, z, false);
        // The Secret trigger is a sibling of the tile's foothold at the same height, so the tile
        // carries both a Waypoint and a SecretFloorBehaviour; the Lock child is what lockObject
        // holds.
        GameObject secret = Build.At("Secret", foothold.transform.parent, Vector3.up * 0.5f);
        Build.Box(secret, new Vector3(0.8f, 0.1f, 0.8f), true);
        SecretFloorBehaviour floor = Build.Add<SecretFloorBehaviour>(secret);
        floor.levelIdToUnlock = unlocks;
        floor.lockObject = Build.Obj("Lock", secret.transform);
    }

    public static StringData Names()
    {
        StringData names = ScriptableObject.CreateInstance<StringData>();
        List<StringLang> data = new List<StringLang>();
        // The id jumps from 29 straight to 900, so names cover 0 to 29 and 900 to 905: 36 entries
        // keyed by the id's decimal text.
        for (int id = 0; id <= 905; id = id == 29 ? 900 : id + 1)
        {
            data.Add(new StringLang { id = id.ToString(), en = "Level " + id, jp = "ステージ " + id, zh_cn = "关卡 " + id, zh_tw = "關卡 " + id });
        }
        names.data = data.ToArray();
        return names;
    }

    public static GameObject Player()
    {
        GameObject player = Engine.Template("Player");
        player.layer = 8;
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        Build.Box(player, Vector3.one, false);
        player.AddComponent<Renderer>().material = new Material { name = "player" };
        Build.Add<PlayerBehaviour>(player);
        return player;
    }
}
