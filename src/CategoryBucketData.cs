/// <summary>
/// Pairs an Abbreviation string with one BucketData counter and its bounds.
/// </summary>
[System.Serializable]
public class CategoryBucketData
{
	public string Abbreviation;
	public BucketData bucketData;
}
