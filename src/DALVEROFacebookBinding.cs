/// <summary>
/// Every member returns without effect, and isSessionValid always returns false.
/// </summary>
public class DALVEROFacebookBinding
{
	public static bool isSessionValid()
	{
		return false;
	}
	
	
	public static void init( string appId )
	{
		
	}
	
	
	public static void login()
	{
		
	}
}
