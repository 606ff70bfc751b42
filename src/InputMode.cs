namespace BRIREVAN
{
    /// <summary>
    /// The device the player uses last. None (zero) means no mode, e.g. no override.
    /// </summary>
    public enum InputMode
    {
        None = 0,
        Mouse,
        Keyboard,
        Controller
    }
}
