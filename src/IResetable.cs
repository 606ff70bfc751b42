namespace BRIREVAN
{
    /// <summary>
    /// Something that can be brought back to its initial state.
    /// </summary>
    public interface IResetable
    {
        void Reset();
    }
}
