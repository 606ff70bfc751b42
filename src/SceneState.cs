namespace BRIREVAN
{
    /// <summary>
    /// States of a scene (BaseScene.State).
    /// </summary>
    public enum SceneState
    {
        None = 0,
        /// <summary>
        /// Set once the scene has announced itself with a SceneOpenEvent.
        /// </summary>
        Ready
    }
}
