using BRIREVAN.Controllers;
using UnityEngine;
using Xunit;

namespace BRIREVAN.Tests
{
    /// <summary>
    /// Puz's walker in the Puz1 scene, started as the example's --product Puz starts it: a room
    /// 16 tiles wide (walls at x -8 and 8, floor at y 0, ceiling at 10) with a ledge from y 7 to
    /// 9 over the walker, who stands at the origin.
    /// </summary>
    [Collection("Engine")]
    public class PuzTests : ProgramTests
    {
        private int deaths;

        public PuzTests()
        {
            Start(ProductCode.Puz);
            Events.EventManager.Instance.AddListener<Events.EntityDiedEvent>(e => deaths++);
            Run("call StartScreen.OnPlay", "wait 1");
        }

        private static PlayerController Walker => Object.FindObjectOfType<PlayerController>();

        [Fact]
        public void TheWalkerStandsOnTheFloorWalksToTheWallAndUpItWhenGravityTurns()
        {
            Assert.IsType<Controllers.Game.Platformer>(Game.Controller);
            Assert.Equal(GameState.Ready, Game.State);
            Assert.True(Walker.Player.Grounded);
            Assert.Equal(0.5f, Walker.transform.position.y, 3);

            Run("hold Right 0.5");
            Assert.InRange(Walker.transform.position.x, 2f, 5f);
            Run("hold Right 2");
            Assert.Equal(7.5f, Walker.transform.position.x, 3);
            Assert.Equal(0, deaths);

            // Gravity to the right: the wall is the floor, and Left walks up it.
            Run("press Horizontal2", "hold Left 1");
            Assert.Equal(new Vector3(9.8f, 0, 0), Physics.gravity);
            Assert.Equal(7.5f, Walker.transform.position.x, 3);
            Assert.InRange(Walker.transform.position.y, 4f, 9.5f);
            Assert.True(Walker.Player.Grounded);
        }

        [Fact]
        public void AFallOntoTheLedgeKillsTheWalkerAndThePlatformerRespawnsItOnTheFloor()
        {
            Run("press Vertical2", "wait 1");
            Assert.True(deaths >= 1);

            Run("press -Vertical2", "wait 2");
            Assert.Equal(0f, Walker.transform.position.x, 3);
            Assert.Equal(0.5f, Walker.transform.position.y, 3);
            Assert.True(Walker.Player.Grounded);

            Run("press Menu", "wait 1");
            Assert.Equal(ScreenId.MainMenu, UI.ScreenManager.Instance.screenController.Current.id);
        }
    }
}
