namespace BRIREVAN.Events.GameEditor
{
    /// <summary>
    /// Toggles the game editor.
    /// </summary>
    public class GameEditorDisplayEvent : Event
    {
    }
}
