/*
 * Front end for three dialog styles. Init registers whichever dialog prefabs are assigned and
 * keeps their asset names. Each Do method packs the message, title, button labels and button
 * callbacks into a dictionary under fixed keys and shows it through DoDialog, which preempts any
 * dialog on screen. The Do methods rely on Init having run, since the names stay null until then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogManager : DialogManagerBase
{
    public static DialogManager instance
    {
        get
        {
            return Singleton<DialogManager>.instance;
        }
    }

    public Transform StatusDialogPrefab;
    public Transform OneButtonDialogPrefab;
    public Transform TwoButtonDialogPrefab;

    string StatusDialogName;
    string OneButtonDialogName;
    string TwoButtonDialogName;

    bool isInitialized = false;
	public void Init()
	{
        if (isInitialized)
            return;

		// Unassigned prefabs are skipped, and their names stay null.
		if(StatusDialogPrefab != null)
			StatusDialogName = Util.GetNameAndPutInAssetManager(StatusDialogPrefab);

		if(OneButtonDialogPrefab != null)
			OneButtonDialogName = Util.GetNameAndPutInAssetManager(OneButtonDialogPrefab);

		if(TwoButtonDialogPrefab != null)
			TwoButtonDialogName = Util.GetNameAndPutInAssetManager(TwoButtonDialogPrefab);

        isInitialized = true;
	}
    /// <summary>
    /// A status dialog has no buttons, so nothing here closes it; the caller keeps the returned id
    /// and passes it to CloseDialog.
    /// </summary>
    public int DoStatusDialog(string message)
    {
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["message"] = message;
		return DoDialog(StatusDialogName, data);
    }
    public int DoOneButtonDialog(string message, string title, MUIClickCallback dialogOKCallback)
	{
		return DoOneButtonDialog(message, title, dialogOKCallback, "OK");
	}
	public int DoOneButtonDialog(string message, string title, MUIClickCallback dialogOKCallback, string okayButtonText)
    {
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["message"] = message;
		data["title"] = title;
		data["ok_button"] = new MUIButton.ButtonReplacementData(dialogOKCallback, null);
		data["okbuttontext"] = okayButtonText;
    
		return DoDialog(OneButtonDialogName, data);
    }


	public int DoTwoButtonDialog(string message, string title, MUIClickCallback dialogOKCallback)
	{
		// Short form with "OK" and "Cancel" labels and no cancel callback; the cancel button still
		// closes the dialog because DoReplacementsDialog wraps even a null callback.
		return DoTwoButtonDialog(message, title, dialogOKCallback, "OK", null, "Cancel");
	}
    public int DoTwoButtonDialog(string message, string title, MUIClickCallback dialogOKCallback, string okayButtonText, MUIClickCallback dialogCanceledCallback, string cancelButtonText)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["message"] = message;
		data["title"] = title;
		data["ok_button"] = new MUIButton.ButtonReplacementData(dialogOKCallback, null);
		data["okbuttontext"] = okayButtonText;
		data["cancel_button"] = new MUIButton.ButtonReplacementData(dialogCanceledCallback, null);
		data["cancelbuttontext"] = cancelButtonText;

		return DoDialog (TwoButtonDialogName, data);
	}
    
    /// <summary>
    /// Checks once per frame and ends when no dialog is active; WaitForDialog returns the running
    /// coroutine, so a caller can yield on it.
    /// </summary>
    IEnumerator DialogWaiter()
    {
        while (activeDialog != null)
        {
            yield return 0;
        }
    }
    public Coroutine WaitForDialog()
    {
        return StartCoroutine(DialogWaiter());
    }

}
