/*
 * Drives the game end to end through the GameTest base, which empties the data folder, resets the
 * engine and loads MainMenu before each test. A test acts through text commands (Do), key presses
 * and frame or time steps on EngineHost. It then checks objects looked up by scene path, static
 * state on the game's controllers, and files written under the data folder. Time only moves when a
 * test waits, holds a key or calls Frame, so each check follows the step that should have produced
 * it. Several tests rest on the same starting facts: 30 ammo, both HUD sliders full and the player
 * at y = -3.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using AIDestinationSetter = Pathfinding.AIDestinationSetter;
using UnityEditor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Dalvavex.Tests
{
    /// <summary>One test a job, driven through the example's scenes and commands.</summary>
    public class JobTests : GameTest
    {
        [Fact]
        public void NewGameCountsTheGameAndStartsTheMission()
        {
            // With no name entered the Play button is disabled; the name command is what enables
            // it.
            Assert.False(Get<Button>("Canvas/NewGame/Play%").interactable);
            Do("name Ann");
            Assert.True(Get<Button>("Canvas/NewGame/Play%").interactable);
            Do("click Canvas/NewGame/Play%");
            // The loading screen shows at once, but the scene switch takes several frames, hence
            // the one-second wait before checking the scene name.
            Assert.True(Find("LoadingScreen").activeSelf);
            Do("wait 1");
            Assert.Equal("Mission1", EngineHost.SceneName);
            // The data folder is fresh, so prog.dat's first four bytes, read as an int, hold a
            // game count of 1, and GameId matches it.
            Assert.Equal(1, BitConverter.ToInt32(File.ReadAllBytes(Path.Combine(Data, "prog.dat"))));
            Assert.Equal(1, GameController.GameId);
            Assert.True(GameplayController.GameOn);
            Assert.Equal(1f, Get<Slider>("HUD/SuperHPSlider%").value);
            Assert.Equal(1f, Get<Slider>("HUD/AmmoSlider%").value);
            Assert.Equal("0", Get<Text>("HUD/ScoreText%").text);
        }

        [Fact]
        public void PlayerWalksOnTheKeysWithinTheBorders()
        {
            StartMission();
            Transform player = Find("Mission/Player").transform;
            EngineHost.Press(KeyCode.W);
            EngineHost.Run(0.5f);
            // Half a second of W is enough for the walk blend to reach 1, to two decimals.
            Assert.Equal(1f, player.GetComponent<Animator>().GetFloat("Blend"), 2);
            EngineHost.Release(KeyCode.W);
            EngineHost.Frame();
            // The player starts at y = -3, so -1.5 after 0.5 s works out to about (−1.5 + 3) / 0.5
            // = 3 units per second.
            Assert.Equal(-1.5f, player.position.y, 1);
            Assert.Equal(Vector3.up, player.up);
            Do("hold UpArrow 5");
            // UpArrow moves like W, and five seconds would overshoot, so exactly 3 shows the top
            // border clamps the position.
            Assert.Equal(3f, player.position.y, 3);
            Do("hold S 10");
            // Ten seconds of S would go far past the border, so -3 is the bottom clamp.
            Assert.Equal(-3f, player.position.y, 3);
            Assert.Equal(0f, player.GetComponent<Animator>().GetFloat("Blend"));
        }

        [Fact]
        public void WeaponsFireFlyExplodeAndHurtUntilGameOver()
        {
            StartMission();
            Do("hold Space 1");
            // Ammo starts at 30 (see the 29 after one short shot below), so 25 or 26 means four or
            // five shots in one second; the range absorbs frame timing.
            Assert.InRange(MissionController.Ammo, 25, 26);
            // The slider shows ammo as a fraction of 30, e.g. 26 gives about 0.867.
            Assert.Equal(MissionController.Ammo / 30f, Get<Slider>("HUD/AmmoSlider%").value, 3);
            Assert.True(Count("Shell(Clone)") > 0);
            Do("wait 1");
            // Within a second every shell has left the scene, and at least four blasts remain, one
            // for each of the at least 30 − 26 = 4 shots.
            Assert.Equal(0, Count("Shell(Clone)"));
            Assert.True(Count("Blast(Clone)") >= 4);

            // Walking up for three seconds brings the player close enough to the enemy to take
            // damage.
            Do("hold W 3");
            Assert.True(Get<Slider>("HUD/SuperHPSlider%").value < 1);
            Do("wait 10");
            // Once SuperHP reaches zero the game pauses and shows the end screen.
            Assert.True(MissionController.SuperHP <= 0);
            Assert.True(GameplayController.PauseOn);
            Assert.True(Find("Mission/EndScreen").activeSelf);
            // Game over writes exactly one score file; deleting it and waiting checks that it is
            // not written again.
            File.Delete(Assert.Single(Directory.GetFiles(Path.Combine(Data, "Scores"))));
            Do("wait 1");
            Assert.Empty(Directory.GetFiles(Path.Combine(Data, "Scores")));
        }

        [Fact]
        public void EnemiesSpawnTargetStopInRangeAndTowersAim()
        {
            StartMission();
            // A mission begins with exactly one enemy, heading for the player.
            GameObject enemy = Assert.Single(SpawnerController.EnemyList);
            Transform player = Find("Mission/Player").transform;
            Assert.Same(player, enemy.GetComponent<AIDestinationSetter>().target);
            Do("wait 10");
            // Ten seconds of spawning adds at least one more enemy.
            Assert.True(SpawnerController.EnemyList.Count >= 2);

            Do("hold W 3");
            Transform gun = enemy.transform.Find("Gun");
            // Once the player is near, the enemy's destination becomes its own Gun child instead
            // of the player, and the gun's up points at the player to within 0.01.
            Assert.Same(gun, enemy.GetComponent<AIDestinationSetter>().target);
            Assert.True((gun.up - (player.position - gun.position).normalized).magnitude < 0.01f);

            Transform barrel = Find("Towers/Tower(Clone)/Barrel").transform;
            // The tower's barrel aims at the enemy in the same way.
            Assert.True((barrel.up - (enemy.transform.position - barrel.position).normalized).magnitude < 0.01f);

            Transform field = Find("Obstacles").transform;
            Assert.True(field.childCount > 0);
            foreach (Transform obstacle in field)
            {
                // Both coordinates must exceed 4 in size, so obstacles lie only in the four corner
                // regions: (5, 6) passes, (5, 2) fails.
                Assert.True(Math.Abs(obstacle.position.x) > 4 && Math.Abs(obstacle.position.y) > 4);
            }
        }

        [Fact]
        public void NapalmSupplyPlaceholderRotationShakeAndParallax()
        {
            StartMission();
            Transform camera = Find("CameraRig/Camera").transform;
            Do("press N");
            // Napalm shakes the camera at once, moving it off its zero local position.
            Assert.NotEqual(Vector3.zero, camera.localPosition);
            Do("wait 1");
            float[] booms = EngineHost.Roots.Where(r => r.name == "Boom(Clone)").Select(b => b.transform.position.x).OrderBy(x => x).ToArray();
            // After a second four booms stand two units apart, from x = -4 to x = 2.
            Assert.Equal(new[] { -4f, -2f, 0f, 2f }, booms);
            Do("wait 4");
            // Four more seconds end the shake: the camera is back at zero offset and upright.
            Assert.Equal(Vector3.zero, camera.localPosition);
            Assert.Equal(Vector3.up, camera.up);

            Find("Supply/Parachute").GetComponent<ParaController>().Drop();
            EngineHost.Frame();
            // One frame after the drop the supply is on the ground and its Parachute child is
            // gone.
            Assert.True(Get<DropItemController>("Supply").onGround);
            Assert.Null(Find("Supply/Parachute"));

            Assert.Null(Find("Towers/TowerSpot"));
            // The TowerSpot placeholder has been replaced by a tower at its spot.
            Assert.Equal(new Vector3(-2, -1, 0), Find("Towers/Tower(Clone)").transform.position);

            foreach (Transform obstacle in Find("Obstacles").transform)
            {
                if (obstacle.name.StartsWith("Rock") || obstacle.name.StartsWith("Tree"))
                {
                    Vector3 up = obstacle.up;
                    // For a unit up vector in the XY plane, |x| + |y| is 1 only at a multiple of
                    // 90 degrees: a 90° turn gives (-1, 0) and passes, while 45° gives about 1.414
                    // and fails.
                    Assert.True(Math.Abs(Math.Abs(up.x) + Math.Abs(up.y) - 1) < 1e-4, up.ToString());
                }
            }

            Get<CameraController>("CameraRig").SetCameraPosition(new Vector3(10, 0, 5), false);
            EngineHost.Frame();
            // Moving the rig to x = 10 puts the background at x = 5, half the camera's shift.
            Assert.Equal(5f, Find("Background").transform.position.x, 3);
            // The rig's z stays at -10 even though 5 was asked for.
            Assert.Equal(-10f, Find("CameraRig").transform.position.z);
        }

        [Fact]
        public void FinishedMissionIsSavedWithItsScoreAndReturnsToTheMenu()
        {
            StartMission("Bob");
            MissionController.AddScore(42);
            // The HUD score text updates at once, without waiting for a frame.
            Assert.Equal("42", Get<Text>("HUD/ScoreText%").text);
            MissionController.SubSuperHP(1000);
            // 1000 damage is far above the full SuperHP; the short wait lets the end screen appear
            // before its Finish button is clicked.
            Do("wait 0.1");
            Do("click Mission/EndScreen/Finish");
            Do("wait 1");
            Assert.Equal("MainMenu", EngineHost.SceneName);
            Assert.False(GameplayController.GameOn);
            // Returning to the menu clears both GameOn and PauseOn.
            Assert.False(GameplayController.PauseOn);
            Do("click Canvas/MenuButton");
            Do("wait 1");
            // The side menu slides in to x = 0 from its hidden -400.
            Assert.Equal(0f, ((RectTransform)Find("Canvas/Menu").transform).anchoredPosition.x);
            string file = Assert.Single(Directory.GetFiles(Path.Combine(Data, "Scores")));
            GameStatus status;
            // The score file is read back with BinaryFormatter. The id is 1 because this is the
            // first game in the fresh folder, and the score is the 42 added above.
            using (FileStream stream = File.OpenRead(file)) status = (GameStatus)new BinaryFormatter().Deserialize(stream);
            Assert.Equal("Bob", status.game_Name);
            Assert.Equal(1, status.game_Id);
            Assert.Equal(42, status.game_Score);
            Assert.Equal(DateTime.Now.Date, status.game_Date.Date);
        }

        [Fact]
        public void SavedGamesAreListedAndShowTheirDetails()
        {
            Assert.False(Get<Button>("Canvas/LoadGame").interactable);
            // The statics are set directly and saved, skipping play; Restart then rebuilds the
            // menu so it sees the new save.
            GameController.GameName = "Cid";
            GameController.GameId = 3;
            MissionController.MissionScore = 7;
            DalvavexSaveGame.Save();
            Restart("MainMenu");
            Assert.True(Get<Button>("Canvas/LoadGame").interactable);
            Do("click Canvas/LoadGame");
            // With at least one save the Nothing% placeholder stays hidden.
            Assert.False(Find("Canvas/Load/MissionSelectPanel%/Nothing%").activeSelf);
            string row = "Canvas/Load/MissionSelectPanel%/RectedPanel%/Content%/#0";
            Assert.Equal("Cid", Get<Text>(row + "/MissionName%").text);
            string date = DateTime.Now.ToString("yyyy-MM-dd");
            // The row date begins in yyyy-MM-dd form.
            Assert.StartsWith(date, Get<Text>(row + "/MissionDate%").text);
            Do("click " + row);
            string details = Get<Text>("Canvas/Load/MissionDetails%/Details%").text;
            // The details read name, newline and date first, and end with a newline and the score
            // 7.
            Assert.StartsWith("Cid\n" + date, details);
            Assert.EndsWith("\n7", details);
            // The preview image uses the sprite named Mission1.
            Assert.Equal("Mission1", Get<Image>("Canvas/Load/MissionDetails%/Image%").sprite.name);
        }

        [Fact]
        public void OptionsPauseTheMissionAndKeepTheVolumes()
        {
            // The menu writes config.dat on load; 0.3 is also the music slider's starting value
            // checked below.
            Assert.Contains("\"entity_float\":0.3", File.ReadAllText(Path.Combine(Data, "config.dat")));
            StartMission();
            AudioSource fx = Get<AudioSource>("GameManager/FX@");
            Transform player = Find("Mission/Player").transform;
            Do("press Escape");
            Assert.True(Find("Options/OptionsPanel%").activeSelf);
            Assert.True(GameplayController.PauseOn);
            Do("hold W 1");
            // While paused, a second of W leaves the player exactly at the starting -3.
            Assert.Equal(-3f, player.position.y);
            Assert.Equal(0.3f, Get<Slider>("Options/OptionsPanel%/MusicVolume").value);

            Do("slide Options/OptionsPanel%/MusicVolume 0.8");
            // The music slider sets both music sources; the FX slider sets only the FX source.
            Assert.Equal(0.8f, Get<AudioSource>("GameManager/Music@").volume);
            Assert.Equal(0.8f, Get<AudioSource>("GameManager/Music2nd@").volume);
            Do("slide Options/OptionsPanel%/FXVolume 0.2");
            Assert.Equal(0.2f, fx.volume);
            Do("press Escape");
            Assert.False(GameplayController.PauseOn);
            // 441000 samples at 44100 Hz is a 10 s clip, so it is still playing when P toggles it.
            AudioController.PlayFXNow(AudioClip.Create("Long", 44100 * 10, 2, 44100, false), false);
            Do("press P");
            // P pauses the effect and a second P resumes it.
            Assert.False(fx.isPlaying);
            Do("press P");
            Assert.True(fx.isPlaying);

            Restart("MainMenu");
            // The volumes come back after a reload, so they were written to the config.
            Assert.Equal(0.8f, AudioController.MusicVolume);
            Assert.Equal(0.2f, AudioController.FXVolume);
        }

        [Fact]
        public void AKeyReboundInTheListIsSavedAndUsed()
        {
            Do("press Escape");
            string content = "Options/OptionsPanel%/KeyBinds/Content%";
            // Five bindings are listed; the third row (#2) is Fire, with Mouse0 as its secondary
            // key.
            Assert.Equal(5, Find(content).transform.childCount);
            Assert.Equal("Fire", Get<Text>(content + "/#2/Label").text);
            Assert.Equal("Mouse0", Get<Text>(content + "/#2/Secondary").text);
            Do("click " + content + "/#2/Primary");
            // Clicking a primary key shows ??? while waiting, and the next key pressed becomes the
            // new binding.
            Assert.Equal("???", Get<Text>(content + "/#2/Primary").text);
            Do("press F");
            Assert.Equal("F", Get<Text>(content + "/#2/Primary").text);

            Restart("MainMenu");
            // The binding survives a scene reload.
            Assert.Equal(KeyCode.F, DalvavexInput.PrimaryKeys["Fire"]);
            Do("press Escape");
            StartMission();
            Do("hold F 0.2");
            // A 0.2 s hold of the new key fires one shot: 30 → 29.
            Assert.Equal(29, MissionController.Ammo);
        }

        [Fact]
        public void MusicSecondTrackEffectsBackgroundAndAutoSources()
        {
            AudioSource music = Get<AudioSource>("GameManager/Music@");
            AudioSource second = Get<AudioSource>("GameManager/Music2nd@");
            // The menu plays Theme2 on the first music source.
            Assert.Equal("Theme2", music.clip.name);
            Assert.True(music.isPlaying);
            AudioController.FreezeMusic();
            Do("wait 2");
            // Freezing stops the music within two seconds; melting restarts it at once.
            Assert.False(music.isPlaying);
            AudioController.MeltMusic();
            Assert.True(music.isPlaying);
            // 44100 × 30 samples at 44100 Hz is a 30 s song, long enough to still be playing after
            // the waits.
            AudioClip song = AudioClip.Create("Song", 44100 * 30, 2, 44100, false);
            AudioController.PlayOnSecond(song);
            Do("wait 1");
            Assert.Same(song, second.clip);
            Assert.True(second.isPlaying);
            // The second source takes the song and the first is silenced to volume 0.
            Assert.Equal(0f, music.volume);
            AudioController.BackTo1st();
            Do("wait 2");
            Assert.False(second.isPlaying);
            // Going back stops the second source within two seconds and raises the first to at
            // least 0.3.
            Assert.True(music.volume >= 0.3f);

            StartMission();
            AudioSource ambience = Get<AudioSource>("BackgroundSound");
            AudioClip first = ambience.clip;
            Assert.StartsWith("Wind", first.name);
            Assert.True(ambience.isPlaying);
            // The 0.1 s past the clip's length is the margin for the switch to Birds.
            Do("wait " + (first.length + 0.1f));
            Assert.Equal("Birds", ambience.clip.name);
            Do("wait 6.1");
            Assert.StartsWith("Wind", ambience.clip.name);
            // After a 6.1 s wait it is back on a Wind clip, but not the same one as before.
            Assert.NotSame(first, ambience.clip);

            AudioSource shot = Get<AudioSource>("Mission/Player/Weapon");
            Do("press Space");
            Assert.StartsWith("Shot", shot.clip.name);
            // A shot puts a Shot clip on the weapon's source at the current FX volume.
            Assert.Equal(AudioController.FXVolume, shot.volume);
        }

        [Fact]
        public void MenuWidgetsCreditsSlideMoveUpPulseAndClicks()
        {
            RectTransform menu = (RectTransform)Find("Canvas/Menu").transform;
            Assert.Equal(-400f, menu.anchoredPosition.x);
            Do("click Canvas/MenuButton");
            Do("wait 1");
            // One second is enough for the menu to slide fully in from -400 to 0.
            Assert.Equal(0f, menu.anchoredPosition.x);

            Do("click Canvas/Menu/CreditsButton");
            Do("wait 0.5");
            Assert.True(Find("Canvas/Credits/Scroll").activeSelf);
            ScrollRect scroll = Get<ScrollRect>("Canvas/Credits/Scroll");
            float scrolled = scroll.verticalNormalizedPosition;
            // Half a second of credits scrolls the view past 1.
            Assert.True(scrolled > 1);
            Do("click Canvas/Credits/Back");
            Assert.False(Find("Canvas/Credits/Picture").activeSelf);
            Do("click Canvas/Menu/CreditsButton");
            Do("wait 0.5");
            // Reopening the credits keeps the scroll position instead of resetting it.
            Assert.Equal(scrolled, scroll.verticalNormalizedPosition);

            Get<GUIMoveUpController>("Canvas/Load").MoveUp();
            Assert.True(Find("Canvas/Load").activeSelf);
            // MoveUp activates the Load panel and makes it the last child of Canvas.
            Assert.Equal(Find("Canvas").transform.childCount - 1, Find("Canvas/Load").transform.GetSiblingIndex());

            Do("press Escape");
            Text code = Get<Text>("Options/OptionsPanel%/KeyBinds/Content%/#0/Primary");
            Do("click Options/OptionsPanel%/KeyBinds/Content%/#0/Primary");
            Do("wait 0.2");
            Assert.Equal(Color.red.r, code.color.r);
            // A key waiting for a rebind pulses: red, and partly transparent after 0.2 s.
            Assert.True(code.color.a < 1);

            GUIClickController clicks = new GameObject("Clicks").AddComponent<GUIClickController>();
            string heard = "";
            clicks.onLeft.AddListener(() => heard += "L");
            clicks.onRight.AddListener(() => heard += "R");
            clicks.onMiddle.AddListener(() => heard += "M");
            foreach (PointerEventData.InputButton button in new[] { PointerEventData.InputButton.Middle, PointerEventData.InputButton.Right, PointerEventData.InputButton.Left })
            {
                clicks.OnPointerClick(new PointerEventData { button = button });
            }
            // Sending Middle, Right, Left and hearing "MRL" shows that each button reaches only
            // its own event, once.
            Assert.Equal("MRL", heard);
        }

        [Fact]
        public void FadeHoldEventsAndHudFollowTheGame()
        {
            StartMission();
            RawImage dark = Get<RawImage>("FadeBlack");
            bool called = false;
            FadeBlackController.FadeBlack(() => called = GameplayController.HoldOn && dark.color.a >= 1);
            Do("wait 2");
            // The callback runs only when the screen is fully black and hold is on.
            Assert.True(called);
            Do("wait 3");
            Assert.True(dark.color.a <= 0);
            // Three seconds later the fade has cleared and hold is off again.
            Assert.False(GameplayController.HoldOn);

            GameObject holder = new GameObject("Hold");
            holder.AddComponent<HoldController>();
            Assert.True(GameplayController.HoldOn);
            holder.SetActive(false);
            // HoldOn is set while the HoldController's object is active and cleared when it is
            // deactivated.
            Assert.False(GameplayController.HoldOn);

            DalvavexEvent raised = ScriptableObject.CreateInstance<DalvavexEvent>();
            int responses = 0;
            GameObject listening = new GameObject("Listener");
            // The listener's object starts inactive, so it picks up the event when it becomes
            // active.
            listening.SetActive(false);
            DalvavexEventListener listener = listening.AddComponent<DalvavexEventListener>();
            listener.dalvavexEvent = raised;
            listener.Response.AddListener(() => responses++);
            listening.SetActive(true);
            raised.Rise();
            listening.SetActive(false);
            raised.Rise();
            // It answers only while active: the first Rise counts and the second, after
            // deactivation, does not, giving 1.
            Assert.Equal(1, responses);

            GameplayController.GameOn = false;
            EngineHost.Frame();
            // A frame after GameOn is cleared, the score text is hidden, and it returns once
            // GameOn is set again.
            Assert.False(Find("HUD/ScoreText%").activeInHierarchy);
            GameplayController.GameOn = true;
            EngineHost.Frame();
            Assert.True(Find("HUD/ScoreText%").activeInHierarchy);
        }

        [Fact]
        public void QuitSavesTheConfigAndEndsPlay()
        {
            string config = Path.Combine(Data, "config.dat");
            // Deleting the config first makes its reappearance proof that Quit wrote it.
            File.Delete(config);
            Do("click Canvas/Quit");
            Assert.True(File.Exists(config));
            // Quit ends play by clearing isPlaying.
            Assert.False(EditorApplication.isPlaying);
        }
    }
}
