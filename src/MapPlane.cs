namespace BRIREVAN
{
    /// <summary>
    /// The world plane a grid is laid out on; the third axis is the height above the grid.
    /// </summary>
    public enum MapPlane
    {
        XY,
        XZ,
        YZ
    }
}
