namespace BRIREVAN.Cloud
{
    /// <summary>
    /// Keys of the data kept in the cloud; the names are the cloud store's keys.
    /// </summary>
    public enum CloudKey
    {
        None,
        Game,
        CampaignProgress,
        CampaignPoetry
    }
}
