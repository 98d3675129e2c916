using System;
using System.IO;
using System.Linq;
using Example;
using Gartaro.RiseUp2;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Builds the example's scene with player prefs in a temporary file, and drives it with the
    /// host's own commands.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        readonly string _prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

        protected SceneTest()
        {
            PlayerPrefs.Path = _prefs;
        }

        public void Dispose()
        {
            File.Delete(_prefs);
        }

        protected static GameManager Game { get { return GameManager.Api; } }

        protected static void Run(params string[] lines)
        {
            foreach (var line in lines) Host.Execute(line, TextWriter.Null);
        }

        protected static void Swipe()
        {
            Run("press 540 900", "press 540 1000", "release");
        }

        /// <summary>A new scene, Play, and a swipe: an endless run has begun.</summary>
        protected static LevelsManager StartEndless()
        {
            Scene.Build();
            Run("click UIStart.OnPlayButtonClick");
            Swipe();
            return Game.LevelManger;
        }

        /// <summary>The active component of that type on the object of that name.</summary>
        protected static T Find<T>(string name) where T : Component
        {
            return Engine.Components.OfType<T>().First(c => c.name == name && c.gameObject.activeInHierarchy);
        }

        protected static string Text(string name)
        {
            return Find<UnityEngine.UI.Text>(name).text;
        }

        protected static bool Shows(string name)
        {
            return Engine.Components.OfType<Transform>().Any(t => t.name == name && t.gameObject.activeInHierarchy);
        }
    }
}
