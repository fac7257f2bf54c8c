/*
 * Registers five scenes by name and build index, each with a builder. A builder creates the
 * scene's root objects, attaches the game's scripts through Build.Add, and fills their fields with
 * the objects those scripts drive. Loading sets up the GameManager with the level table from
 * Levels; MainMenu, Level, Tutorial and Endurance each build a Canvas root whose tree Runner
 * prints and searches by button name. Settings, Rig, Pause, Extras, CamControls and EndPanel are
 * shared, and panels that a script reveals later are created inactive.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code with the objects each scene's scripts use and wired as the
/// editor's scenes would be. Art, fonts and sounds are blank placeholders.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Index 0 is the scene Runner's constructor loads first.
        Engine.RegisterScene("Loading", 0, Loading);
        Engine.RegisterScene("MainMenu", 1, MainMenu);
        Engine.RegisterScene("Tutorial", 2, Tutorial);
        Engine.RegisterScene("Level", 3, Level);
        Engine.RegisterScene("Endurance", 4, Endurance);
    }

    static void Loading()
    {
        // The GameManager, SocialManager and AudioManager share this one root object.
        GameObject kept = Build.Obj("GameManager", null);
        GameManager manager = Build.Add<GameManager>(kept);
        manager.levelData = Levels.Table();
        // The string data is an array holding the single level-name table from Levels.Names.
        manager.stringData = new[] { Levels.Names() };
        manager.fontEn = new Font { name = "en" };
        manager.fontJp = new Font { name = "jp" };
        manager.fontZh_cn = new Font { name = "zh_cn" };
        manager.fontZh_tw = new Font { name = "zh_tw" };
        Build.Add<SocialManager>(kept);
        AudioManager audio = Build.Add<AudioManager>(kept);
        audio.source = kept.AddComponent<AudioSource>();
        // Each clip is an empty AudioClip named after its sound, stored in the order of these
        // names.
        string[] clips = { "alarm", "fall", "complete", "secret", "medal", "switch", "thud" };
        audio.clips = new AudioClip[clips.Length];
        for (int i = 0; i < clips.Length; i++)
        {
            audio.clips[i] = new AudioClip { name = clips[i] };
        }

        Transform canvas = Build.Obj("Canvas", null).transform;
        // LoadGame sits on its own root outside the canvas, so only its LoadProgress label shows
        // in Runner's state output.
        Build.Add<LoadGame>(Build.Obj("LoadGame", null)).loadProgress = Build.Label("LoadProgress", canvas, "");
    }

    static void MainMenu()
    {
        Transform canvas = Build.Obj("Canvas", null).transform;
        ButtonManager bm = Build.Add<ButtonManager>(Build.Obj("ButtonManager", null));
        MenuManager menu = Build.Add<MenuManager>(Build.Obj("MenuManager", null));

        // The main panel is 800 wide and the side panel sits at x 440; Runner's state lines show
        // these as [x … width …].
        menu.mainRect = Build.Panel("MainPanel", canvas);
        menu.mainRect.sizeDelta = new Vector2(800, 0);
        Transform main = menu.mainRect.transform;
        menu.btnClassic = Build.Btn("Classic", main, bm.LoadClassicMenu);
        menu.btnEndurance = Build.Btn("Endurance", main, bm.LoadEnduranceMenu);
        menu.btnTimeTrial = Build.Btn("TimeTrial", main, bm.LoadTimeTrialsMenu);
        menu.btnSettings = Build.Btn("Settings", main, bm.LoadSettingsMenu);
        menu.btnCredits = Build.Btn("Credits", main, bm.LoadCreditsMenu);
        // HiScores and Achievements are wired to ButtonManager only and are not stored on
        // MenuManager.
        Build.Btn("HiScores", main, bm.LoadHiScoresMenu);
        Build.Btn("Achievements", main, bm.LoadAchievements);

        menu.sideRect = Build.Panel("SidePanel", canvas);
        menu.sideRect.anchoredPosition = new Vector2(440, 0);
        Transform side = menu.sideRect.transform;

        menu.menuClassic = Build.Obj("ClassicMenu", side, false);
        RelaxSelect relax = Build.Add<RelaxSelect>(menu.menuClassic);
        // Slot 0 of levelButtons is the Tutorial button, and slots 1 to 29 load levels 1 to 29.
        relax.levelButtons = new Button[30];
        relax.levelButtons[0] = Build.Btn("Tutorial", menu.menuClassic.transform, bm.LoadTutorial);
        for (int i = 1; i < 30; i++)
        {
            // The copy gives each lambda its own id. The for loop's variable is one variable
            // shared by every iteration, and it holds 30 once the loop ends.
            int id = i;
            relax.levelButtons[i] = Build.Btn("Level" + id, menu.menuClassic.transform, () => bm.LoadLevel(id));
        }
        foreach (Button b in relax.levelButtons)
        {
            // Each of the 30 buttons, the Tutorial included, gets a Mask child holding the Hidden
            // image that Runner's state output looks for.
            Build.Img("Hidden", Build.Obj("Mask", b.transform).transform);
        }
        // The secret levels' buttons are not in levelButtons and get no mask.
        for (int id = 900; id <= 905; id++)
        {
            int secret = id;
            Build.Btn("Level" + id, menu.menuClassic.transform, () => bm.LoadLevel(secret));
        }

        menu.menuEndurance = Build.Obj("EnduranceMenu", side, false);
        string[] difficulties = { "Easy", "Normal", "Frenzied" };
        for (int i = 0; i < 3; i++)
        {
            // Easy, Normal and Frenzied pass difficulties 1, 2 and 3.
            int difficulty = i + 1;
            Build.Btn(difficulties[i], menu.menuEndurance.transform, () => bm.LoadEnduranceMode(difficulty));
        }

        menu.menuTimeTrial = Build.Obj("TimeTrialMenu", side, false);
        GameObject list = Build.Obj("TimeTrialList", menu.menuTimeTrial.transform);
        // TimeTrialList gets a RectTransform before TimeTrialSelect is added; the medal count
        // label is its sibling, not its child.
        list.AddComponent<RectTransform>();
        TimeTrialSelect trials = Build.Add<TimeTrialSelect>(list);
        trials.medalNoDisplay = Build.Label("MedalCount", menu.menuTimeTrial.transform, "");
        trials.timeTrialBtnPrefab = TimeTrialButton();

        menu.menuSettings = Build.Obj("SettingsMenu", side, false);
        Settings(menu.menuSettings.transform);
        // The reset button calls MenuManager.ShowResetProg and also carries a ResetProgress
        // component.
        GameObject reset = Build.Btn("ResetProgress", menu.menuSettings.transform, menu.ShowResetProg).gameObject;
        Build.Add<ResetProgress>(reset);

        menu.menuCredits = Build.Obj("CreditsMenu", side, false);
        Build.Label("CreditsText", menu.menuCredits.transform, "Credits");

        // The confirmation sits on the canvas itself, not in the side panel, and starts inactive;
        // ResetYes and ResetNo pass true and false to ResetProgConfirm.
        menu.noticeResetProg = Build.Obj("ResetProgNotice", canvas, false);
        Build.Label("Question", menu.noticeResetProg.transform, "Reset all progress?");
        Build.Btn("ResetYes", menu.noticeResetProg.transform, () => menu.ResetProgConfirm(true));
        Build.Btn("ResetNo", menu.noticeResetProg.transform, () => menu.ResetProgConfirm(false));

        // The six notices start inactive under an inactive NoticeCanvas, and each field holds a
        // label's GameObject.
        menu.noticeCanvas = Build.Obj("NoticeCanvas", canvas, false);
        Transform notices = menu.noticeCanvas.transform;
        menu.noticeClassic = Build.Label("ClassicNotice", notices, "Clear the previous level first.", false).gameObject;
        menu.noticeEndurance = Build.Label("EnduranceNotice", notices, "Finish the last level to unlock Endurance.", false).gameObject;
        menu.noticeTimeTrial = Build.Label("TimeTrialNotice", notices, "Clear this level to unlock its time trial.", false).gameObject;
        menu.noticeTimeFirst = Build.Label("TimeFirstNotice", notices, "Clear level 1 to unlock time trials.", false).gameObject;
        menu.noticeTimeSpecial = Build.Label("TimeSpecialNotice", notices, "Find this secret level in Endurance first.", false).gameObject;
        menu.noticeProgResetted = Build.Label("ProgResettedNotice", notices, "Progress reset.", false).gameObject;
    }

    static Button TimeTrialButton()
    {
        // The template's Button has no Text child, so Runner prints no quoted label for it.
        // Hidden, Icon, Name, the nested BestTimeLabel/BestTime and the Medals group become its
        // parts.
        GameObject btn = Engine.Template("TimeTrialBtn");
        Button button = btn.AddComponent<Button>();
        Build.Img("Hidden", btn.transform);
        Build.Img("Icon", btn.transform);
        Build.Label("Name", btn.transform, "???");
        Build.Label("BestTime", Build.Label("BestTimeLabel", btn.transform, "Best").transform, "--'--\"--");
        Transform medals = Build.Obj("Medals", btn.transform).transform;
        foreach (string medal in new[] { "Bronze", "Silver", "Gold", "Dev" })
        {
            // The four medal images start inactive under Medals, in Bronze, Silver, Gold, Dev
            // order.
            Build.Img(medal, medals, false);
        }
        return button;
    }

    // The settings menu, in the main menu and in the pause menu.
    static void Settings(Transform parent)
    {
        // SettingsManager goes on the parent object itself, so the main menu and the pause menu
        // each get their own manager and their own set of buttons.
        SettingsManager settings = Build.Add<SettingsManager>(parent.gameObject);
        string[] descriptions =
        {
            "Pad to move, swipe to turn",
            "Swipe to move, buttons to turn",
            "Pad to move, buttons to turn",
            "Swipe the left half to move, the right half to turn"
        };
        Button[] controls = new Button[4];
        GameObject[] texts = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The copy gives each button its own control type; button i also gets an inactive
            // ControlDesc label i with that type's description.
            int type = i;
            controls[i] = Build.Btn("Control" + i, parent, () => settings.ChangeControls(type));
            texts[i] = Build.Label("ControlDesc" + i, parent, descriptions[i], false).gameObject;
        }
        settings.controlBtn0 = controls[0];
        settings.controlBtn1 = controls[1];
        settings.controlBtn2 = controls[2];
        settings.controlBtn3 = controls[3];
        settings.ctrlBtnTxt0 = texts[0];
        settings.ctrlBtnTxt1 = texts[1];
        settings.ctrlBtnTxt2 = texts[2];
        settings.ctrlBtnTxt3 = texts[3];

        Image[] marks = new Image[6];
        for (int i = 0; i < 6; i++)
        {
            int colour = i;
            // Each colour button holds a fully transparent Selected image, which Runner reports as
            // (hidden); the fields take these images, not the buttons.
            marks[i] = Build.Img("Selected", Build.Btn("Colour" + i, parent, () => settings.ChangeColour(colour)).transform);
            marks[i].color = new Color(1, 1, 1, 0);
        }
        settings.colourSelect0 = marks[0];
        settings.colourSelect1 = marks[1];
        settings.colourSelect2 = marks[2];
        settings.colourSelect3 = marks[3];
        settings.colourSelect4 = marks[4];
        settings.colourSelect5 = marks[5];

        // The mute and invert fields hold the SoundOn and CamNormal images, while the clicks go to
        // MuteBtn and InvertCamBtn.
        settings.muteBtn = Build.Img("SoundOn", Build.Btn("Mute", parent, settings.MuteBtn).transform);
        settings.invertCamBtn = Build.Img("CamNormal", Build.Btn("InvertCam", parent, settings.InvertCamBtn).transform);
    }

    // The camera rig: CameraBehaviour, its Camera, and the on-screen pad that ControlsManager reads.
    static ControlsManager Rig(Transform canvas)
    {
        GameObject rig = Build.Obj("CameraRig", null);
        // The rig is a root at the origin, turned about the vertical axis by
        // CameraBehaviour.CAM_ANGLE_1. The camera hangs off it at a fixed offset and tilt, so
        // turning the rig swings the camera around the origin.
        rig.transform.rotation = Quaternion.Euler(0, CameraBehaviour.CAM_ANGLE_1, 0);
        Build.Add<CameraBehaviour>(rig);
        GameObject view = Build.At("Camera", rig.transform, new Vector3(0, 17.32f, -24.49f));
        view.transform.localRotation = Quaternion.Euler(35.26f, 0f, 0f);

        // The pad is a child of the rig, so its buttons turn with the camera.
        GameObject pad = Build.Obj("Controls", rig.transform);
        ControlsManager controls = Build.Add<ControlsManager>(pad);
        controls.cam = view.AddComponent<Camera>();
        // Pad buttons sit one unit out from the pad: down at +x, up at -x, left at -z and right at
        // +z; the two-argument vectors leave z at 0.
        controls.downBtn = PadButton("DownBtn", pad.transform, new Vector3(1, 0));
        controls.leftBtn = PadButton("LeftBtn", pad.transform, new Vector3(0, 0, -1));
        controls.rightBtn = PadButton("RightBtn", pad.transform, new Vector3(0, 0, 1));
        controls.upBtn = PadButton("UpBtn", pad.transform, new Vector3(-1, 0));
        // ScreenSplit goes on the canvas, inactive, not under the rig.
        controls.screenSplit = Build.Img("ScreenSplit", canvas, false).gameObject;
        // The controls are returned so the caller can hand them its camera buttons.
        return controls;
    }

    static Transform PadButton(string name, Transform pad, Vector3 position)
    {
        GameObject button = Build.At(name, pad, position);
        // Pad buttons are tagged GameController and get 0.8-unit trigger boxes.
        button.tag = "GameController";
        Build.Box(button, Vector3.one * 0.8f, true);
        return button.transform;
    }

    static GameObject CamControls(Transform canvas, UnityEngine.Events.UnityAction left, UnityEngine.Events.UnityAction right, bool active)
    {
        // Level and Endurance pass SwitchCam(true) for CamLeft and SwitchCam(false) for CamRight;
        // the tutorial does the same with its own SwitchCam and starts the group inactive.
        GameObject cam = Build.Obj("CamControls", canvas, active);
        Build.Btn("CamLeft", cam.transform, left);
        Build.Btn("CamRight", cam.transform, right);
        return cam;
    }

    static void Pause(Transform canvas)
    {
        PauseManager pause = Build.Add<PauseManager>(Build.Obj("PauseManager", null));
        // The Pause button sits on the canvas with a Cooldown image child at fill 0, which Runner
        // prints as (fill 0).
        pause.pauseBtn = Build.Btn("Pause", canvas, pause.PauseBtn);
        pause.pauseCooldown = Build.Img("Cooldown", pause.pauseBtn.transform);
        pause.pauseCooldown.fillAmount = 0;

        // The pause menu is an inactive panel 800 wide. Its ExitWarning group starts inactive, and
        // ExitYes and ExitNo pass true or false to ExitConfirm.
        pause.mainRect = Build.Panel("PauseMenu", canvas, false);
        pause.mainRect.sizeDelta = new Vector2(800, 0);
        Transform menu = pause.mainRect.transform;
        Build.Btn("Resume", menu, pause.ResumeBtn);
        pause.settingsBtn = Build.Btn("Settings", menu, pause.SettingsBtn);
        Build.Btn("Exit", menu, pause.ExitBtn);
        pause.exitWarning = Build.Obj("ExitWarning", menu, false);
        Build.Btn("ExitYes", pause.exitWarning.transform, () => pause.ExitConfirm(true));
        Build.Btn("ExitNo", pause.exitWarning.transform, () => pause.ExitConfirm(false));
        // PauseSide sits inside the menu at x 440 and holds an inactive second copy of the
        // settings with its own SettingsManager.
        pause.sideRect = Build.Panel("PauseSide", menu);
        pause.sideRect.anchoredPosition = new Vector2(440, 0);
        pause.settingsMenu = Build.Obj("PauseSettings", pause.sideRect.transform, false);
        Settings(pause.settingsMenu.transform);

        // The countdown panel starts inactive with an empty text.
        pause.countdownPanel = Build.Obj("Countdown", canvas, false);
        pause.countdownText = Build.Label("CountdownText", pause.countdownPanel.transform, "");
    }

    static void Extras(Transform canvas)
    {
        // Runner's state output skips the three Animation children and prints only the Infotext
        // line.
        ShowInfotext info = Build.Add<ShowInfotext>(Build.Obj("Infotext", canvas));
        info.moveTutorial = Build.Anim("MoveInfo", info.transform);
        info.rotateTutorial = Build.Anim("RotateInfo", info.transform);
        info.noRotateInfo = Build.Anim("NoRotateInfo", info.transform);

        // PlayerTint is a root holding three Light objects for PlayerTintBehaviour.
        PlayerTintBehaviour tint = Build.Add<PlayerTintBehaviour>(Build.Obj("PlayerTint", null));
        tint.light1 = Build.Obj("Light1", tint.transform).AddComponent<Light>();
        tint.light2 = Build.Obj("Light2", tint.transform).AddComponent<Light>();
        tint.light3 = Build.Obj("Light3", tint.transform).AddComponent<Light>();
    }

    static RectTransform EndPanel(Transform canvas)
    {
        // The end panel itself is active at x 440; the groups placed in it start inactive.
        RectTransform end = Build.Panel("EndPanel", canvas);
        end.anchoredPosition = new Vector2(440, 0);
        return end;
    }

    static void Level()
    {
        Transform canvas = Build.Obj("Canvas", null).transform;
        LevelManager manager = Build.Add<LevelManager>(Build.Obj("LevelManager", null));
        ButtonManager bm = Build.Add<ButtonManager>(Build.Obj("ButtonManager", null));
        // Each play scene gets its own player built by Levels.Player.
        manager.player = Levels.Player();
        manager.levelNameText = Build.Label("LevelName", canvas, "");
        // The timer label sits inside an inactive TimerPanel.
        manager.timeTakenDisplay = Build.Label("Timer", Build.Obj("TimerPanel", canvas, false).transform, "");
        manager.camControls = CamControls(canvas, () => bm.SwitchCam(true), () => bm.SwitchCam(false), true);
        manager.noRotateDisplay = Build.Obj("NoRotate", canvas, false);
        // ControlsManager and LevelManager hold the same CamControls object.
        Rig(canvas).camBtns = manager.camControls;
        Pause(canvas);
        Extras(canvas);

        CompleteUI complete = Build.Add<CompleteUI>(Build.Obj("CompleteUI", null));
        complete.endRect = EndPanel(canvas);
        Transform end = complete.endRect.transform;
        // LevelEnd and TimeEnd each have a MainMenu button. Runner finds buttons only under active
        // parents, so "click MainMenu" reaches the shown one, and if both are shown, "click
        // MainMenu 2" reaches TimeEnd's. The canvas LevelName label and the LevelName labels in
        // both groups are separate objects.
        complete.endUI = Build.Obj("LevelEnd", end, false);
        complete.LevelIdText = Build.Label("LevelId", complete.endUI.transform, "");
        complete.LevelNameText = Build.Label("LevelName", complete.endUI.transform, "");
        complete.timeUnlocked = Build.Label("TimeTrialUnlocked", complete.endUI.transform, "Time trial unlocked!", false).gameObject;
        // Next and TimeTrial, like Replay and HiScore below, get no listener here, so clicking
        // them runs only what other code adds to onClick.
        complete.nextLevelBtn = Build.Btn("Next", complete.endUI.transform, null);
        complete.timeTrialBtn = Build.Btn("TimeTrial", complete.endUI.transform, null);
        Build.Btn("MainMenu", complete.endUI.transform, bm.LoadMainMenu);

        complete.timeEndUI = Build.Obj("TimeEnd", end, false);
        Transform time = complete.timeEndUI.transform;
        complete.levelNameText = Build.Label("LevelName", time, "");
        complete.timeTaken = Build.Label("TimeTaken", time, "");
        complete.bestTimeText = Build.Label("BestTime", time, "");
        complete.newRecord = Build.Label("NewRecord", time, "New record!", false).gameObject;
        // The NewRecord label starts inactive and carries a NewRecord component.
        Build.Add<NewRecord>(complete.newRecord);
        complete.bronzeMedal = Build.Img("Bronze", time, false).gameObject;
        complete.silverMedal = Build.Img("Silver", time, false).gameObject;
        complete.goldMedal = Build.Img("Gold", time, false).gameObject;
        complete.devMedal = Build.Img("Dev", time, false).gameObject;
        // MedalAnim holds an Animation, so Runner's state output skips it and its children.
        complete.medalAnim = Build.Anim("MedalAnim", time);
        complete.replayBtn = Build.Btn("Replay", time, null);
        complete.hiscoreBtn = Build.Btn("HiScore", time, null);
        Build.Btn("MainMenu", time, bm.LoadMainMenu);
    }

    static void Tutorial()
    {
        Transform canvas = Build.Obj("Canvas", null).transform;
        GameObject floor = Build.Obj("TutorialFloor", null);
        // The floor is a 2 by 2 block at x and z 0 to 1, plus two tiles at the same spot, (2, 0,
        // 0): a plain one kept active and a goal one set inactive.
        Levels.Tile(floor.transform, 0, 0, 0, false);
        Levels.Tile(floor.transform, 1, 0, 0, false);
        Levels.Tile(floor.transform, 0, 0, 1, false);
        Levels.Tile(floor.transform, 1, 0, 1, false);
        // The tile objects, parents of the returned footholds, are what TutorialManager gets as
        // active and inactive.
        GameObject active = Levels.Tile(floor.transform, 2, 0, 0, false).transform.parent.gameObject;
        GameObject inactive = Levels.Tile(floor.transform, 2, 0, 0, true).transform.parent.gameObject;
        inactive.SetActive(false);
        // The Falloff trigger is 400 by 400 and sits 12 units down, with TutorialFalloff on it.
        GameObject falloff = Build.At("Falloff", floor.transform, new Vector3(0, -12, 0));
        Build.Box(falloff, new Vector3(400, 1, 400), true);
        Build.Add<TutorialFalloff>(falloff);

        TutorialManager tutorial = Build.Add<TutorialManager>(Build.Obj("TutorialManager", null));
        // The tutorial's LevelData is made here, with only startPos set.
        tutorial.tutorialLevelData = ScriptableObject.CreateInstance<LevelData>();
        tutorial.tutorialLevelData.startPos = Vector3.zero;
        tutorial.player = Levels.Player();
        tutorial.active = active;
        tutorial.inactive = inactive;
        ButtonManager bm = Build.Add<ButtonManager>(Build.Obj("ButtonManager", null));
        ControlsManager controls = Rig(canvas);
        // The controls' parent is the CameraRig, lifted one unit for the tutorial.
        controls.transform.parent.position = Vector3.up;
        tutorial.dPad = controls.gameObject;
        // While the pad object is inactive, Runner's state output has no controls line.
        tutorial.dPad.SetActive(false);
        tutorial.cameraRotationBtns = CamControls(canvas, () => tutorial.SwitchCam(true), () => tutorial.SwitchCam(false), false);
        // ControlsManager and TutorialManager share the inactive camera buttons.
        controls.camBtns = tutorial.cameraRotationBtns;

        tutorial.exitMenu = Build.Obj("ExitMenu", canvas, false);
        Build.Btn("ExitYes", tutorial.exitMenu.transform, tutorial.ExitYes);
        Build.Btn("ExitNo", tutorial.exitMenu.transform, tutorial.ExitNo);
        tutorial.endRect = EndPanel(canvas);
        // The end panel is active from the start, so its TutorialComplete label and MainMenu
        // button show in Runner's state output right away.
        Build.Label("TutorialComplete", tutorial.endRect.transform, "Tutorial complete");
        Build.Btn("MainMenu", tutorial.endRect.transform, bm.LoadMainMenu);

        Transform texts = Build.Obj("Infotexts", canvas).transform;
        // The seven infotexts are Animation holders under Infotexts, so Runner's state output
        // prints only the Infotexts line.
        tutorial.welcomeInfotext = Build.Anim("Welcome", texts);
        tutorial.basicsInfotext = Build.Anim("Basics", texts);
        tutorial.movementInfotext = Build.Anim("Movement", texts);
        tutorial.anglesInfotext = Build.Anim("Angles", texts);
        tutorial.rotateInfotext = Build.Anim("Rotate", texts);
        tutorial.greatInfotext = Build.Anim("Great", texts);
        tutorial.goalInfotext = Build.Anim("Goal", texts);
    }

    static void Endurance()
    {
        Transform canvas = Build.Obj("Canvas", null).transform;
        EnduranceLevelManager manager = Build.Add<EnduranceLevelManager>(Build.Obj("EnduranceLevelManager", null));
        ButtonManager bm = Build.Add<ButtonManager>(Build.Obj("ButtonManager", null));
        manager.player = Levels.Player();
        // The remaining-time display is split into Seconds and Hundredths labels on the canvas;
        // Moves sits in an active MovesPanel.
        manager.timeRemSecDisplay = Build.Label("Seconds", canvas, "");
        manager.timeRemCsDisplay = Build.Label("Hundredths", canvas, "");
        manager.movesDisplay = Build.Label("Moves", Build.Obj("MovesPanel", canvas).transform, "");
        // Ready, Go, the TimeGiven group and SecretUnlocked all start inactive.
        manager.readyText = Build.Label("Ready", canvas, "Ready", false).gameObject;
        manager.goText = Build.Label("Go", canvas, "Go!", false).gameObject;
        manager.timeGivenText = Build.Obj("TimeGiven", canvas, false);
        manager.timeGivenDisplay = Build.Label("TimeGivenValue", manager.timeGivenText.transform, "");
        manager.secretUnlockedText = Build.Label("SecretUnlocked", canvas, "Secret level unlocked!", false).gameObject;
        manager.camControls = CamControls(canvas, () => bm.SwitchCam(true), () => bm.SwitchCam(false), true);
        manager.noRotateDisplay = Build.Obj("NoRotate", canvas, false);
        // As in Level, ControlsManager gets the manager's camera buttons.
        Rig(canvas).camBtns = manager.camControls;
        Pause(canvas);
        Extras(canvas);

        EnduranceCompleteUI complete = Build.Add<EnduranceCompleteUI>(Build.Obj("EnduranceCompleteUI", null));
        complete.endRect = EndPanel(canvas);
        complete.endUI = Build.Obj("EnduranceEnd", complete.endRect.transform, false);
        Transform end = complete.endUI.transform;
        complete.completeText = Build.Label("Result", end, "");
        complete.difficultyText = Build.Label("Difficulty", end, "");
        // bestTimeText holds the inactive NewBest label's GameObject.
        complete.bestTimeText = Build.Label("NewBest", end, "New best!", false).gameObject;
        complete.timeRem = Build.Label("TimeRemaining", end, "");
        complete.movesCount = Build.Label("MovesCount", end, "");
        complete.deathCount = Build.Label("Deaths", end, "");
        // Replay and HiScore get no listener here.
        complete.replayBtn = Build.Btn("Replay", end, null);
        complete.hiscoreBtn = Build.Btn("HiScore", end, null);
        Build.Btn("MainMenu", end, bm.LoadMainMenu);
    }
}
