/*
 * Identifies progress bars; None is zero, CampaignProgress is one hundred.
 */
namespace BRIREVAN.UI
{
	public enum ProgressBarId
	{
		None = 0,
		CampaignProgress = 100,
	}
}
