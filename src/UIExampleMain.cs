/*
 * SetupDialog puts its four strings under fixed keys and passes them to Util.DoReplacements, which
 * gives each value to the Replaceable components under the dialog whose replacementKey matches
 * that key.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The framework demo's root: holds its screens and the shared dialog.
/// </summary>
public class UIExampleMain : MonoBehaviour
{
	public MUIScreen mainScreen;
	public MUIScreen buttonsScreen;
	public MUIScreen slidersScreen;
	public MUIScreen anchoringScreen;
	public MUIScreen listsScreen;
	public MUIScreen listsScreen2;
	public MUIScreen textScreen;
	public MUIScreen windowsScreen;
	public MUIElement dialog;

	public static UIExampleMain instance
	{
		get
		{
			return Singleton<UIExampleMain>.instance;
		}
	}

	public void SetupDialog(string title, string text, string okText, string cancelText)
	{
		// A key that no Replaceable under the dialog carries is ignored, so a dialog without a
		// cancel button skips cancelbuttontext.
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["title"] = title;
		data["message"] = text;
		data["okbuttontext"] = okText;
		data["cancelbuttontext"] = cancelText;
		Util.DoReplacements(dialog.transform, data);
	}
}
