/// <summary>
/// A counter and the ascending bounds its values are reported in.
/// </summary>
[System.Serializable]
public class BucketData
{
	public string Name;
	public int[] buckets;
}
