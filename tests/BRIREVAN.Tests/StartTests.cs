using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace BRIREVAN.Tests
{
    /// <summary>
    /// Runs the program on the engine as example/ does: the same scene table, frames run, with its
    /// settings in a fresh folder. Tests that run the engine or use Settings share the "Engine"
    /// collection, so they never run at the same time.
    /// </summary>
    [Collection("Engine")]
    public class StartTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public StartTests()
        {
            Host.Reset();
            Directory.CreateDirectory(folder);
            Host.PersistentDataPath = folder;
            Settings.DataPath = folder;
        }

        public void Dispose()
        {
            Host.Reset();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheGameStartsOnItsStartScreen()
        {
            Example.Scenes.Register();
            Example.Commands.Start();

            BRIREVAN.UI.Screen screen = Example.Commands.OpenScreen;
            Assert.NotNull(screen);
            Assert.Equal(ScreenId.Start, screen.id);
            Assert.Equal(GameState.Started, Singleton<GameManager>.Instance.State);
            // The first run saves the settings and, after the migration, the version.
            foreach (SettingsKey key in new[] { SettingsKey.Application, SettingsKey.Video, SettingsKey.Version })
            {
                Assert.True(File.Exists(Settings.FilenameFromKey(key, ".txt")), key + " not saved");
            }
        }
    }
}
