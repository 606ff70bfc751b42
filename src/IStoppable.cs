namespace BRIREVAN
{
    /// <summary>
    /// Something running that can be stopped; force also ends its running coroutines.
    /// </summary>
    public interface IStoppable
    {
        void Stop(bool force = true);
    }
}
