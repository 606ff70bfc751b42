namespace BRIREVAN
{
    /// <summary>
    /// Input actions carried by InputActionEvent: the four directions, the menu button and the
    /// six action buttons.
    /// </summary>
    public enum InputAction
    {
        North,
        South,
        East,
        West,
        Menu,
        Action1,
        Action2,
        Action3,
        Action4,
        Action5,
        Action6
    }
}
