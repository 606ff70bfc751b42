namespace BRIREVAN
{
    /// <summary>
    /// Keys of the stored settings and data. Settings stores a key under "data." and the lowercase
    /// name (Game as "data.game"); a key built as name + text (Leaderboards + id) is a plain string
    /// key that starts with the name.
    /// </summary>
    public enum SettingsKey
    {
        Application,
        Video,
        Audio,
        Language,
        Version,
        Game,
        Poetry,
        Progress,
        Leaderboards,
        Achievements,
        Recorder,
        Recordings,
        ViewedTips,
        ViewedTutorialTips,
        Workshop
    }
}
