/*
 * Exercises DialogManager: waits frame by frame for MasterObject to finish starting, shows a
 * status dialog for three seconds and closes it by id, then opens eight button dialogs in a row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogTester : MonoBehaviour
{

    void Start()
    {
        StartCoroutine(TestDialogs());
    }

    IEnumerator TestDialogs()
    {
        while( !MasterObject.initialized )
        {
            yield return 0;
        }
        int id = DialogManager.instance.DoStatusDialog("Status test");
        yield return new WaitForSeconds(3);
        DialogManager.instance.CloseDialog(id);
        int toTest = 2;
        // Each DoDialog pushes the previous dialog back into the queue, so the last of the eight
        // shows first, and each button press reveals the one opened just before it.
        for (int i = 0; i < toTest; ++i)
        {
            DialogManager.instance.DoOneButtonDialog("Solo one button", "One", OneButtonOk);
            DialogManager.instance.DoOneButtonDialog("Custom one button", "One", OneButtonOk, "OKAAY"); 
            DialogManager.instance.DoTwoButtonDialog("two button", "two", TwoButtonOk);
            DialogManager.instance.DoTwoButtonDialog("two button", "two", TwoButtonOk, "OKK", TwoButtonCancel, "NOOO");
        }
    }
    void OneButtonOk(MUIElement element)
    {
        GeneratedPlugin.DebugLog("OneButtonOk");
    }
    void TwoButtonOk(MUIElement element)
    {
        GeneratedPlugin.DebugLog("TwoButtonOk");
    }
    void TwoButtonCancel(MUIElement element)
    {
        GeneratedPlugin.DebugLog("TwoButtonCancel");
    }
}
