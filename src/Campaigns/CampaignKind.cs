namespace BRIREVAN.Campaigns
{
    /// <summary>
    /// Defines how a campaign is played: alone, by players sharing this device, or over a network.
    /// </summary>
    public enum CampaignKind
    {
        Solitaire,
        LocalPlay,
        LANPlay,
        InternetPlay
    }
}
