namespace UnityCustom.Ads
{
    /// <summary>
    /// Called once when a requested video ad ends, with how it ended.
    /// </summary>
    public delegate void OnVideoEndDelegate(AdShowResult result);
}
