/*
 * Builds the game's scenes in code. Register creates the shared config entities, clips,
 * soundtracks and game scheme once, keeps them in static fields, and registers MainMenu and
 * Mission1 as builders by name. Each builder first calls Managers, which creates GameManager with
 * its config, game, input and audio controllers, the loading screen and the options panel.
 * Managers also replaces the static key binds with new ones. Because of this, a builder has to
 * call Managers before it adds listeners to up, down, fire, napalm or options. The builder then
 * adds its own objects, and helper methods build the prefabs.
 */
using Dalvavex;
using Pathfinding;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Dalvavex.Example
{
    /// <summary>
    /// The engine's part: builds the game's two scenes in code, with the objects, child names, prefabs,
    /// assets and key binds that the game's scripts look up.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// These are filled only by Register, and the scene builders read them, so Register has to
        /// run before any scene is built.
        /// </summary>
        static ConfigEntity musicVolume, fxVolume;
        static GameScheme gameScheme;
        static Dalvavex.AudioSettings audioSettings;
        static SoundTrack music, testFX, noBeeps, shots, booms;
        static AudioClip wind1, wind2, birds;

        /// <summary>Makes the assets (shared by both scenes, as assets are) and registers the scenes.</summary>
        public static void Register()
        {
            // The default music volume is 0.3 and the default effects volume is 0.5. Both are
            // float entities that the option sliders read and write.
            musicVolume = Entity("MusicVolume", 0.3f);
            fxVolume = Entity("FXVolume", 0.5f);
            audioSettings = ScriptableObject.CreateInstance<Dalvavex.AudioSettings>();
            // The three theme clips run for 90, 120 and 75 seconds.
            music = Track(Clip("Theme1", 90), Clip("Theme2", 120), Clip("Theme3", 75));
            testFX = Track(Clip("Beep", 0.3f));
            noBeeps = Track(Clip("NoBeep", 0.2f));
            shots = Track(Clip("Shot1", 0.2f), Clip("Shot2", 0.2f));
            booms = Track(Clip("Boom", 1));
            wind1 = Clip("Wind1", 8);
            wind2 = Clip("Wind2", 6);
            birds = Clip("Birds", 4);
            gameScheme = ScriptableObject.CreateInstance<GameScheme>();
            gameScheme.mainMenuScene = "MainMenu";
            // There is one mission, and its buildName "Mission1" is the same name under which the
            // Mission1 builder is registered below.
            gameScheme.missions = new[] { new MissionScheme { missionName = "Mission1", missionId = 1, buildName = "Mission1", missionImage = new Sprite { name = "Mission1" }, missionMaxScore = 1000 } };
            EngineHost.RegisterScene("MainMenu", MainMenu);
            EngineHost.RegisterScene("Mission1", Mission1);
        }

        #region Assets
        static ConfigEntity Entity(string name, float defaultValue)
        {
            ConfigEntity entity = ScriptableObject.CreateInstance<ConfigEntity>();
            entity.entityName = name;
            entity.configEntityType = ConfigEntityType.Float;
            entity.entityFloatDefault = defaultValue;
            return entity;
        }

        /// <summary>
        /// The sample count is seconds times 44100, truncated: 0.3 seconds gives 13230 samples per
        /// channel. The clip has two channels and is not streamed.
        /// </summary>
        static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 2, 44100, false);

        static SoundTrack Track(params AudioClip[] clips)
        {
            SoundTrack track = ScriptableObject.CreateInstance<SoundTrack>();
            track.clips = clips;
            return track;
        }
        #endregion

        #region Building blocks
        /// <summary>
        /// UI objects get a RectTransform when they are created. Parenting keeps local values, then
        /// the local position is set, which is zero by default.
        /// </summary>
        static GameObject Obj(string name, GameObject parent = null, Vector3 position = default, bool ui = false)
        {
            GameObject g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            if (parent != null) g.transform.SetParent(parent.transform, false);
            g.transform.localPosition = position;
            return g;
        }

        static Text Label(string name, GameObject parent, string text = "")
        {
            Text label = Obj(name, parent, ui: true).AddComponent<Text>();
            label.text = text;
            return label;
        }

        static Button Button(string name, GameObject parent, UnityAction onClick, bool interactable = true)
        {
            // Play% is the only button created with interactable set to false.
            Button button = Obj(name, parent, ui: true).AddComponent<Button>();
            button.onClick.AddListener(onClick);
            button.interactable = interactable;
            return button;
        }

        static Slider Slider(string name, GameObject parent) => Obj(name, parent, ui: true).AddComponent<Slider>();

        static AudioSource Source(GameObject g, AudioClip clip = null)
        {
            AudioSource source = g.AddComponent<AudioSource>();
            source.clip = clip;
            return source;
        }

        /// <summary>
        /// A width above 0 gives a UI prefab of that size, such as KeyBind at 300 by 40. A width of
        /// 0 gives a plain object.
        /// </summary>
        static GameObject Prefab(string name, float width = 0, float height = 0)
        {
            GameObject prefab = Obj(name, ui: width > 0);
            if (width > 0) ((RectTransform)prefab.transform).sizeDelta = new Vector2(width, height);
            EngineHost.MarkPrefab(prefab);
            return prefab;
        }

        /// <summary>
        /// Both events are created here, so listeners can be added to a bind right after it is
        /// made.
        /// </summary>
        static KeyController Key(string map, KeyCode primary, KeyCode secondary) => new KeyController
        {
            keyMap = map, primaryDefault = primary, secondaryDefault = secondary,
            buttonUp = new UnityEvent(), buttonHold = new UnityEvent()
        };
        #endregion

        #region Managers
        /// <summary>Key binds by name: Up, Down, Fire, Napalm, Options.</summary>
        static KeyController up, down, fire, napalm, options;

        /// <summary>What every scene starts with: the managers, the loading screen and the options.</summary>
        static OptionsController Managers()
        {
            // Every scene gets its own GameManager, with the same config entities and game scheme
            // assets.
            GameObject manager = Obj("GameManager");
            manager.AddComponent<ConfigController>().configEntities = new[] { musicVolume, fxVolume };
            manager.AddComponent<GameController>().gameScheme = gameScheme;
            // The static binds are replaced on each call, so listeners from a previous scene stay
            // on the old objects.
            up = Key("Up", KeyCode.W, KeyCode.UpArrow);
            down = Key("Down", KeyCode.S, KeyCode.DownArrow);
            fire = Key("Fire", KeyCode.Space, KeyCode.Mouse0);
            napalm = Key("Napalm", KeyCode.N, KeyCode.Alpha1);
            options = Key("Options", KeyCode.Escape, KeyCode.P);
            manager.AddComponent<DalvavexInput>().definedKeys = new[] { up, down, fire, napalm, options };
            AudioController audio = manager.AddComponent<AudioController>();
            audio.audioSettings = audioSettings;
            audio.soundTrack = music;
            audio.testFX = testFX;
            audio.noBeeps = noBeeps;
            // Three child audio sources are added, named Music@, Music2nd@ and FX@, none of them
            // with a clip.
            foreach (string source in new[] { "Music@", "Music2nd@", "FX@" }) Source(Obj(source, manager));

            GameObject loading = Obj("LoadingScreen", ui: true);
            loading.AddComponent<LoadingScreenController>();
            Slider("Progress", loading);

            GameObject optionsObject = Obj("Options", ui: true);
            OptionsController optionsController = optionsObject.AddComponent<OptionsController>();
            GameObject panel = Obj("OptionsPanel%", optionsObject, ui: true);
            // Each volume slider drives the audio controller and also stores its value in its
            // config entity.
            VolumeSlider("MusicVolume", panel, musicVolume, audio.ChangeMusicVolumePlayer);
            VolumeSlider("FXVolume", panel, fxVolume, audio.ChangeFxVolumePlayer);
            GameObject keyBinds = Obj("KeyBinds", panel, ui: true);
            DisplayKeyBindsController display = keyBinds.AddComponent<DisplayKeyBindsController>();
            // The key bind row prefab and a 5-unit margin are given to the display, along with a
            // Content% child under KeyBinds.
            display.keyControllButton = KeyBindPrefab();
            display.buttonMargin = 5;
            Obj("Content%", keyBinds, ui: true);
            return optionsController;
        }

        static void VolumeSlider(string name, GameObject panel, ConfigEntity entity, UnityAction<float> changeVolume)
        {
            Slider slider = Slider(name, panel);
            slider.gameObject.AddComponent<GetConfigValueController>().configEntity = entity;
            slider.onValueChanged.AddListener(changeVolume);
            // This listener runs after the audio controller's listener and writes the new value
            // back to the entity.
            slider.onValueChanged.AddListener(value => entity.EntityFloat = value);
        }

        static GameObject KeyBindPrefab()
        {
            GameObject prefab = Prefab("KeyBind", 300, 40);
            KeyControllerButton row = prefab.AddComponent<KeyControllerButton>();
            row.labelText = Label("Label", prefab);
            row.primaryButtonText = CodeText("Primary", prefab, row.PrimaryClicked);
            row.secondaryButtonText = CodeText("Secondary", prefab, row.SecondaryClicked);
            return prefab;
        }

        /// <summary>
        /// Each key text in a row pulses at speed 2 and passes a left click to the row's primary or
        /// secondary handler.
        /// </summary>
        static Text CodeText(string name, GameObject row, UnityAction clicked)
        {
            Text code = Label(name, row);
            code.gameObject.AddComponent<RennerexPulse>().speed = 2;
            code.gameObject.AddComponent<GUIClickController>().onLeft.AddListener(clicked);
            return code;
        }
        #endregion

        #region MainMenu
        static void MainMenu()
        {
            OptionsController optionsController = Managers();
            // In MainMenu the options key calls SwitchActiveAlways, whereas Mission1 binds
            // SwitchActive.
            options.buttonUp.AddListener(optionsController.SwitchActiveAlways);

            GameObject canvas = Obj("Canvas", ui: true);
            GameObject newGame = Obj("NewGame", canvas, ui: true);
            NewGameController newGameController = newGame.AddComponent<NewGameController>();
            // The Play% button starts non-interactable. The console's "name" command sets the game
            // name on this controller.
            Button("Play%", newGame, newGameController.PlayNewGame, false);

            GameObject load = Obj("Load", canvas, ui: true);
            // The Load panel starts inactive. The LoadGame button calls MoveUp on the panel's
            // GUIMoveUpController.
            load.SetActive(false);
            GUIMoveUpController moveUp = load.AddComponent<GUIMoveUpController>();
            load.AddComponent<MissionLoadController>().missionButtonPrefab = MissionButtonPrefab();
            GameObject details = Obj("MissionDetails%", load, ui: true);
            Obj("Image%", details, ui: true).AddComponent<Image>();
            Label("Details%", details);
            GameObject select = Obj("MissionSelectPanel%", load, ui: true);
            Obj("Content%", Obj("RectedPanel%", select, ui: true), ui: true);
            Label("Nothing%", select, "No saved games");
            // The LoadGame button also carries an InteractableOnCanLoadController.
            Button("LoadGame", canvas, moveUp.MoveUp).gameObject.AddComponent<InteractableOnCanLoadController>();

            GameObject credits = Obj("Credits", canvas, ui: true);
            CreditsController creditsController = credits.AddComponent<CreditsController>();
            creditsController.scrolingSpeed = 0.05f;
            Obj("Scroll", credits, ui: true).AddComponent<ScrollRect>();
            Obj("Picture", credits, ui: true).AddComponent<Image>();
            Button("Back", credits, creditsController.QuitCredits);

            GameObject menu = Obj("Menu", canvas, ui: true);
            ((RectTransform)menu.transform).sizeDelta = new Vector2(400, 600);
            menu.AddComponent<RennerexSlider>().sliderAlign = RennerexSlider.RennerexSliderAlign.Left;
            GenericGUIController menuController = menu.AddComponent<GenericGUIController>();
            Button("CreditsButton", menu, creditsController.StartCredits);
            Button("MenuButton", canvas, menuController.SwitchGUI);

            GameObject quit = Obj("Quit", canvas, ui: true);
            // The Quit object carries both the Button and the ProgramController, and the button
            // calls ExitGame.
            quit.AddComponent<Button>().onClick.AddListener(quit.AddComponent<ProgramController>().ExitGame);
            PlayMusicController playMusic = Obj("Music").AddComponent<PlayMusicController>();
            playMusic.playMusicGivenType = PlayMusicController.PlayMusicGivenType.SoundtrackIndex;
            // The menu music is chosen by soundtrack index, here index 1.
            playMusic.musicClipIndex = 1;
        }

        static GameObject MissionButtonPrefab()
        {
            GameObject prefab = Prefab("MissionButton", 300, 40);
            MissionButtonController controller = prefab.AddComponent<MissionButtonController>();
            prefab.AddComponent<Button>().onClick.AddListener(controller.Clicked);
            Label("MissionName%", prefab);
            Label("MissionDate%", prefab);
            return prefab;
        }
        #endregion

        #region Mission1
        /// <summary>
        /// The mission scene has borders, a camera rig, the player, a HUD, obstacles, a spawner, a
        /// tower spot, napalm, a supply drop, a fade and ambience.
        /// </summary>
        static void Mission1()
        {
            OptionsController optionsController = Managers();
            options.buttonUp.AddListener(optionsController.SwitchActive);

            BordersController borders = Obj("Borders").AddComponent<BordersController>();
            // The player stays within ±8 on x and ±3 on y, and projectiles within ±10 on x and ±7
            // on y.
            borders.maxPlayerPosition = new Vector3(8, 3, 0);
            borders.maxProjectilePosition = new Vector3(10, 7, 0);
            Obj("AstarPath").AddComponent<AstarPath>();
            // The camera rig sits at z = -10, in front of the background at z = 10.
            GameObject cameraRig = Obj("CameraRig", position: new Vector3(0, 0, -10));
            cameraRig.AddComponent<CameraController>();
            cameraRig.AddComponent<EffectController>();
            Obj("Camera", cameraRig).AddComponent<Camera>();
            Obj("Background", position: new Vector3(0, 0, 10)).AddComponent<RENNEREXPlanController>().ratio = 0.5f;

            GameObject mission = Obj("Mission");
            MissionController missionController = mission.AddComponent<MissionController>();
            missionController.startSuperHP = 100;
            missionController.startAmmo = 30;
            Player(mission);
            GameObject endScreen = Obj("EndScreen", mission, ui: true);
            missionController.endScreen = endScreen;
            Label("GameOver", endScreen, "Game over");
            Button("Finish", endScreen, missionController.MissionFinished);
            // The end screen is handed to the mission controller before it is deactivated, so it
            // starts hidden.
            endScreen.SetActive(false);

            GameObject hud = Obj("HUD", ui: true);
            hud.AddComponent<SuperHPGUIController>();
            hud.AddComponent<AmmoGUIController>();
            hud.AddComponent<ScoreController>();
            hud.AddComponent<ActiveOnGameOnController>();
            // These child names are the ones AmmoGUIController looks up and the ones Status reads
            // as "HUD/...%".
            Slider("SuperHPSlider%", hud);
            Slider("AmmoSlider%", hud);
            Label("ScoreText%", hud);

            ObstaclesController obstacles = Obj("Obstacles").AddComponent<ObstaclesController>();
            obstacles.trenchPrefab = Obstacle("Trench", false);
            obstacles.allayPrefab = Obstacle("Allay", false);
            obstacles.obstaclePrefabs = new[] { Obstacle("Rock", true), Obstacle("Tree", true) };
            // Obstacles are set up with an outer border of 9 by 6, an inner border of 4 by 4 and a
            // scale of 0.35, plus the three values below.
            obstacles.borderOutside = new Vector3(9, 6, 0);
            obstacles.borderInside = new Vector3(4, 4, 0);
            obstacles.scale = 0.35f;
            obstacles.trenchValue = 0.7f;
            obstacles.allayValue = 0.6f;
            obstacles.obstacleValue = 0.5f;

            // The spawner sits at y = 6 and uses a time range of 6 to 10.
            SpawnerController spawner = Obj("Spawner", position: new Vector3(0, 6, 0)).AddComponent<SpawnerController>();
            spawner.enemies = new[] { EnemyPrefab() };
            spawner.minTime = 6;
            spawner.maxTime = 10;

            // A tower spot at (-2, -1) under Towers holds the tower prefab as the object to
            // instantiate.
            Obj("TowerSpot", Obj("Towers"), new Vector3(-2, -1, 0)).AddComponent<PlaceHolderController>().objectToInstantiate = TowerPrefab();

            NapalmController napalmController = Obj("Napalm").AddComponent<NapalmController>();
            napalmController.noOfBooms = 4;
            napalmController.distance = 8;
            napalmController.direction = new Vector3(1, 0, 0);
            napalmController.timeDelay = 0.2f;
            napalmController.boom = Blast("Boom", 0.5f);
            // Napalm is set to 4 booms over a distance of 8 along +x, 0.2 apart, and releasing the
            // napalm key calls Action.
            napalm.buttonUp.AddListener(napalmController.Action);

            GameObject supply = Obj("Supply", position: new Vector3(3, 2, 0));
            supply.AddComponent<DropItemController>();
            Obj("Parachute", supply).AddComponent<ParaController>();

            GameObject fade = Obj("FadeBlack", ui: true);
            // The fade starts as fully transparent black.
            fade.AddComponent<RawImage>().color = new Color(0, 0, 0, 0);
            fade.AddComponent<FadeBlackController>();

            GameObject ambience = Obj("BackgroundSound");
            Source(ambience);
            BackgroundSoundController background = ambience.AddComponent<BackgroundSoundController>();
            background.backGroundClipGroup1 = new[] { wind1, wind2 };
            background.backGroundClipGroup2 = new[] { birds };
            background.delayBetween = 2;
        }

        static void Player(GameObject mission)
        {
            GameObject player = Obj("Player", mission, new Vector3(0, -3, 0));
            // The Player tag is set on this object, and the enemy prefab targets the Player type.
            player.tag = "Player";
            PlayerController playerController = player.AddComponent<PlayerController>();
            playerController.walkSpeed = 3;
            player.AddComponent<Animator>();
            player.AddComponent<Collider2D>().radius = 0.5f;
            player.AddComponent<SuperHPController>();
            Obj("Aim", player, new Vector3(0, 1, 0));
            // The player's weapon sits at y = 0.5 and fires Hover shells at velocity 10, each
            // carrying a Blast with trauma 0.3.
            WeaponController weapon = Weapon(Obj("Weapon", player, new Vector3(0, 0.5f, 0)), Projectile("Shell", ProjectileType.Hover, 10, Blast("Blast", 0.3f)));
            weapon.isPlayerWeapon = true;
            weapon.coolDown = 0.25f;
            up.buttonHold.AddListener(playerController.WalkUp);
            down.buttonHold.AddListener(playerController.WalkDown);
            // Holding a key walks or fires through buttonHold, and the weapon's cooldown is 0.25.
            fire.buttonHold.AddListener(weapon.Fire);
        }

        static WeaponController Weapon(GameObject holder, GameObject projectile)
        {
            WeaponController weapon = holder.AddComponent<WeaponController>();
            weapon.projectile = projectile;
            // Each weapon gets an offset of 0.6 on y and its own AudioSource, which is played
            // through an AutoSourceController with the shot clips.
            weapon.offset = new Vector3(0, 0.6f, 0);
            holder.AddComponent<Animator>();
            AutoSourceController sound = holder.AddComponent<AutoSourceController>();
            sound.audioSource = Source(holder);
            sound.toRandomPlay = shots;
            weapon.audioSource = sound;
            return weapon;
        }

        static GameObject Projectile(string name, ProjectileType type, float velocity, GameObject explosion = null)
        {
            GameObject prefab = Prefab(name);
            ProjectileController projectile = prefab.AddComponent<ProjectileController>();
            projectile.projectileType = type;
            projectile.velocity = velocity;
            // Every projectile built here does 10 damage and has a collider of radius 0.1.
            projectile.damage = 10;
            projectile.explosion = explosion;
            prefab.AddComponent<Collider2D>().radius = 0.1f;
            return prefab;
        }

        static GameObject Blast(string name, float trauma)
        {
            GameObject prefab = Prefab(name);
            prefab.AddComponent<EffectCallController>().amountOfTrauma = trauma;
            AutoSourceController sound = prefab.AddComponent<AutoSourceController>();
            // The blast's source holds the first boom clip.
            sound.audioSource = Source(prefab, booms.clips[0]);
            sound.playOnAwakeVolumeOK = true;
            return prefab;
        }

        static GameObject Obstacle(string name, bool rotates)
        {
            GameObject prefab = Prefab(name);
            prefab.AddComponent<Collider2D>().radius = 0.4f;
            // Rock and Tree get random rotation, while Trench and Allay do not.
            if (rotates) prefab.AddComponent<RandomRotateController>();
            return prefab;
        }

        static GameObject EnemyPrefab()
        {
            GameObject prefab = Prefab("Enemy");
            prefab.AddComponent<AIDestinationSetter>();
            prefab.AddComponent<TargetSelectController>().targetType = TargetType.Player;
            // The exact object is set to the prefab itself.
            prefab.AddComponent<GetExactObject>().exactObject = prefab;
            GameObject gun = Obj("Gun", prefab);
            // The gun is turned 180 degrees about z, has a range of 4.5, and fires Direct bullets
            // at velocity 8.
            gun.transform.localRotation = Quaternion.Euler(0, 0, 180);
            gun.AddComponent<RangeController>().range = 4.5f;
            WeaponController weapon = Weapon(gun, Projectile("Bullet", ProjectileType.Direct, 8));
            weapon.clearShot = true;
            weapon.shootConstantly = true;
            return prefab;
        }

        static GameObject TowerPrefab()
        {
            GameObject prefab = Prefab("Tower");
            prefab.AddComponent<AIDestinationSetter>();
            prefab.AddComponent<TargetSelectController>().targetType = TargetType.Enemy;
            // The tower's weapon is its Barrel child object.
            prefab.AddComponent<TowerController>().weapon = Obj("Barrel", prefab);
            return prefab;
        }
        #endregion
    }
}
