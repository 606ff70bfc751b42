/*
 * Plain id-and-text pair; ToString prints the type name, the id and the text.
 */
namespace BRIREVAN.Localization
{
	public class LocalizedText
	{
		public string Id { get; set; }
		public string Text { get; set; }

        public LocalizedText()
		{
		}
        public override string ToString()
        {
            return string.Format("{0}, Id {1}, {2}", base.ToString(),Id, Text);
        }
    }
}
