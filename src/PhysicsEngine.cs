namespace BRIREVAN
{
    /// <summary>
    /// Which physics an entity or controller uses.
    /// </summary>
    public enum PhysicsEngine
    {
        Physics3D = 0,
        Physics2D
    }
}
