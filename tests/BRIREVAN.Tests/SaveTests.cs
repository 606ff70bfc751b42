/*
 * Checks that a Zen game written to the per-test settings folder comes back unchanged after
 * Restart, which quits and starts the program again on the same folder. It also checks that Start
 * migrates an older data layout before Play reads it. Shown joins the level number, turn, score,
 * magic squares and serialized board into one string. Comparing that string before and after a
 * restart therefore compares all of them at once.
 */
using System.IO;
using System.Linq;
using BRIREVAN.Boards;
using BRIREVAN.Campaigns.Zen;
using Xunit;

namespace BRIREVAN.Tests
{
    /// <summary>
    /// A game of Zen kept in the settings folder: saved at the checkpoints of play and resumed by
    /// Play in the next run, and the data of older versions carried to the current layout.
    /// </summary>
    [Collection("Engine")]
    public class SaveTests : ProgramTests
    {
        /// <summary>What show prints of the game: level, turn, score, magic squares and the board.</summary>
        private static string Shown()
        {
            var level = Game.Campaign.Level;
            return string.Join(" ", level.Number, level.Turn, Game.Campaign.Player.Score, level.MagicSquares, Board.Instance.Serialize());
        }

        [Fact]
        public void AGameIsSavedAfterAMoveAndPlayResumesItInTheNextRun()
        {
            Start();
            ZenBoardTests.Resume(ZenBoardTests.Corner);
            Run("call StartScreen.OnPlay", "wait 1");
            // A swap that matches advances the turn to 2, and the move checkpoint saves the game.
            Run(ZenBoardTests.SwapAtRow);
            Run("wait 2");
            // The snapshot is taken only after the wait, so the board has settled. The restarted
            // program must rebuild exactly this state from the folder alone.
            string before = Shown();
            Assert.Equal(2, Game.Campaign.Level.Turn);

            Restart();
            Run("call StartScreen.OnPlay", "wait 1");

            Assert.Equal(before, Shown());
        }

        [Fact]
        public void AGameIsSavedOnTheNewLevelAfterALevelUp()
        {
            Start();
            ZenBoardTests.Resume(ZenBoardTests.Row, 3, "0:0", "1:0", "2:0");
            Run("call StartScreen.OnPlay", "wait 1");
            Run(ZenBoardTests.SwapAtRow);
            // Three seconds rather than two leaves time for the level-up to finish, so the save
            // holds level 2.
            Run("wait 3");
            string before = Shown();
            Assert.Equal(2, Game.Campaign.Level.Number);

            Restart();
            Run("call StartScreen.OnPlay", "wait 1");

            Assert.Equal(before, Shown());
        }

        [Fact]
        public void DataOfVersionZeroMigratesOnStartAndPlayResumesItsLevelScoreAndPoems()
        {
            // Version 0.0.0 marks the folder as holding the oldest layout. In that layout the
            // level and score are strings and the poems a status map, so the migration has to
            // carry them to the current form.
            File.WriteAllText(Path.Combine(folder, "data.version.txt"), "{\"version\":\"0.0.0\"}");
            File.WriteAllText(Path.Combine(folder, "settings.game.txt"),
                "{\"poetry\": {\"status\": {\"1\": true, \"2\": false, \"3\": true}, \"currentNumber\": 3},"
                + " \"level\": {\"levelNumber\": \"3\"}, \"player\": {\"score\": \"4500\"}}");

            Start();
            Run("call StartScreen.OnPlay", "wait 1");

            // After the migration, the version file is rewritten with the current version.
            Assert.Equal("{\"version\":\"2.0.8\"}", File.ReadAllText(Path.Combine(folder, "data.version.txt")));
            Assert.Equal(3, Game.Campaign.Level.Number);
            Assert.Equal(4500, Game.Campaign.Player.Score);
            // Only poems whose old status was true stay enabled: 1 and 3 do, while 2, stored as
            // false, does not.
            Assert.Equal(new[] { 1, 3 }, CampaignPoetry.Instance.EnabledPoems.Select(p => p.number));
            Assert.Equal(3, CampaignPoetry.Instance.Current.number);
            // The board built from the migrated data is ready to play.
            Assert.Equal(BoardState.Ready, Board.Instance.State);
        }
    }
}
