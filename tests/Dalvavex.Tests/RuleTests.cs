/*
 * xUnit tests on GameTest, each pinning one rule of the game through its statics and scene
 * objects: config and key files, save paths, GUI layout, slider motion, weapon and ammo gates,
 * projectiles, targeting, obstacle fill and audio ducking. File tests first write under Data and
 * then call Restart, because the controllers only read those files when a scene starts. Scene
 * objects are made inside EngineHost.Build so their startup code runs before the asserts. Time
 * moves only through Do, EngineHost.Frame and EngineHost.Run, so every timing assert counts
 * simulated seconds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using AIDestinationSetter = Pathfinding.AIDestinationSetter;
using Object = UnityEngine.Object;

namespace Dalvavex.Tests
{
    /// <summary>The rules, branches and error paths that the jobs rest on.</summary>
    public class RuleTests : GameTest
    {
        [Fact]
        public void ConfigGivesDefaultsReadsByNameAndFallsBack()
        {
            string path = Path.Combine(Data, "config.dat");
            // Before any edit, the config file already holds the FXVolume default entry with a
            // float of 0.5.
            Assert.Contains("{\"entity_Name\":\"FXVolume\",\"entity_bool\":false,\"entity_float\":0.5}", File.ReadAllText(path));

            // FXVolume sits second in the list behind another name, so 0.9 can only come from a
            // lookup by name and not by position.
            File.WriteAllText(path, "{\"config_List\":[{\"entity_Name\":\"Other\",\"entity_float\":0.7},{\"entity_Name\":\"FXVolume\",\"entity_float\":0.9}]}");
            Restart("MainMenu");
            Assert.Equal(0.9f, ConfigController.GetConfigEntityFloatValue("FXVolume"));
            // MusicVolume has no entry in the written file, so its 0.3 is the built-in default.
            Assert.Equal(0.3f, ConfigController.GetConfigEntityFloatValue("MusicVolume"));

            // A file that is not JSON makes the next start fall back to defaults and write them
            // back to disk, as the next two asserts check.
            File.WriteAllText(path, "{not json");
            Restart("MainMenu");
            Assert.Equal(0.5f, AudioController.FXVolume);
            Assert.Contains("\"entity_float\":0.5", File.ReadAllText(path));

            // Console.Error is swapped for a StringWriter so the missing-name messages can be
            // counted; the finally block puts the old writer back even if an assert throws.
            TextWriter console = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                // An unknown name yields 666 for a float, and MusicVolume read as a bool yields
                // false.
                Assert.Equal(666f, ConfigController.GetConfigEntityFloatValue("Nope"));
                Assert.False(ConfigController.GetConfigEntityBoolValue("MusicVolume"));
            }
            finally
            {
                Console.SetError(console);
            }
            // Splitting on the phrase gives one more piece than it has matches, so 2 means exactly
            // one message for each of the two lookups above.
            Assert.Equal(2, log.ToString().Split("not found").Length - 1);
        }

        [Fact]
        public void KeysFileIsReadBackAndATruncatedOneFallsBack()
        {
            string path = Path.Combine(Data, "keys.dat");
            // No keys file exists yet; ButtonSet is what writes one.
            Assert.False(File.Exists(path));
            // The first button is the one bound to "Up", as the asserts after the restart show.
            DalvavexInput.GiveButtons()[0].PrimaryCode = KeyCode.I;
            DalvavexInput.ButtonSet();
            Restart("MainMenu");
            Assert.Equal(KeyCode.I, DalvavexInput.PrimaryKeys["Up"]);
            // Only the primary key was changed, so the secondary keeps its UpArrow default through
            // the save and reload.
            Assert.Equal(KeyCode.UpArrow, DalvavexInput.SecondaryKeys["Up"]);

            byte[] saved = File.ReadAllBytes(path);
            // Keeping only the first half of the bytes makes the file unreadable, and the next
            // start falls back to the default W.
            File.WriteAllBytes(path, saved.Take(saved.Length / 2).ToArray());
            Restart("MainMenu");
            Assert.Equal(KeyCode.W, DalvavexInput.PrimaryKeys["Up"]);
        }

        [Fact]
        public void SaveGamesAreOneFileForEachNameAndId()
        {
            string folder = Path.Combine(Data, "Scores");
            // Directory.Delete throws if the folder is missing, so this relies on the folder
            // existing when the test starts.
            Directory.Delete(folder, true);
            GameController.GameName = "Eve";
            GameController.GameId = 4;
            DalvavexSaveGame.Save();
            Assert.True(DalvavexSaveGame.CanLoad());
            Directory.Delete(folder, true);
            Assert.False(DalvavexSaveGame.CanLoad());
            // A CanLoad call on a missing folder returns false and also creates the folder again.
            Assert.True(Directory.Exists(folder));
            DalvavexSaveGame.Save();
            // Two saves with the same name and id leave a single file, so a save overwrites and
            // never adds a copy.
            DalvavexSaveGame.Save();
            Assert.True(DalvavexSaveGame.CanLoad());
            Assert.EndsWith("save_Eve_4.dat", Assert.Single(DalvavexSaveGame.GiveLoadPaths()));
            GameController.GameId = 5;
            DalvavexSaveGame.Save();
            // Changing only the id gives a second file next to the first.
            Assert.Equal(2, DalvavexSaveGame.GiveLoadPaths().Count);
        }

        [Fact]
        public void LoadListShowsNothingOrOneRowASave()
        {
            GameObject load = Find("Canvas/Load");
            load.GetComponent<GUIMoveUpController>().MoveUp();
            // With no saves, the load panel shows its "Nothing" placeholder.
            Assert.True(Find("Canvas/Load/MissionSelectPanel%/Nothing%").activeSelf);
            GameController.GameName = "Al";
            DalvavexSaveGame.Save();
            GameController.GameId = 9;
            DalvavexSaveGame.Save();
            load.SetActive(false);
            // Turning the panel off and on rebuilds the list, and the frame after it lets that
            // rebuild run.
            load.SetActive(true);
            EngineHost.Frame();
            Transform content = Find("Canvas/Load/MissionSelectPanel%/RectedPanel%/Content%").transform;
            Assert.Equal(2, content.childCount);
            Assert.Equal(-15f, content.GetChild(0).localPosition.y);
            // One row for each save, the first at -15 and each next one 55 lower.
            Assert.Equal(-70f, content.GetChild(1).localPosition.y);
            Assert.False(Find("Canvas/Load/MissionSelectPanel%/Nothing%").activeSelf);
        }

        [Fact]
        public void DistributeSizesTheContainerAndPlacesEachRow()
        {
            Do("press Escape");
            RectTransform content = (RectTransform)Find("Options/OptionsPanel%/KeyBinds/Content%").transform;
            // The key-binds list opened by Escape is sized to 310 by 230 for its five rows.
            Assert.Equal(310f, content.sizeDelta.x);
            Assert.Equal(230f, content.sizeDelta.y);
            for (int i = 0; i < 5; i++)
            {
                Assert.Equal(0f, ((RectTransform)content.GetChild(i)).anchoredPosition.x);
                // Rows sit at x 0 and step down by 45 from -25, so the fifth is at -(25 + 4 * 45)
                // = -205.
                Assert.Equal(-(25f + i * 45), ((RectTransform)content.GetChild(i)).anchoredPosition.y);
            }

            GameObject prefab = Get<DisplayKeyBindsController>("Options/OptionsPanel%/KeyBinds").keyControllButton;
            // Distribute is called again on the same container with two buttons and a different
            // set of layout numbers.
            GUIController.Distribute(DalvavexInput.GiveButtons().Take(2).ToArray(), prefab, content.gameObject, 1, 1, 0, 0, 10, 4);
            EngineHost.Frame();
            // Only two children remain, so Distribute replaces the old rows instead of adding to
            // them.
            Assert.Equal(2, content.childCount);
            // With these arguments the container becomes 624 by 80 and the second row is placed at
            // (464, 60).
            Assert.Equal(624f, content.sizeDelta.x);
            Assert.Equal(80f, content.sizeDelta.y);
            Assert.Equal(464f, ((RectTransform)content.GetChild(1)).anchoredPosition.x);
            Assert.Equal(60f, ((RectTransform)content.GetChild(1)).anchoredPosition.y);
            // The second button is labelled "Down", so rows follow the order of GiveButtons.
            Assert.Equal("Down", content.GetChild(1).Find("Label").GetComponent<Text>().text);
        }

        [Theory]
        [InlineData(RennerexSlider.RennerexSliderAlign.Up, 0, 100)]
        [InlineData(RennerexSlider.RennerexSliderAlign.Down, 0, -100)]
        [InlineData(RennerexSlider.RennerexSliderAlign.Right, 200, 0)]
        [InlineData(RennerexSlider.RennerexSliderAlign.Left, -200, 0)]
        public void SliderHidesOneSizeOffItsSideAndShowsAtZero(RennerexSlider.RennerexSliderAlign align, float x, float y)
        {
            GenericGUIController panel = null;
            EngineHost.Build(() =>
            {
                GameObject g = new GameObject("Panel", typeof(RectTransform));
                ((RectTransform)g.transform).sizeDelta = new Vector2(200, 100);
                g.AddComponent<RennerexSlider>().sliderAlign = align;
                panel = g.AddComponent<GenericGUIController>();
            });
            RectTransform rect = (RectTransform)panel.transform;
            foreach (bool shown in new[] { false, true, false })
            {
                // SwitchGUI toggles, so it is only called when the state differs; that way the
                // hidden, shown, hidden sequence holds whatever state the panel starts in.
                if (shown != panel.GiveState()) panel.SwitchGUI();
                // Half a second is long enough for each slide to finish before its position is
                // checked.
                EngineHost.Run(0.5f);
                Assert.Equal(shown ? 0 : x, rect.anchoredPosition.x);
                Assert.Equal(shown ? 0 : y, rect.anchoredPosition.y);
            }
        }

        [Fact]
        public void WeaponsFireOnlyThroughTheirGates()
        {
            StartMission();
            WeaponController weapon = Get<WeaponController>("Mission/Player/Weapon");
            weapon.Fire();
            // Two shots back to back spend only one round, because the second falls inside the
            // cooldown.
            weapon.Fire();
            Assert.Equal(29, MissionController.Ammo);
            Do("wait 0.3");
            // After 0.3 s the cooldown is over and a shot spends one more round.
            weapon.Fire();
            Assert.Equal(28, MissionController.Ammo);
            Do("wait 0.3");
            MissionController.Ammo = 0;
            int shells = Count("Shell(Clone)");
            // With no ammo, firing spawns no Shell clone.
            weapon.Fire();
            Assert.Equal(shells, Count("Shell(Clone)"));

            Do("wait 1");
            // After a second no enemy bullet is left in flight.
            Assert.Equal(0, Count("Bullet(Clone)"));
            GameObject wall = new GameObject("Wall");
            wall.AddComponent<Collider2D>();
            wall.transform.position = new Vector3(0, 4.5f, 0);
            // While a collider stands at (0, 4.5), holding W for three seconds still leaves no
            // Bullet clone.
            Do("hold W 3");
            Assert.Equal(0, Count("Bullet(Clone)"));
            Object.Destroy(wall);
            Do("wait 1");
            // Once the wall is gone, enemy fire reaches the player and SuperHP drops below 100.
            Assert.True(MissionController.SuperHP < 100);
        }

        [Fact]
        public void AmmoIsClampedAndNoHpEndsTheGame()
        {
            StartMission();
            MissionController.AddAmmo(100);
            // AddAmmo clamps the total at 30.
            Assert.Equal(30, MissionController.Ammo);
            MissionController.Ammo = -5;
            // The Ammo setter clamps a negative value to 0, and the HUD slider follows it.
            Assert.Equal(0, MissionController.Ammo);
            Assert.Equal(0f, Get<Slider>("HUD/AmmoSlider%").value);
            MissionController.SubSuperHP(99);
            EngineHost.Frame();
            // Taking 99 HP does not end the game; the final 1 does, which pauses with a time scale
            // of 0 and shows the end screen.
            Assert.False(GameplayController.PauseOn);
            MissionController.SubSuperHP(1);
            EngineHost.Frame();
            Assert.True(GameplayController.PauseOn);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Find("Mission/EndScreen").activeSelf);
        }

        [Fact]
        public void ProjectilesEndAtRangeOrBorderAndOnlyHoverExplodes()
        {
            StartMission();
            // An enemy bullet and a player shell, both with a range of 2, start ten units apart so
            // their ends can be told apart.
            GameObject bullet = Object.Instantiate(SpawnerController.EnemyList[0].transform.Find("Gun").GetComponent<WeaponController>().projectile, new Vector3(5, 0, 0), Quaternion.identity);
            GameObject shellPrefab = Get<WeaponController>("Mission/Player/Weapon").projectile;
            GameObject shell = Object.Instantiate(shellPrefab, new Vector3(-5, 0, 0), Quaternion.identity);
            bullet.GetComponent<ProjectileController>().Range = 2;
            shell.GetComponent<ProjectileController>().Range = 2;
            Do("wait 0.2");
            // At 0.2 s the bullet is still alive; by 0.4 s both have ended.
            Assert.True(bullet != null);
            Do("wait 0.2");
            Assert.True(bullet == null && shell == null);
            GameObject blast = Assert.Single(EngineHost.Roots, r => r.name == "Blast(Clone)");
            // Only the shell leaves a Blast, and it is at the shell's x of -5.
            Assert.Equal(-5f, blast.transform.position.x, 3);

            // Turned 90 degrees, the same shell outlives 0.4 s, ends before 0.6 s, and also leaves
            // a Blast.
            GameObject far = Object.Instantiate(shellPrefab, new Vector3(-5, 0, 0), Quaternion.Euler(0, 0, 90));
            Do("wait 0.4");
            Assert.True(far != null);
            Do("wait 0.2");
            Assert.True(far == null);
            Assert.Equal(2, Count("Blast(Clone)"));
        }

        [Fact]
        public void TargetsAreTheNearestLiveOnes()
        {
            StartMission();
            // The list is cleared so only the two test objects compete, and the far one goes in
            // first so list order cannot pick the winner.
            ObstaclesController.TargetList.Clear();
            GameObject near = new GameObject("Near"), far = new GameObject("Far");
            near.transform.position = new Vector3(1, 0, 0);
            far.transform.position = new Vector3(3, 0, 0);
            ObstaclesController.TargetList.Add(far);
            ObstaclesController.TargetList.Add(near);
            TargetSelectController seeker = null;
            EngineHost.Build(() =>
            {
                GameObject g = new GameObject("Seeker");
                g.AddComponent<AIDestinationSetter>();
                seeker = g.AddComponent<TargetSelectController>();
                seeker.targetType = TargetType.Obstacle;
            });
            AIDestinationSetter destination = seeker.GetComponent<AIDestinationSetter>();
            // Startup inside Build already picks the nearest target.
            Assert.Same(near.transform, destination.target);
            Object.Destroy(near);
            // Destroy takes effect at the end of the frame, so SetTarget must wait a frame to see
            // that near is gone and move on to far.
            EngineHost.Frame();
            seeker.SetTarget();
            Assert.Same(far.transform, destination.target);

            seeker.targetType = TargetType.Enemy;
            seeker.SetTarget();
            // For the Enemy type the target comes from EnemyList instead of the obstacle list.
            Assert.Same(SpawnerController.EnemyList[0].transform, destination.target);
            SpawnerController.EnemyList.Add(far);
            seeker.SetTarget();
            // far wins as soon as it is added, so it is nearer the seeker than the first enemy.
            Assert.Same(far.transform, destination.target);
        }

        [Fact]
        public void ObstaclesFillOnlyOutsideTheBand()
        {
            GameObject trench = new GameObject("Trench");
            // MarkPrefab lets the bare trench object be used as the prefab the field clones.
            EngineHost.MarkPrefab(trench);
            ObstaclesController field = null;
            EngineHost.Build(() =>
            {
                field = new GameObject("Field").AddComponent<ObstaclesController>();
                field.trenchPrefab = trench;
                field.borderOutside = new Vector3(5.7f, 5, 0);
                field.borderInside = new Vector3(3, 2, 0);
                field.scale = 0.3f;
            });
            // The band between the inside and outside borders at scale 0.3 yields 24 cells, and
            // each one is also registered as a target.
            Assert.Equal(24, field.transform.childCount);
            Assert.Equal(24, ObstaclesController.TargetList.Count);
            foreach (Transform cell in field.transform)
            {
                // Every cell lies outside the inner box and within 5 across.
                Assert.True(Math.Abs(cell.position.x) > 3 && Math.Abs(cell.position.y) > 2 && Math.Abs(cell.position.x) <= 5);
            }
        }

        [Fact]
        public void RandomMusicNeverRepeatsAndEffectsMuteTheMusicMeanwhile()
        {
            AudioSource music = Get<AudioSource>("GameManager/Music@");
            AudioSource fx = Get<AudioSource>("GameManager/FX@");
            string previous = music.clip.name;
            for (int i = 0; i < 20; i++)
            {
                // None of the twenty random picks repeats the clip just before it.
                AudioController.PlayRandomMusic();
                Assert.NotEqual(previous, music.clip.name);
                previous = music.clip.name;
            }

            // 88200 samples at 44100 Hz make a two-second clip.
            AudioClip voice = AudioClip.Create("Voice", 44100 * 2, 2, 44100, false);
            AudioController.PlayFX(voice, true);
            Do("wait 1");
            // An effect played with true lowers the music to 0.1 or less while it plays.
            Assert.True(music.volume <= 0.1f);
            Assert.True(fx.isPlaying);
            AudioController.PlayFX(AudioClip.Create("Other", 4410, 2, 44100, false), false);
            // A second effect with false does not replace the clip that is still playing.
            Assert.Same(voice, fx.clip);
            Do("wait 3");
            // After the two-second voice ends, the music comes back to at least 0.3.
            Assert.True(music.volume >= 0.3f);

            // 4410 samples is a tenth of a second, and the music recovers after such a short
            // ducking clip too.
            AudioController.PlayFX(AudioClip.Create("Short", 4410, 2, 44100, false), true);
            Do("wait 2");
            Assert.True(music.volume >= 0.3f);
        }
    }
}
