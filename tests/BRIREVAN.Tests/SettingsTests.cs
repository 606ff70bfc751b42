/*
 * Stores a value under SettingsKey.Game on a fresh data path, saves it and reads it back by the
 * raw name the key maps to. A key not yet set reads as an empty string.
 */
using System.IO;
using Xunit;

namespace BRIREVAN.Tests
{
    [Collection("Engine")]
    public class SettingsTests
    {
        [Fact]
        public void AKeyIsStoredInItsFileAndReadBack()
        {
            Settings.DataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Assert.Equal("", Settings.GetString(SettingsKey.Game));

            Settings.SetString(SettingsKey.Game, "{\"product\":\"Zen\"}");
            Settings.Save();

            // The Zen migration reads the game under its stored name, "data.game".
            Assert.True(File.Exists(Settings.FilenameFromKey(SettingsKey.Game, ".txt")));
            Assert.Equal("{\"product\":\"Zen\"}", Settings.GetString("data.game"));
        }
    }
}
