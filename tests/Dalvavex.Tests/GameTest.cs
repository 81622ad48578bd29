using System;
using System.IO;
using System.Linq;
using Dalvavex.Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalvavex.Tests
{
    /// <summary>
    /// Each test starts the game as the example does: a clean engine, an empty data folder and MainMenu loaded.
    /// The engine's state is static, so tests run one at a time.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected static readonly string Data = Path.Combine(Path.GetTempPath(), "dalvavex-tests-" + Environment.ProcessId);

        static GameTest()
        {
            Application.persistentDataPath = Data;
        }

        protected GameTest()
        {
            if (Directory.Exists(Data)) Directory.Delete(Data, true);
            Directory.CreateDirectory(Data);
            EngineHost.Reset();
            MissionController.MissionScore = 0;
            SpawnerController.EnemyList.Clear();
            ObstaclesController.TargetList.Clear();
            UnityEngine.Random.InitState(7);
            Scenes.Register();
            EngineHost.LoadScene("MainMenu");
            EngineHost.Frame();
        }

        /// <summary>An exception in the game's messages or coroutines fails the test.</summary>
        public void Dispose() => Assert.Empty(EngineHost.Exceptions);

        protected static string Do(string line) => Commands.Execute(line);
        protected static GameObject Find(string path) => Commands.Find(path);
        protected static T Get<T>(string path) => Find(path).GetComponent<T>();
        protected static int Count(string name) => EngineHost.Roots.Count(r => r.name == name);

        protected static void StartMission(string name = "Ann")
        {
            Do("name " + name);
            Do("click Canvas/NewGame/Play%");
            Do("wait 1");
        }

        protected static void Restart(string scene)
        {
            EngineHost.LoadScene(scene);
            EngineHost.Frame();
        }
    }
}
