namespace BRIREVAN.UI
{
    /// <summary>
    /// A screen listed in the application manifest under the scene that holds it.
    /// </summary>
    public class ScreenMetadata
    {
        public ScreenId Id { get; set; }

        public override string ToString()
        {
            return string.Format("{0}, Id {1}", base.ToString(), this.Id);
        }
    }
}
