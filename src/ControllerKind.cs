namespace BRIREVAN
{
    /// <summary>
    /// Kind of game controller detected.
    /// </summary>
    public enum ControllerKind
    {
        None = 0,
        Xbox360,
        XboxOne,
        PS3,
        PS4,
        MFi
    }
}
