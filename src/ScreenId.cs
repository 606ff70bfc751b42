namespace BRIREVAN
{
    /// <summary>
    /// Identifies a screen or scene. Each member name is also the name of the scene holding it,
    /// and buttons open screens by these exact names (Screen.OpenScreen).
    /// </summary>
    public enum ScreenId
    {
        None = 0,
        Game,
        Playback,
        Start,
        Play,
        MainMenu,
        NewGame,
        PlayerConfig,
        LANConfig,
        LANLauncher,
        LevelSelect,
        Poem,
        Achievements,
        Leaderboards,
        Settings,
        Video,
        Audio,
        Controls,
        About,
        More,
        Store,
        RefillPlays,
        StandbyAd,
        ModalWait,
        Splash
    }
}
