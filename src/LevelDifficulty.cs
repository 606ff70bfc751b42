namespace BRIREVAN
{
    /// <summary>
    /// Defines level difficulties; Learning levels run the tutorial.
    /// </summary>
    public enum LevelDifficulty
    {
        None,
        Learning
    }
}
