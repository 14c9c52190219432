/// <summary>
/// Sign-in stand-in: init returns without effect, isSessionValid always returns false, login is refused on a later
/// frame (the failure goes to the LoginFacebook object's LoginFailed, as the plugin's message would), and a graph
/// request answers at once that there is no session.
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
		PluginCallbacks.Later(delegate
		{
			LoginFacebook.instance.gameObject.SendMessage("LoginFailed", "login refused: no account signs in here");
		});
	}
	
	
	public static void graphRequest( string graphPath, System.Action<string, object> completionHandler )
	{
		completionHandler( "no valid session", null );
	}
}
