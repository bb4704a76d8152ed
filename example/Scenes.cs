// The host's part of the game: builds each scene's objects in code, as the editor's scenes and
// inspector would hold them, and registers the build list.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code whenever it loads, through the builder methods registered in
/// the build list. Names, tags and the order in which children are made matter, since the game's
/// components find objects by them; the Overlay and BuildCanvas summaries give the orders that must
/// be kept.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Twelve columns by nine rows, from column i % 12 and row i / 12 in BuildCanvas.
    /// </summary>
    public const int SlotCount = 108;

    /// <summary>Registers the build list and sets up the machine: its screen and its resolutions.</summary>
    public static void Register()
    {
        // Build indices follow the order added: Loading 0, Menu 1, Tutorial3 2, Level_1 to
        // Level_15 are 3 to 17, TutorialBuildPhase 18, Credits 19, Practice 20. Main loads index
        // 0, the loading screen.
        SceneManager.AddToBuildList("Loading", Loading);
        SceneManager.AddToBuildList("Menu", Menu);
        SceneManager.AddToBuildList("Tutorial3", () => Level("Tutorial3"));
        for (int i = 1; i <= 15; i++)
        {
            // Declared inside the loop, so each lambda captures its own name rather than a shared
            // variable.
            string name = "Level_" + i;
            SceneManager.AddToBuildList(name, () => Level(name));
        }
        SceneManager.AddToBuildList("TutorialBuildPhase", () => Level("TutorialBuildPhase"));
        SceneManager.AddToBuildList("Credits", Credits);
        SceneManager.AddToBuildList("Practice", () => Level("Practice"));

        // Seven entries in this order, with 1920×1080 listed twice.
        Screen.resolutions = new[]
        {
            Res(800, 600), Res(1024, 768), Res(1920, 1080), Res(1280, 720), Res(1280, 1024), Res(1920, 1080), Res(1280, 768)
        };
        // The machine starts at 1920×1080, full screen.
        Screen.SetResolution(1920, 1080, true);
    }

    static Resolution Res(int width, int height)
    {
        return new Resolution { width = width, height = height, refreshRate = 60 };
    }

    /// <summary>
    /// The tag is set as the object is made; parenting keeps the local transform rather than the
    /// world one, so a new child sits at its parent's origin.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Places the object relative to its parent, tagged Untagged.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 localPosition)
    {
        GameObject go = Make(name, parent);
        go.transform.localPosition = localPosition;
        return go;
    }

    static Text MakeText(string name, Transform parent, string text = "")
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Unlike Make's positioned overload, the center is a world position set after parenting:
    /// Flames at (-10, 1, 10) under FireTrap at (-10, 0, 10) ends up one unit above it.
    /// </summary>
    static BoxCollider Box(string name, Vector3 center, Vector3 size, bool trigger, string tag = "Untagged", Transform parent = null)
    {
        GameObject go = Make(name, parent, tag);
        go.transform.position = center;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static ParticleSystem Particles(string name, Transform parent, float duration)
    {
        ParticleSystem particles = Make(name, parent).AddComponent<ParticleSystem>();
        particles.duration = duration;
        return particles;
    }

    /// <summary>
    /// Returns the added sources in the order they were added.
    /// </summary>
    static AudioSource[] Sources(GameObject go, int count)
    {
        AudioSource[] sources = new AudioSource[count];
        for (int i = 0; i < count; i++)
            sources[i] = go.AddComponent<AudioSource>();
        return sources;
    }

    /// <summary>Rhea's sounds: effects on her first AudioSource, her voice on the second.</summary>
    static void Voice(GameObject rhea)
    {
        AudioSource[] sources = Sources(rhea, 2);
        RheaSounds sounds = rhea.AddComponent<RheaSounds>();
        sounds.SFXAudioSource = sources[0];
        sounds.voiceAudioSource = sources[1];
    }

    /// <summary>
    /// Only the range is set here; callers set the value afterwards, inside that range.
    /// </summary>
    static Slider MakeSlider(string name, Transform parent, float min, float max)
    {
        Slider slider = Make(name, parent).AddComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        return slider;
    }

    /// <summary>The options controls, named as MenuButtons and PauseOptions look them up.</summary>
    static void ControlOptions(Transform parent)
    {
        // Sensitivity starts at 2 in 0.1 to 10 and smoothing at 3 in 1 to 10; camera shake starts
        // on.
        MakeSlider("MouseSensetivity", parent, 0.1f, 10f).value = 2f;
        MakeSlider("MouseSmoothing", parent, 1f, 10f).value = 3f;
        Make("CameraShakeToggle", parent).AddComponent<Toggle>().isOn = true;
        Make("YToggle", parent).AddComponent<Toggle>();
        Make("XToggle", parent).AddComponent<Toggle>();
    }

    static void SoundOptions(Transform parent)
    {
        // Four volume sliders from -80 to 0, their value left at the slider's default.
        foreach (string name in new[] { "MasterVolume", "MusicVolume", "SFXVolume", "DialogueVolume" })
            MakeSlider(name, parent, -80f, 0f);
    }

    /// <summary>
    /// The manager, kept through loads. Its fifteen tables hold ten rows each, best first, as the
    /// inspector holds them.
    /// </summary>
    static GameManager Manager()
    {
        // Three AudioSources are added before GameManager, on the object that also carries the
        // music, crowd, camera and world-building components.
        GameObject go = Make("GameManager");
        Sources(go, 3);
        GameManager manager = go.AddComponent<GameManager>();
        go.AddComponent<MusicPlayer>();
        go.AddComponent<CrowdControl>();
        go.AddComponent<CameraController>();
        go.AddComponent<WorldBuilder>();
        // Every public field of type List<HighScore> is filled, whatever its name, so a new table
        // needs no change here.
        foreach (System.Reflection.FieldInfo table in typeof(GameManager).GetFields())
        {
            if (table.FieldType != typeof(List<HighScore>))
                continue;
            List<HighScore> rows = new List<HighScore>();
            // Row j has a time of 60 + 10j seconds and 20 pieces used, scored by the manager's own
            // CalculateScore: row 0 has 60 s, row 9 has 150 s.
            for (int j = 0; j < 10; j++)
                rows.Add(new HighScore("AAA", 60f + 10f * j, 20, manager.CalculateScore(60f + 10f * j, 20)));
            table.SetValue(manager, rows);
        }
        return manager;
    }

    static void Loading()
    {
        // A canvas whose LoadingScreen is handed its Loading... text.
        GameObject canvas = Make("LoadingCanvas");
        canvas.AddComponent<Canvas>();
        LoadingScreen screen = canvas.AddComponent<LoadingScreen>();
        screen.loadingText = MakeText("LoadingText", canvas.transform, "Loading...");
    }

    static void Menu()
    {
        // The manager is made first, before the camera and the menu.
        Manager();
        Make("Main Camera", null, "MainCamera").AddComponent<Camera>();

        GameObject menu = Make("Menu");
        menu.AddComponent<Canvas>();
        menu.AddComponent<Animator>();
        menu.AddComponent<AudioSource>();
        // MenuButtons gets each panel as a field; of these, the controls, video and sounds panels
        // are filled with controls.
        MenuButtons buttons = menu.AddComponent<MenuButtons>();
        buttons.mainButtons = Make("MainButtons", menu.transform);
        buttons.levelSelect = Make("LevelSelect", menu.transform);
        buttons.levelSelect.AddComponent<LevelButton>();
        buttons.optionButtons = Make("Options", menu.transform);
        buttons.optionControls = Make("OptionsControls", menu.transform);
        ControlOptions(buttons.optionControls.transform);
        buttons.optionVideo = Make("OptionsVideo", menu.transform);
        Make("ResolutionDropdown", buttons.optionVideo.transform).AddComponent<Dropdown>();
        Make("FullScreenToggle", buttons.optionVideo.transform).AddComponent<Toggle>();
        buttons.optionSounds = Make("OptionsSounds", menu.transform);
        SoundOptions(buttons.optionSounds.transform);
        buttons.optionOther = Make("OptionsOther", menu.transform);

        GameObject rhea = Make("Rhea", null, "Player");
        // An animation event naming RandomlyChangeAnimation, with an interval of 4 seconds.
        rhea.AddComponent<Animator>().events.Add(new AnimationEvent { functionName = "RandomlyChangeAnimation", interval = 4f });
        rhea.AddComponent<StartMenuRheaAnimations>();
        Voice(rhea);
    }

    static void Credits()
    {
        // The credits canvas carries the end-credits control and one text, beside its own camera.
        GameObject credits = Make("Credits");
        credits.AddComponent<Canvas>();
        credits.AddComponent<EndCreditsControl>();
        MakeText("Thanks", credits.transform, "Thanks for playing");
        Make("Main Camera", null, "MainCamera").AddComponent<Camera>();
    }

    /// <summary>Every level-like scene: the tutorials, Level_1 to Level_15 and Practice.</summary>
    static void Level(string scene)
    {
        // Practice swaps the goal for a Finish trigger and Rhea's controller for
        // FirstPersonController, and adds a wheel.
        bool practice = scene == "Practice";
        Manager();
        GameObject prefabs = Make("Prefabs");
        // The prefab root is inactive, so pieces made under it stay inactive templates.
        prefabs.SetActive(false);
        GameObject overlay = Overlay();
        // Child 1 is the clock because Fades is made first as child 0.
        Timer timer = overlay.transform.GetChild(1).GetComponent<Timer>();
        // The build canvas exists before Player, which adds its Canvas and hands it to the
        // controller; BuildCanvas fills it later.
        GameObject build = Make("BuildCanvas");
        GameObject player = Player(practice, overlay, build);

        // A second camera tagged MainCamera besides the head camera, looking down at 45 degrees
        // from (0, 30, -20).
        GameObject overview = Make("OverviewCamera", null, "MainCamera");
        overview.transform.position = new Vector3(0f, 30f, -20f);
        overview.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
        overview.AddComponent<Camera>();
        GameObject fly = Make("FlyCamera");
        fly.transform.position = new Vector3(0f, 20f, -10f);
        fly.AddComponent<FlyCameraController>();

        // The course needs the clock for its start area and goal; BuildCanvas runs after it.
        StartTEST start = Course(scene, timer);
        BuildCanvas(build, overlay, prefabs.transform, scene);
        if (scene == "Tutorial3")
            TutorialVoice();
        if (scene == "TutorialBuildPhase")
        {
            GameObject vo = Make("BuildVOControl");
            AudioSource voice = vo.AddComponent<AudioSource>();
            // 80000 samples at 8000 Hz, a ten-second mono clip.
            voice.clip = AudioClip.Create("BuildPhaseVO", 80000, 1, 8000, false);
            // The start area holds the build tutorial's voice control.
            start.TBVO = vo.AddComponent<BuildVOControl>();
        }
        if (practice)
        {
            GameObject wheel = Make("Wheel");
            // Placed at (-20, 1, 0), on the floor's left half.
            wheel.transform.position = new Vector3(-20f, 1f, 0f);
            wheel.AddComponent<Rigidbody>();
            ExampleWheelController controller = wheel.AddComponent<ExampleWheelController>();
            controller.acceleration = 10f;
            controller.motionVectorRenderer = wheel.AddComponent<MeshRenderer>();
        }
    }

    /// <summary>Rhea: the player, her two cameras and her model.</summary>
    static GameObject Player(bool practice, GameObject overlay, GameObject build)
    {
        GameObject player = Make("Rhea", null, "Player");
        player.transform.position = new Vector3(0f, 1f, 0f);
        // Rhea carries a CharacterController, a capsule collider and a Rigidbody together; Voice
        // adds two AudioSources.
        player.AddComponent<CharacterController>();
        player.AddComponent<CapsuleCollider>();
        player.AddComponent<Rigidbody>();
        Voice(player);
        if (practice)
        {
            // Both branches give the controller the build canvas's Canvas and a jump speed of 8.
            FirstPersonController controller = player.AddComponent<FirstPersonController>();
            controller.canvasOnThisLevel = build.AddComponent<Canvas>();
            controller.jumpSpeed = 8f;
        }
        else
        {
            Movement movement = player.AddComponent<Movement>();
            movement.canvasOnThisLevel = build.AddComponent<Canvas>();
            movement.jumpSpeed = 8f;
            // CharTEST holds the overlay as bloodObject and the build canvas as buildObject.
            CharTEST character = player.AddComponent<CharTEST>();
            character.bloodObject = overlay;
            character.buildObject = build;
        }

        // The head camera, tagged MainCamera, 0.7 above Rhea's origin, with look, shake,
        // post-processing and depth-of-field focus.
        GameObject head = Make("FirstPersonCamera", player.transform, "MainCamera");
        head.transform.localPosition = new Vector3(0f, 0.7f, 0f);
        head.AddComponent<Camera>();
        head.AddComponent<SimpleSmoothMouseLook>();
        head.AddComponent<ShakeCamera>();
        head.AddComponent<PostProcessingBehaviour>().profile = new PostProcessingProfile();
        // A new profile whose depth of field focuses at 10 units, the value Program's show prints
        // for a profile.
        head.GetComponent<PostProcessingBehaviour>().profile.depthOfField.settings = new DepthOfFieldModel.Settings { focusDistance = 10f };
        head.AddComponent<DofFocus>();
        // A second camera 0.3 behind the head, also with mouse look.
        GameObject second = Make("SecondCamera", player.transform, new Vector3(0f, 0.7f, -0.3f));
        second.AddComponent<Camera>();
        second.AddComponent<SimpleSmoothMouseLook>();
        GameObject model = Make("SM_Rhea", player.transform);
        Animator animator = model.AddComponent<Animator>();
        // Eight PlaySound events every 0.35 seconds, one per run direction, each tied to the
        // animator bool of that name.
        foreach (string run in new[] { "forward", "forwardLeft", "forwardRight", "back", "backLeft", "backRight", "strafeLeft", "strafeRight" })
            animator.events.Add(new AnimationEvent { functionName = "PlaySound", interval = 0.35f, whileBool = run });
        AudioSource steps = model.AddComponent<AudioSource>();
        // Loaded from Resources by path; the cast yields null if nothing loads there.
        steps.clip = (AudioClip)Resources.Load("Audio/SFX/S_Rhea_Walk");
        // Off on wake, so the steps sound only when played.
        steps.playOnAwake = false;
        model.AddComponent<AnimationSoundEvent>();
        return player;
    }

    /// <summary>
    /// OverlayUI: its Images in depth-first order begin blood, fall1, fall2, fall3; its Texts begin
    /// with the clock, then restart, then next. Child 1 is the clock.
    /// </summary>
    static GameObject Overlay()
    {
        GameObject overlay = Make("OverlayUI");
        overlay.AddComponent<Canvas>();
        // Fades is child 0 and holds the four Images the summary orders; it has no Image itself.
        GameObject fades = Make("Fades", overlay.transform);
        foreach (string name in new[] { "Blood", "Fall1", "Fall2", "Fall3" })
            Make(name, fades.transform).AddComponent<Image>();

        GameObject clock = Make("Timer", overlay.transform);
        // The Text comes before Timer on the clock, so it is the overlay's first Text in
        // depth-first order.
        clock.AddComponent<Text>();
        Timer timer = clock.AddComponent<Timer>();
        // TimerBoard's Image is the clock's child, after the four fades in Image order.
        timer.timerBoard = Make("TimerBoard", clock.transform).AddComponent<Image>();
        MakeText("Restart", overlay.transform, "Press Esc to redesign");
        MakeText("Next", overlay.transform, "Press Enter for the next level");

        // A header and ten rows, one per table row, each with Name, Time, Used and Score texts,
        // left empty in the rows.
        Transform board = Make("ScoreBoard", overlay.transform).transform;
        board.gameObject.AddComponent<Image>();
        GameObject header = Make("Header", board);
        header.AddComponent<Image>();
        foreach (string name in new[] { "Name", "Time", "Used", "Score" })
            MakeText(name, header.transform, name);
        for (int i = 1; i <= 10; i++)
        {
            GameObject row = Make("Row" + i, board);
            row.AddComponent<Image>();
            foreach (string name in new[] { "Name", "Time", "Used", "Score" })
                MakeText(name, row.transform);
        }
        GameObject options = Make("Options", board);
        MakeText("RestartOption", options.transform, "Esc: redesign");
        MakeText("NextOption", options.transform, "Enter: next level");
        GameObject newScore = Make("NewHighScore", board);
        // The new score's name field: an InputField whose text component is its own Text, so the
        // type command can write a name into it.
        Text nameText = MakeText("NewNAME", newScore.transform);
        InputField field = nameText.gameObject.AddComponent<InputField>();
        field.textComponent = nameText;
        MakeText("NewTIME", newScore.transform);
        MakeText("NewUSED", newScore.transform);
        MakeText("NewSCORE", newScore.transform);
        MakeText("Congratulations", Make("CongratulationsHolder", board).transform);

        // Tagged Controls, with a CanvasGroup over the controls hint.
        GameObject controls = Make("Controls", overlay.transform, "Controls");
        controls.AddComponent<CanvasGroup>();
        MakeText("ControlsText", controls.transform, "WASD run, Space jump, Esc pause");
        // bloodUITest on the overlay root reads the clock's Timer.
        overlay.AddComponent<bloodUITest>().timerScript = timer;
        return overlay;
    }

    /// <summary>
    /// The pieces as prefabs under an inactive root: a UI piece for the map whose piecePrefab is a
    /// world piece. The second kind's own sound plays on a child after its particles, with WaterSounds.
    /// </summary>
    static GameObject[] Pieces(Transform prefabs)
    {
        // Index 0 is Platform and 1 is Water; BuildCanvas gives Platform 5 spawns and Water 2.
        GameObject[] uiPieces = new GameObject[2];
        string[] kinds = { "Platform", "Water" };
        for (int i = 0; i < kinds.Length; i++)
        {
            // The world piece: tagged PlaceablePiece, a 4 by 1 by 4 collider, an AudioSource with
            // BuildSounds, and one second of dust.
            GameObject world = Make(kinds[i], prefabs, "PlaceablePiece");
            world.AddComponent<BoxCollider>().size = new Vector3(4f, 1f, 4f);
            world.AddComponent<AudioSource>();
            world.AddComponent<BuildSounds>();
            Particles("Dust", world.transform, 1f);
            if (kinds[i] == "Water")
            {
                GameObject water = Make("WaterSound", world.transform);
                // 8000 samples at 8000 Hz, a one-second clip.
                water.AddComponent<AudioSource>().clip = AudioClip.Create("Water", 8000, 1, 8000, false);
                water.AddComponent<WaterSounds>();
            }

            // The map piece, tagged Map and draggable, pointing at its world piece; its Image
            // child has its own Canvas and a sprite named after the kind.
            GameObject ui = Make("P_" + kinds[i], prefabs, "Map");
            ui.AddComponent<CanvasGroup>();
            ui.AddComponent<DragHandler>();
            ui.AddComponent<Piece>().piecePrefab = world;
            GameObject image = Make("Image", ui.transform);
            image.AddComponent<Image>().sprite = new Sprite { name = kinds[i] };
            image.AddComponent<Canvas>();
            uiPieces[i] = ui;
        }
        return uiPieces;
    }

    /// <summary>
    /// The build canvas: child 1 is the map window; its child 0's child 0 holds the 108 slots and,
    /// as child 108, the tray. Each slot's Location points at a world placement beside the course.
    /// </summary>
    static void BuildCanvas(GameObject build, GameObject overlay, Transform prefabs, string scene)
    {
        GameObject[] uiPieces = Pieces(prefabs);
        // BuildingUIScript and BuildPhase sit on the build canvas root, beside the Canvas Player
        // added.
        BuildingUIScript ui = build.AddComponent<BuildingUIScript>();
        ui.bloodObject = overlay;
        // PiecesUsed is made first, so it is child 0 and Map child 1.
        ui.piecesUsed = MakeText("PiecesUsed", build.transform);
        build.AddComponent<BuildPhase>();

        GameObject map = Make("Map", build.transform, "Map");
        map.AddComponent<CanvasGroup>();
        map.AddComponent<AudioSource>();
        // Map's child 0 is MapFrame and its child 0 is Grid.
        Transform grid = Make("Grid", Make("MapFrame", map.transform).transform).transform;
        // Placements is a root of its own, so the world places are not under the canvas.
        Transform placements = Make("Placements").transform;
        for (int i = 0; i < SlotCount; i++)
        {
            // Slot 25: column 1, row 2, at (150, 200) on the map, layer 2, its world place at (12,
            // -0.5, 8).
            int column = i % 12, row = i / 12;
            GameObject slot = Make("Slot_" + i, grid, new Vector3(100f + column * 50f, 100f + row * 50f, 0f));
            slot.AddComponent<DragSlot>();
            Location location = slot.AddComponent<Location>();
            location.layer = row;
            location.location = Make("Place_" + i, placements, new Vector3(8f + column * 4f, -0.5f, row * 4f)).transform;
        }
        // Made after all 108 slots, so the tray is Grid's child 108.
        GameObject tray = Make("Tray", grid, new Vector3(800f, 100f, 0f));
        for (int i = 0; i < uiPieces.Length; i++)
        {
            // One cell per map piece, 60 apart; each factory's icon holds a Count text.
            GameObject cell = Make("Cell_" + i, tray.transform, new Vector3(0f, i * 60f, 0f));
            GameObject factoryObject = Make("Factory", cell.transform);
            GameObject icon = Make("Icon", factoryObject.transform);
            icon.AddComponent<Image>();
            MakeText("Count", icon.transform);
            LPFactory factory = factoryObject.AddComponent<LPFactory>();
            factory.LP_Prefab = uiPieces[i];
            factory.numberOfSpawns = i == 0 ? 5 : 2;
        }
        // Uses Grid's first two children, Slot_0 and Slot_1, so it must run after the slots exist.
        if (scene == "TutorialBuildPhase")
            FixedPieces(grid, prefabs);

        // Both pause panels are tagged Pause with a CanvasGroup; PauseOptions adds two
        // AudioSources and its own copies of the control and sound options.
        GameObject pause = Make("PauseMenu", build.transform, "Pause");
        pause.AddComponent<CanvasGroup>();
        pause.AddComponent<Image>();
        foreach (string name in new[] { "Resume", "Redesign", "MainMenu" })
            MakeText(name, pause.transform, name);
        GameObject options = Make("PauseOptions", build.transform, "Pause");
        options.AddComponent<CanvasGroup>();
        Sources(options, 2);
        ControlOptions(options.transform);
        SoundOptions(options.transform);
        options.AddComponent<PauseOptions>();

        HelpScript help = Make("Help", build.transform).AddComponent<HelpScript>();
        help.tooltip = MakeText("Tooltip", help.transform, "Press ? for help").gameObject;
        GameObject helpText = MakeText("HelpText", help.transform, "Drag pieces onto the map, then press Start").gameObject;
        // The help text starts hidden; objList hands it to HelpScript.
        helpText.SetActive(false);
        help.objList = new List<GameObject> { helpText };

        GameObject pieceSpawn = Make("PieceTransform", null, "PieceSpawn");
        // The piece spawn point is a root 100 units below the course.
        pieceSpawn.transform.position = new Vector3(0f, -100f, 0f);
    }

    /// <summary>The build tutorial's fixed pieces: a tutorial piece and a permanent piece on the map.</summary>
    static void FixedPieces(Transform grid, Transform prefabs)
    {
        // The fixed pieces' world template sits under the inactive prefab root, with the same 4 by
        // 1 by 4 collider as the other pieces.
        GameObject permanent = Make("P_Permanent", prefabs);
        permanent.AddComponent<BoxCollider>().size = new Vector3(4f, 1f, 4f);
        // The tutorial piece goes in Slot_0, turned 90 degrees.
        TutorialPieceSpawner tutorial = Make("TutorialPiece", grid.GetChild(0)).AddComponent<TutorialPieceSpawner>();
        tutorial.piecePrefab = permanent;
        tutorial.rotation = 90f;
        // The permanent piece's spawner goes in Slot_1, with an image child carrying Canvas, Image
        // and PermanentPiece.
        GameObject spawner = Make("PermanentSpawner", grid.GetChild(1));
        spawner.AddComponent<PermanentPieceSpawner>().piecePrefab = permanent;
        GameObject image = Make("PermanentImage", spawner.transform);
        image.AddComponent<Canvas>();
        image.AddComponent<Image>();
        image.AddComponent<PermanentPiece>();
    }

    /// <summary>
    /// The course: a floor, the start area around the player, a Damage trigger and the goal on the
    /// way, a Wall to the right, a killbox below, fire traps, a teleporter and the start walls aside.
    /// </summary>
    static StartTEST Course(string scene, Timer timer)
    {
        // The floor's top is at y 0; it spans x -30 to 30 and z -10 to 60.
        Box("Floor", new Vector3(0f, -0.5f, 25f), new Vector3(60f, 1f, 70f), false);
        // The start trigger surrounds Rhea's spawn at (0, 1, 0) and holds the clock.
        StartTEST start = Box("StartArea", new Vector3(0f, 1f, 0f), new Vector3(4f, 2f, 4f), true).gameObject.AddComponent<StartTEST>();
        start.timerScript = timer;
        // A Damage trigger across the path at z 10.
        Box("Spikes", new Vector3(0f, 1f, 10f), new Vector3(4f, 2f, 1f), true, "Damage");
        // Runs along x 3 from z 14 to 24.
        Box("Wall", new Vector3(3f, 2f, 19f), new Vector3(1f, 4f, 10f), false, "Wall");
        // 20 below the floor and 200 by 200, wider than the floor on every side.
        Box("Killbox", new Vector3(0f, -20f, 25f), new Vector3(200f, 2f, 200f), true, "Killbox");
        // Practice ends at a Finish trigger with no GoalTEST; every other scene has a Goal at the
        // same place with confetti lasting 3 seconds.
        if (scene == "Practice")
        {
            Box("Finish", new Vector3(0f, 1f, 40f), new Vector3(6f, 2f, 2f), true, "Finish");
        }
        else
        {
            GameObject goal = Box("Goal", new Vector3(0f, 1f, 40f), new Vector3(6f, 2f, 2f), true).gameObject;
            GoalTEST goalTest = goal.AddComponent<GoalTEST>();
            goalTest.timerScript = timer;
            goalTest.goalConfetti = Particles("Confetti", goal.transform, 3f);
        }

        GameObject fire = Make("FireTrap");
        fire.transform.position = new Vector3(-10f, 0f, 10f);
        fire.AddComponent<AudioSource>();
        FireTrap2 trap = fire.AddComponent<FireTrap2>();
        // The flames collider and fire particles are the trap's children; Box places the collider
        // in world space, one unit above the trap.
        trap.thisCollider = Box("Flames", new Vector3(-10f, 1f, 10f), new Vector3(2f, 2f, 2f), true, "Damage", fire.transform);
        trap.thisParticle = Particles("Fire", fire.transform, 1.5f);

        GameObject jets = Make("FireJets");
        jets.AddComponent<AudioSource>();
        FireTrapNew jetTrap = jets.AddComponent<FireTrapNew>();
        BoxCollider[] colliders = new BoxCollider[4];
        ParticleSystem[] particles = new ParticleSystem[4];
        for (int i = 0; i < 4; i++)
        {
            // Four jets at x -15, 3 apart at z 5, 8, 11 and 14, each with its fire particles as a
            // child.
            colliders[i] = Box("Jet" + (i + 1), new Vector3(-15f, 1f, 5f + 3f * i), new Vector3(2f, 2f, 2f), true, "Damage", jets.transform);
            particles[i] = Particles("JetFire" + (i + 1), colliders[i].transform, 1.5f);
        }
        // The four colliders and particles go into separate numbered fields, in order.
        jetTrap.thisCollider1 = colliders[0];
        jetTrap.thisCollider2 = colliders[1];
        jetTrap.thisCollider3 = colliders[2];
        jetTrap.thisCollider4 = colliders[3];
        jetTrap.thisParticle1 = particles[0];
        jetTrap.thisParticle2 = particles[1];
        jetTrap.thisParticle3 = particles[2];
        jetTrap.thisParticle4 = particles[3];

        TeleportTEST teleport = Box("Teleporter", new Vector3(-5f, 1f, 30f), new Vector3(2f, 2f, 2f), true).gameObject.AddComponent<TeleportTEST>();
        // The teleporter at (-5, 1, 30) points at a root target at (0, 1, 30).
        teleport.loc = Make("TeleportTarget", null, new Vector3(0f, 1f, 30f));

        StartBuilder builder = Make("StartBuilder").AddComponent<StartBuilder>();
        // Three walls at z -3 behind the start area: narrow ones at x -2.5 and 2.5 and a four-wide
        // one between.
        builder.wall0 = Box("StartWall0", new Vector3(-2.5f, 1.5f, -3f), new Vector3(1f, 3f, 1f), false).gameObject;
        builder.wall1 = Box("StartWall1", new Vector3(0f, 1.5f, -3f), new Vector3(4f, 3f, 1f), false).gameObject;
        builder.wall3 = Box("StartWall3", new Vector3(2.5f, 1.5f, -3f), new Vector3(1f, 3f, 1f), false).gameObject;
        return start;
    }

    /// <summary>Tutorial3's commentator: six lines, a subtitle, and the triggers that start them.</summary>
    static void TutorialVoice()
    {
        GameObject player = Make("TutorialVOPlayer");
        player.AddComponent<AudioSource>();
        GameObject box = Make("SubtitleBox", player.transform);
        // A black box at 75 percent alpha behind the subtitle.
        box.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0.75f);
        Text subtitle = MakeText("Subtitle", box.transform);
        // The subtitle starts invisible through its CanvasGroup's alpha of 0.
        subtitle.gameObject.AddComponent<CanvasGroup>().alpha = 0f;
        TutorialVO vo = player.AddComponent<TutorialVO>();
        vo.subtitle = subtitle;
        vo.dialog = new AudioClip[6];
        // Each line is 40000 samples at 8000 Hz, five seconds.
        for (int i = 0; i < vo.dialog.Length; i++)
            vo.dialog[i] = AudioClip.Create("TutorialLine" + (i + 1), 40000, 1, 8000, false);
        // Two DialogTrigger boxes across the path, at z 4 and z 20.
        Box("DialogTrigger1", new Vector3(0f, 1f, 4f), new Vector3(4f, 2f, 1f), true, "DialogTrigger");
        Box("DialogTrigger2", new Vector3(0f, 1f, 20f), new Vector3(4f, 2f, 1f), true, "DialogTrigger");
    }
}
