/*
 * Each test hands Custom a callback that lays out tiles and trigger pieces under a template
 * object, and loads that layout as level 1 of the Level scene. The save has id 0 cleared and id 1
 * unlocked. Taps, camera turns and waits then go through GameSession, and the test checks the
 * player's position, flags on PlayerBehaviour and LevelManager, and what the level printed.
 * Objects built in the callback remain parts of the template, so most checks look up the live
 * copies by name. A tile laid at (x, 0, z) puts a player standing on it at (x, 1, z).
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The pieces that levels are built from, each on a small level the test lays out. The player starts
/// on (0, 0, 0) at camera angle 1, where the pad's Right rolls along +x.
/// </summary>
public class LevelPieceTests
{
    /// <summary>
    /// A 400 by 400 box 60 units below everything carries RestartLevel, so it lies under every tile
    /// the layout builds; the test's first step comes 2 s after the scene load.
    /// </summary>
    static GameSession Custom(Action<Transform> layout)
    {
        GameSession game = new GameSession().WithSave(GameSession.Progress(0, 1)).Launch();
        GameObject level = Engine.Template("Test level");
        layout(level.transform);
        GameObject restart = Build.At("Restart", level.transform, new Vector3(0, -60, 0));
        Build.Box(restart, new Vector3(400, 1, 400), true);
        Build.Add<RestartLevel>(restart);
        LevelData data = ScriptableObject.CreateInstance<LevelData>();
        data.levelId = 1;
        data.levelGeometry = level;
        LevelManager._levelDataToLoad = data;
        SceneManager.LoadScene("Level");
        game.Do("wait 2");
        return game;
    }

    /// <summary>
    /// Tiles lie at height 0, built with Levels.Tile's last argument false. The Waypoint it returns
    /// has the tile object as its transform's parent, and Named renames that parent.
    /// </summary>
    static Waypoint Tile(Transform level, float x, float z)
    {
        return Levels.Tile(level, x, 0, z, false);
    }

    // The live copy of a named object of the layout.
    static GameObject Live(string name)
    {
        return GameSession.Find(name).gameObject;
    }

    /// <summary>
    /// The tile object gets a name so the test can find its live copy, and the object is returned.
    /// </summary>
    static GameObject Named(string name, Waypoint tile)
    {
        tile.transform.parent.name = name;
        return tile.transform.parent.gameObject;
    }

    static Vector3 Player
    {
        get { return PlayerBehaviour.instance.transform.position; }
    }

    /// <summary>
    /// The position is taken under the given parent, so Vector3.up under a tile object is one unit
    /// above that tile, at the height of a player standing on it.
    /// </summary>
    static GameObject Trigger(Transform level, string name, Vector3 position, Vector3 size)
    {
        GameObject go = Build.At(name, level, position);
        Build.Box(go, size, true);
        return go;
    }

    [Fact]
    public void WaypointLinksJumpAtTheirAngleUnlessThePlayerCameFromAnExcludedTile()
    {
        Waypoint start = null, link = null, far = null;
        // Link, at x = 1, sends the player to far at (5, 0, 5) at angle 1, except after a roll in
        // from start, which angle1 lists.
        using (GameSession game = Custom(level =>
        {
            start = Tile(level, 0, 0);
            link = Tile(level, 1, 0);
            Tile(level, 2, 0);
            far = Tile(level, 5, 5);
            link.linkAtAngle1 = far;
            link.angle1 = new[] { start };
        }))
        {
            // Arriving from start, the excluded tile, the player stays on link.
            game.Step(GameSession.Right);
            Assert.Equal(new Vector3(1, 1, 0), Player);
            game.Step(GameSession.Right);
            // Coming back onto link from x = 2, which is not excluded, the player jumps to far and
            // stands at (5, 1, 5).
            game.Step(GameSession.Left);
            Assert.Equal(new Vector3(5, 1, 5), Player);
        }
    }

    [Fact]
    public void WallpointsHoldThePlayerAndSwitchToFootholdsAtOtherAngles()
    {
        using (GameSession game = Custom(level =>
        {
            Tile(level, 0, 0);
            Tile(level, 1, 0);
            // Two wallpoint triggers stack at x = 2, on heights 1 and 2, against the +x side. Only
            // the upper one switches: it is a wallhold at angle 1 and a foothold at the other
            // angles.
            for (int y = 1; y <= 2; y++)
            {
                GameObject wall = Trigger(level, "Wall", new Vector3(2, y, 0), Vector3.one * 0.5f);
                wall.tag = "Wallhold";
                Build.Add<Wallpoint>(wall).direction = Wallpoint.WallDirection.POSITIVE_X;
                if (y == 2)
                {
                    Build.Add<FootholdWallholdSwitch>(wall).angle1 = true;
                }
            }
        }))
        {
            // The first step reaches x = 1 and the second rolls onto the lower wallpoint, where
            // walledID 0 shows the player held.
            game.Step(GameSession.Right);
            game.Step(GameSession.Right);
            game.Do("wait 1");
            Assert.Equal(new Vector3(2, 1, 0), Player);
            Assert.Equal(0, PlayerBehaviour.instance.walledID);

            // on a +x wall at angle 1, Left climbs
            game.Step(GameSession.Left);
            game.Do("wait 1");
            Assert.Equal(new Vector3(2, 2, 0), Player);
            Transform top = PlayerBehaviour.instance.transform.parent;
            Assert.Equal("Wallhold", top.tag);

            // Turning left leaves angle 1, so the upper wallpoint becomes a foothold and walledID
            // goes to -1.
            game.Do("click CamLeft", "wait 1");
            Assert.Equal("Foothold", top.tag);
            Assert.Equal(-1, PlayerBehaviour.instance.walledID);
        }
    }

    [Fact]
    public void OilSlidesThePlayerOnUntilSolidFloorOrAnOilBreakInItsDirection()
    {
        using (GameSession game = Custom(level =>
        {
            Tile(level, 0, 0);
            // Rows z = 0 and z = 1 each have oil on x = 1 and 2 and a foothold on x = 3; row 1
            // also has a crate on x = 2 carrying a +x oil break.
            for (int row = 0; row <= 1; row++)
            {
                for (int x = 1; x <= 3; x++)
                {
                    if (row == 1 && x == 2)
                    {
                        GameObject crate = Trigger(level, "Crate", new Vector3(x, 1, row), Vector3.one * 0.5f);
                        Build.Add<OilBreak>(crate).wallDir = OilBreak.Direction.POSITIVE_X;
                    }
                    Tile(level, x, row).tag = x < 3 ? "Oil" : "Foothold";
                }
            }
            Tile(level, 0, 1);
        }))
        {
            // Right from x = 0 lands on oil and slides over x = 2 to the foothold at x = 3.
            game.Step(GameSession.Right);
            game.Do("wait 1");
            Assert.Equal(new Vector3(3, 1, 0), Player);

            // Left slides back over both oil tiles to the plain tile at x = 0; the break on the
            // other row plays no part.
            game.Step(GameSession.Left);
            game.Do("wait 1");
            Assert.Equal(new Vector3(0, 1, 0), Player);
            game.Step(GameSession.Up);
            game.Do("wait 1");
            Assert.Equal(new Vector3(0, 1, 1), Player);
            // On row 1 the slide stops at x = 2, the crate's tile, short of x = 3, and isCollided
            // is set.
            game.Step(GameSession.Right);
            game.Do("wait 1");
            Assert.Equal(new Vector3(2, 1, 1), Player);
            Assert.True(PlayerBehaviour.instance.isCollided);
        }
    }

    [Fact]
    public void FloorsFollowTheCameraAngle()
    {
        using (GameSession game = Custom(level =>
        {
            Tile(level, 0, 0);
            // Each positions array has four entries. The first matches where the tile is laid out
            // and the other three lie further along z, so leaving angle 1 moves the floor.
            FloorBehaviour sliding = Build.Add<FloorBehaviour>(Named("Sliding", Tile(level, 1, 0)));
            sliding.positions = new[] { new Vector3(1, 0, 0), new Vector3(1, 0, 3), new Vector3(1, 0, 3), new Vector3(1, 0, 3) };
            GameObject teleporting = Named("Teleporting", Tile(level, 4, 0));
            Build.Add<FloorBehaviour>(teleporting).positions = new[] { new Vector3(4, 0, 0), new Vector3(4, 0, 4), new Vector3(4, 0, 4), new Vector3(4, 0, 4) };
            Build.Add<TeleportingFloorBehaviour>(teleporting);
            // The angular foothold is a tile at x = 6 that is shown only at angle 2.
            AngularFoothold shown = Build.Add<AngularFoothold>(Build.Obj("Angular", level));
            shown.foothold = Tile(level, 6, 0);
            shown.foothold.name = "AngularFoothold";
            shown.angle2 = true;
        }))
        {
            Transform sliding = GameSession.Find("Sliding"), teleporting = GameSession.Find("Teleporting");
            GameObject angular = Live("AngularFoothold");
            Assert.False(angular.activeSelf);
            // 0.2 s into the turn, the sliding floor is partway along z, while the teleporting one
            // has not moved.
            game.Do("click CamLeft", "wait 0.2");
            Vector3 midway = sliding.localPosition;
            Assert.True(midway.z > 0 && midway.z < 3);
            Assert.Equal(new Vector3(4, 0, 0), teleporting.localPosition);

            // Once the turn to angle 2 ends, both floors are at their second positions and the
            // foothold is shown.
            game.Do("wait 1");
            Assert.Equal(new Vector3(1, 0, 3), sliding.localPosition);
            Assert.Equal(new Vector3(4, 0, 4), teleporting.localPosition);
            Assert.True(angular.activeSelf);
        }
    }

    [Fact]
    public void AFragileTileFallsTwoSecondsAfterTheStepOrSoonAfterTheLeave()
    {
        using (GameSession game = Custom(level =>
        {
            Tile(level, 0, 0);
            Build.Add<Fragile>(Tile(level, 1, 0).gameObject);
            Tile(level, 2, 0);
            Build.Add<Fragile>(Tile(level, 3, 0).gameObject);
        }))
        {
            // One 0.4 s step on x = 1 and then a roll off: the tile falls within 0.8 s of leaving.
            game.Step(GameSession.Right);
            Assert.Contains("sound: fall", game.Do(GameSession.Right, "wait 0.8"));
            Assert.Equal(new Vector3(2, 1, 0), Player);

            // Staying on x = 3, there is no fall 0.4 + 1.5 = 1.9 s after the step, and a fall by
            // 2.4 s.
            game.Step(GameSession.Right);
            Assert.DoesNotContain("sound: fall", game.Do("wait 1.5"));
            Assert.Contains("sound: fall", game.Do("wait 0.5"));
            // The player goes down with the tile and is below y = -1 a second later.
            game.Do("wait 1");
            Assert.True(Player.y < -1);
        }
    }

    [Fact]
    public void AButtonSwapsItsPlatformsOnEachPress()
    {
        using (GameSession game = Custom(level =>
        {
            Tile(level, 0, 0);
            Waypoint pad = Tile(level, 1, 0);
            GameObject button = Trigger(pad.transform.parent, "Button", Vector3.up, Vector3.one * 0.5f);
            ButtonActivator activator = Build.Add<ButtonActivator>(button);
            activator.buttonObject = Build.Obj("Model", button.transform).transform;
            activator.active = Named("Shown", Tile(level, 3, 0));
            activator.inactive = Named("Hidden", Tile(level, 3, 3));
            // Shown starts active and Hidden inactive; each press swaps the two without moving
            // them.
            activator.inactive.SetActive(false);
        }))
        {
            GameObject shown = Live("Shown"), hidden = Live("Hidden");
            // Stepping onto the pad plays the switch sound, and 0.5 s later Hidden is active and
            // Shown is not, both still where they were laid out.
            Assert.Contains("sound: switch", game.Step(GameSession.Right));
            game.Do("wait 0.5");
            Assert.False(shown.activeSelf);
            Assert.True(hidden.activeSelf);
            Assert.Equal(new Vector3(3, 0, 3), hidden.transform.position);
            Assert.Equal(new Vector3(3, 0, 0), shown.transform.position);

            // Stepping off and back on presses the button again and swaps the two back.
            game.Step(GameSession.Left);
            Assert.Contains("sound: switch", game.Step(GameSession.Right));
            game.Do("wait 0.5");
            Assert.True(shown.activeSelf);
            Assert.False(hidden.activeSelf);
        }
    }

    [Fact]
    public void TriggersThatSwitchCollidersAndRotation()
    {
        using (GameSession game = Custom(level =>
        {
            Tile(level, 0, 0);
            Waypoint on = Tile(level, 1, 0);
            ColliderActivator activator = Build.Add<ColliderActivator>(Trigger(on.transform.parent, "Activator", Vector3.up, Vector3.one * 0.5f));
            // The bridge's box is a plain collider, not a trigger, and stays off until the player
            // reaches x = 1.
            activator._col = Build.Box(Build.Obj("Bridge", level), Vector3.one, false);
            Waypoint locked = Tile(level, 2, 0);
            Build.Add<NoRotateActivator>(Trigger(locked.transform.parent, "NoRotate", Vector3.up, Vector3.one * 0.5f));
            Waypoint free = Tile(level, 3, 0);
            Build.Add<NoRotateActivator>(Trigger(free.transform.parent, "Rotate", Vector3.up, Vector3.one * 0.5f)).ableToRotate = true;
        }))
        {
            Collider bridge = Live("Bridge").GetComponent<Collider>();
            Assert.False(bridge.enabled);
            game.Step(GameSession.Right);
            Assert.True(bridge.enabled);
            // Just after the roll on to x = 2 the bridge is still on; 0.3 s later it is off.
            game.Step(GameSession.Right);
            Assert.True(bridge.enabled);
            game.Do("wait 0.3");
            Assert.False(bridge.enabled);

            // On x = 2 the NoRotate activator hides the camera controls and shows NoRotate
            // instead.
            string locked = game.Do("state");
            Assert.Contains("NoRotate", locked);
            Assert.DoesNotContain("CamControls", locked);
            // With ControlType set to 0, a horizontal swipe is tried; it only plays NoRotateInfo,
            // and the angle stays 1.
            PlayerPrefsManager.ControlType = 0;
            Assert.Contains("animation: NoRotateInfo", game.Do("swipe 900 400 1100 400", "wait 1"));
            Assert.Equal(1, LevelManager.instance.currentAngle);

            // The activator at x = 3 has ableToRotate set, so stepping there turns rotation back
            // on.
            game.Step(GameSession.Right);
            Assert.DoesNotContain("NoRotate", game.Do("wait 0.1", "state"));
            Assert.True(LevelManager.instance.ableToRotate);
        }
    }

    [Fact]
    public void TriggersThatHandleThePlayerDirectly()
    {
        using (GameSession game = Custom(level =>
        {
            Tile(level, 0, 0);
            Waypoint disabler = Tile(level, 1, 0);
            // The disabler is a thin box 1.3 units above the tile at x = 1.
            Build.Add<PlayerDisabler>(Trigger(disabler.transform.parent, "Disabler", Vector3.up * 1.3f, new Vector3(0.5f, 0.2f, 0.5f)));
            Waypoint stick = Tile(level, 0, 1);
            Build.Add<PlayerStick>(Trigger(stick.transform.parent, "Stick", Vector3.up, Vector3.one * 0.5f));
            Build.Add<PlayerIdentityRotation>(Trigger(stick.transform.parent, "Upright", Vector3.up, Vector3.one * 0.5f));
        }))
        {
            Collider player = PlayerBehaviour.instance.GetComponent<Collider>();
            // 0.25 s into the roll the player's collider is off, and 0.3 s later it is on again.
            game.Do(GameSession.Right, "wait 0.25");
            Assert.False(player.enabled);
            game.Do("wait 0.3");
            Assert.True(player.enabled);

            // Back on x = 0, the Up roll heads for the tile at z = 1 that holds the stick and
            // upright triggers.
            game.Step(GameSession.Left);
            // a roll into the sticky spot is stopped and snapped back onto the grid, upright
            game.Do(GameSession.Up, "wait 0.28");
            Assert.Equal(new Vector3(0, 1, 0), Player);
            Assert.False(PlayerBehaviour.instance.isMoving);
            Assert.Equal(Quaternion.identity, PlayerBehaviour.instance.transform.rotation);
        }
    }

    [Fact]
    public void AnUnbalancedFloorTipsThePlayerAtItsAngles()
    {
        using (GameSession game = Custom(level =>
        {
            Tile(level, 0, 0);
            GameObject floor = Named("Tipping", Tile(level, 1, 0));
            // lower than the tile's top: the player sinks off its balance point
            Collider unbalanced = Build.Box(Build.At("Unbalanced", floor.transform, Vector3.down * 0.5f), Vector3.one, false);
            // At angle 1 the tile's own box is on; at angle 2, set here, the lowered box replaces
            // it.
            UnbalanceFloorColliderSwitch floorSwitch = Build.Add<UnbalanceFloorColliderSwitch>(floor);
            floorSwitch.boxCollider = floor.GetComponent<Collider>();
            floorSwitch.unBalanceCollider = unbalanced;
            floorSwitch.angle2 = true;
            Build.Add<UnbalancePlayer>(Trigger(floor.transform, "Balance", Vector3.up * 1.3f, Vector3.one * 0.2f));
        }))
        {
            Collider box = Live("Tipping").GetComponent<Collider>(), unbalanced = Live("Unbalanced").GetComponent<Collider>();
            Assert.True(box.enabled);
            Assert.False(unbalanced.enabled);
            // On the balanced tile the player comes to rest.
            game.Step(GameSession.Right);
            Assert.False(PlayerBehaviour.instance.isMoving);

            // After the turn to angle 2 the boxes have swapped, and the player is moving again.
            game.Do("click CamLeft", "wait 1");
            Assert.False(box.enabled);
            Assert.True(unbalanced.enabled);
            Assert.True(PlayerBehaviour.instance.isMoving);
            game.Step(GameSession.Down);
            // The player ends at y = 0.5, half a unit below the usual standing height of 1, which
            // is the same drop as the Unbalanced box's offset.
            Assert.Equal(new Vector3(1, 0.5f, 0), Player);
        }
    }

    [Fact]
    public void ASelectiveWaypointShowsItsObjectOnlyWhileThePlayerIsOnIt()
    {
        using (GameSession game = Custom(level =>
        {
            Tile(level, 0, 0);
            Build.Add<SelectiveWaypoint>(Tile(level, 1, 0).gameObject)._go = Build.Obj("Sign", level);
            // A tile at x = 2 follows, so the player can step off and the sign can be seen hidden
            // again.
            Tile(level, 2, 0);
        }))
        {
            GameObject sign = Live("Sign");
            Assert.False(sign.activeSelf);
            game.Step(GameSession.Right);
            Assert.True(sign.activeSelf);
            game.Step(GameSession.Right);
            Assert.False(sign.activeSelf);
        }
    }

    [Fact]
    public void PlayerMaterialsSwitchAtTheirAnglesWithTheCommentsTimingTags()
    {
        Material gold = new Material { name = "gold" }, glass = new Material { name = "glass" };
        using (GameSession game = Custom(level =>
        {
            Tile(level, 0, 0);
            PlayerMatSwitch atTwo = Build.Add<PlayerMatSwitch>(Trigger(level, "Gold", Vector3.up, Vector3.one * 0.5f));
            atTwo.targetMaterial = gold;
            atTwo.angle2 = true;
            atTwo.comments = "turns gold \"BEFROT_1\" \"DELAY_3\"";
            PlayerMatSwitch atOne = Build.Add<PlayerMatSwitch>(Trigger(level, "Glass", Vector3.up, Vector3.one * 0.5f));
            atOne.targetMaterial = glass;
            atOne.angle1 = true;
        }))
        {
            Renderer player = PlayerBehaviour.instance.GetComponent<Renderer>();
            // At angle 1 the glass switch applies from the start.
            Assert.Equal("glass", player.material.name);

            // DELAY_3: the switch comes once 0.2 s of the turn are left, still turning from angle 1
            game.Do("click CamLeft", "wait 0.2");
            Assert.Equal("glass", player.material.name);
            // At 0.34 s the turn is still under way and the player is already gold; it stays gold
            // after the turn ends at angle 2.
            game.Do("wait 0.14");
            Assert.True(LevelManager.instance.isRotating);
            Assert.Equal("gold", player.material.name);
            game.Do("wait 1");
            Assert.Equal("gold", player.material.name);
        }
    }

    [Fact]
    public void AchievementTriggersReportAtTheirAngles()
    {
        using (GameSession game = Custom(level =>
        {
            Tile(level, 0, 0);
            Waypoint oiled = Tile(level, 1, 0);
            AchievementTrigger trigger = Build.Add<AchievementTrigger>(Trigger(oiled.transform.parent, "Achievement", Vector3.up, Vector3.one * 0.5f));
            trigger.achievementToUnlock = AchievementTrigger.AchievementID.OILED;
            trigger.angle1 = true;
            Tile(level, 2, 0);
            Waypoint other = Tile(level, 1, 1);
            // Both triggers are named Achievement; each reports only at the angle set on it.
            AchievementTrigger atTwo = Build.Add<AchievementTrigger>(Trigger(other.transform.parent, "Achievement", Vector3.up, Vector3.one * 0.5f));
            atTwo.achievementToUnlock = AchievementTrigger.AchievementID.TUMBLING;
            atTwo.angle2 = true;
        }))
        {
            // The step onto x = 1 happens at angle 1, so OILED is reported.
            Assert.Contains("play games: achievement ACHIEVEMENT_ID_OILED 100%", game.Step(GameSession.Right));
            // The roll up to (1, 1, 1) also happens at angle 1, so the angle-2 TUMBLING trigger
            // stays silent.
            Assert.DoesNotContain("TUMBLING", game.Step(GameSession.Up));
        }
    }

    [Fact]
    public void StayingStuckForOneAndAHalfSecondsRestartsTheLevel()
    {
        using (GameSession game = Custom(level =>
        {
            Tile(level, 0, 0);
            Waypoint stuck = Tile(level, 1, 0);
            Build.Add<PlayerStuckRestart>(Trigger(stuck.transform.parent, "Stuck", Vector3.up, Vector3.one * 0.5f));
            Tile(level, 2, 0);
        }))
        {
            LevelManager first = LevelManager.instance;
            game.Step(GameSession.Right);
            // Rolling through x = 1 on to x = 2 spends only one step on the stuck trigger, so 1.5
            // s later the same LevelManager is still running.
            game.Step(GameSession.Right);
            game.Do("wait 1.5");
            Assert.True(first == LevelManager.instance);

            // Coming back and staying 0.4 + 1.5 s restarts the level: the first manager is
            // destroyed, and Unity's == then treats it as null.
            game.Step(GameSession.Left);
            game.Do("wait 1.5");
            Assert.True(first == null);
            // 2 s later the restarted level has the player back at its start.
            game.Do("wait 2");
            Assert.Equal(new Vector3(0, 1, 0), Player);
        }
    }
}
