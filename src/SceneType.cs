namespace BRIREVAN
{
    /// <summary>
    /// Kind of a scene or screen, as set on BaseScene and Screen.
    /// </summary>
    public enum SceneType
    {
        None = 0
    }
}
