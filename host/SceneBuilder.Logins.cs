// The logins of the scene: LoginMasterObject under the master object (so the saves of its login objects and of the day
// counter are kept), its login objects on one child, and the two dialogs it names besides the status dialog.
using UnityEngine;

public static partial class SceneBuilder
{
	static void BuildLogins()
	{
		Transform parent = GameObject.Find("MasterObject").transform;
		LoginMasterObject master = Obj("LoginMasterObject", parent, typeof(LoginMasterObject), typeof(DayCounter)).GetComponent<LoginMasterObject>();
		master.statusDialogName = "StatusDialog";
		master.guestDialogName = LoginDialog("GuestDialog");
		GameObject logins = Obj("Logins", master.transform, typeof(LoginGameCenter), typeof(LoginFacebook), typeof(LoginFacebookMe),
			typeof(LoginFacebookFriends), typeof(InboxManager), typeof(LoginFacebookToParse), typeof(SaveDataInterfaceParse),
			typeof(LoginParseSaveDataInterface), typeof(LoginFriendParseSaveData));
		logins.GetComponent<LoginFacebook>().loginDialogName = LoginDialog("LoginDialog");
	}

	// A two-button dialog, ok_button and cancel_button, titled with its name.
	static string LoginDialog(string name)
	{
		Transform dialog = Dialog(name, 2);
		dialog.Find("title").GetComponent<BitmapTextRenderer>().text = name;
		AssetManager.instance.AddAsset(dialog);
		return dialog.name;
	}
}
