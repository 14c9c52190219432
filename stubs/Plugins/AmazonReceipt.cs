// Stand-in for the Amazon in-app purchasing plugin's purchase receipt.
public class AmazonReceipt
{
	public string sku;
}
