namespace UnityCustom.Ads
{
    /// <summary>
    /// How a requested video ad ended: watched to the end, closed early, or not shown at all.
    /// </summary>
    public enum AdShowResult
    {
        FINISHED,
        SKIPPED,
        FAILED
    }
}
