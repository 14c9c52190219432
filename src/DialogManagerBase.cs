/*
 * Keeps one active dialog plus a capped list of waiting dialogs, each with an id from a static
 * counter that every manager instance shares. DoDialog preempts the active dialog and puts it back
 * in the list, while DoNotification waits its turn. Button presses close the dialog and call
 * Refresh to show the next one. The list is taken from its end, so the most recently queued dialog
 * opens first.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogData
{
    public string prefabName;
    public Transform transform;
    public Transform prefab;
    public MUIElement element;
    public Dictionary<string, object> replacementData;
    /// <summary>
    /// Stays -1 until DoDialog or DoNotification assigns a real id.
    /// </summary>
    public int id = -1;
}

public class DialogManagerBase : MonoBehaviour
{
    /// <summary>
    /// When the waiting list grows past this, its oldest entry, at index 0, is dropped.
    /// </summary>
    const int MAX_NUMBER_OF_DIALOGS = 20;

    private static int lastId = 0;
    protected DialogData activeDialog;
    List<DialogData> dialogList = new List<DialogData>();

    public void CloseDialog(int id)
    {
        // Closing the active dialog by id does not open the next one; Refresh does that. A queued
        // id is just removed, and an unknown id does nothing.
        if (activeDialog != null && activeDialog.id == id)
        {
            CloseDialog(true);
        }
        else
        {
            for (int i = 0; i < dialogList.Count; ++i)
            {
                if (dialogList[i].id == id)
                {
                    dialogList.RemoveAt(i);
                    break;
                }
            }
        }
    }
    public int DoNotification(string prefabName, Dictionary<string, object> data)
    {
        int id = lastId + 1;

        DialogData dialog = new DialogData();
        dialog.prefabName = prefabName;
        dialog.replacementData = data;
        dialog.id = id;

        // With a dialog already up, the notification only waits in the list; it opens later
        // through Refresh or a button press.
        if (activeDialog != null)
        {
            dialogList.Add(dialog);
            if (dialogList.Count > MAX_NUMBER_OF_DIALOGS)
                dialogList.RemoveAt(0);
        }
        else
            OpenDialog(dialog);

        lastId = id;
        return id;
    }
    public int DoDialog(string prefabName, Dictionary<string, object> data)
    {
        // Passing false puts the current dialog back at the end of the list, so it is the first to
        // reopen after the new one closes.
        CloseDialog(false);

        // Keeps ids at 1 or above.
        int id = Mathf.Max(1, lastId + 1);

        DialogData dialog = new DialogData();
        dialog.prefabName = prefabName;
        dialog.replacementData = data;
        dialog.id = id;

        OpenDialog(dialog);

        lastId = id;
        return id;
    }

    public void UpdateDialogData(int id, string key, object val)
    {
        // The active dialog has its replacements applied again at once; a queued one only stores
        // the new value, which takes effect when it opens.
        if (activeDialog != null && activeDialog.id == id)
        {
            activeDialog.replacementData[key] = val;
            DoReplacementsDialog(activeDialog.element.transform, activeDialog.replacementData);
        }
        else
        {
            for (int i = 0; i < dialogList.Count; i++)
            {
                if (dialogList[i].id == id)
                {
                    dialogList[i].replacementData[key] = val;
                    break;
                }
            }
        }
    }

    public void CloseDialog(bool closeForever)
    {
        CloseDialog(activeDialog, closeForever);
        activeDialog = null;
    }


    // call this after you've queued up few dialogs
    // and want to potentially display them.
    // also can be used to continue displaying dialogs when
    // other stuff is happening. It's safe to call at any time.
    public void Refresh()
    {
        if (activeDialog == null)
            OpenNextDialog();
    }


    void CloseDialog(DialogData dialog, bool closeForever)
    {
        if (dialog == null)
            return;

        // A re-queued dialog keeps its data and id, but its scene instance goes back to the pool
        // below and is created again when it reopens.
        if (!closeForever)
        {
            dialogList.Add(dialog);
            if (dialogList.Count > MAX_NUMBER_OF_DIALOGS)
                dialogList.RemoveAt(0);
        }

        dialog.element.SetEnabled(false);
        dialog.element = null;
        Pool.Destroy(dialog.transform.gameObject, dialog.prefab);
        dialog.transform = null;
    }

    protected void OpenDialog(DialogData data)
    {
        Transform dialogPrefab = AssetManager.instance.GetAsset<Transform>(data.prefabName);

        // If the prefab is not found, this dialog is skipped and the next queued one is tried;
        // activeDialog is left as it was.
        if (dialogPrefab == null)
        {
            OpenNextDialog();
            return;
        }

        data.prefab = dialogPrefab;
        data.transform = Pool.Instantiate(dialogPrefab, dialogPrefab.position, dialogPrefab.rotation);
        data.element = data.transform.GetComponent<MUIElement>();
        data.element.SetEnabled(true);
        // Existing callbacks are cleared before the replacements add this dialog's own.
        data.element.ClearCallbacksRecursively();
        DoReplacementsDialog(data.element.transform, data.replacementData);

        activeDialog = data;
    }

    protected void OpenNextDialog()
    {
        if (dialogList.Count > 0)
        {
            // Takes the last element, so queued dialogs open newest first.
            DialogData next = dialogList[dialogList.Count - 1];
            dialogList.Remove(next);
            OpenDialog(next);
        }
    }

    public static void DoReplacementsDialog(Transform t, Dictionary<string, object> replacements)
    {
        // hacky replacement.
        // handle buttons closing the dialog
        // without having to define it for every prefab
        foreach (object value in replacements.Values)
        {
            if (value.GetType() == typeof(MUIButton.ButtonReplacementData))
            {
                MUIButton.ButtonReplacementData val = (MUIButton.ButtonReplacementData)value;
                MUIClickCallback cb = val.callback;
                // Each button callback is replaced with one that closes the dialog for good, runs
                // the original, then calls Refresh. If the original opens a dialog through
                // DoDialog, nothing is re-queued because the old one is already gone, and Refresh
                // then sees an active dialog and does nothing.
                val.callback = (MUIElement elem) =>
                {
                    DialogManager.instance.CloseDialog(true);
                    // close dialog first, then callback, in the case that
                    // the callback generates a new dialog.
                    if (cb != null)
                        cb(elem);
                    DialogManager.instance.Refresh();
                };
            }
        }

        Util.DoReplacements(t, replacements);
    }


    public bool DialogActive()
    {
        return activeDialog != null;
    }
}
