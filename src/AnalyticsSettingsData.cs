[System.Serializable]
public class AnalyticsSettingsData
{
	public CategoryBucketData[] categoryBuckets;
	public BucketData[] buckets;
	/// <summary>
	/// Seconds in the background after which a resume counts as a new session.
	/// </summary>
	public float sessionIdleTimeLimit;
}
