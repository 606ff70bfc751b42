namespace BRIREVAN
{
    /// <summary>
    /// States of the game, set through GameManager.State (each set raises a GameStateEvent).
    /// </summary>
    public enum GameState
    {
        New,
        Loading,
        Started,
        Start,
        Ready,
        NewLevel,
        LevelUp,
        GameOver,
        InGame
    }
}
