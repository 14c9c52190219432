/// <summary>
/// init and login return without effect, isSessionValid always returns false, and a graph request
/// answers at once that there is no session.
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
	
	
	public static void graphRequest( string graphPath, System.Action<string, object> completionHandler )
	{
		completionHandler( "no valid session", null );
	}
}
