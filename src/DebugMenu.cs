/*
 * Builds an in-game debug panel of info lines and buttons, and hides it entirely in release
 * builds. Init registers the two entry prefabs with the asset manager, fills the list through
 * InitList and starts it collapsed; the child button toggles it. Each entry is a pooled prefab
 * instance whose text or callback comes from a dictionary applied by Util.DoReplacements.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class DebugMenu : MonoBehaviour
{

    public static DebugMenu instance
    {
        get
        {
            return Singleton<DebugMenu>.instance;
        }
    }

    public Transform infoPrefab;
    public Transform oneButtonPrefab;
    /// <summary>
    /// Starting names only; Init replaces them with the names returned when the prefabs are
    /// registered, and AddDebugMenuEntry looks entries up by these names.
    /// </summary>
    private string infoPrefabName = "InfoDebugMenuEntry";
    private string oneButtonPrefabName = "OneButtonDebugMenuEntry";

    private bool listEnabled;

    private MUIScreen _screen;
    /// <summary>
    /// Looked up once and cached; a destroyed component compares equal to null in Unity, so it
    /// would be looked up again.
    /// </summary>
    private MUIScreen screen
    {
        get
        {
            if (_screen == null)
                _screen = (MUIScreen)GetComponent(typeof(MUIScreen));

            return _screen;
        }
    }

    private MUIList _list;
    private MUIList list
    {
        get
        {
            if (_list == null)
                _list = (MUIList)GetComponentInChildren(typeof(MUIList));

            return _list;
        }
    }

    private MUIButton _button;
    private MUIButton button
    {
        get
        {
            if (_button == null)
                _button = (MUIButton)GetComponentInChildren(typeof(MUIButton));

            return _button;
        }
    }

    public void AddInfoEntry(string info)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["info"] = info;

        AddDebugMenuEntry(infoPrefabName, data);
    }

    public void AddButtonEntry(string buttonName, MUIClickCallback buttonCallback)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["buttonName"] = buttonName;
        data["buttonCallback"] = new MUIButton.ButtonReplacementData(buttonCallback, null);

        AddDebugMenuEntry(oneButtonPrefabName, data);
    }

    public void AddDebugMenuEntry(string prefabName, Dictionary<string, object> data)
    {
        // A missing prefab is logged and adds no entry.
        Transform debugMenuItemPrefab = AssetManager.instance.GetAsset<Transform>(prefabName);
        if (debugMenuItemPrefab == null)
        {
            GeneratedPlugin.DebugLogError("?");
            return;
        }
        Transform debugMenuItem = Pool.Instantiate(debugMenuItemPrefab, debugMenuItemPrefab.position, debugMenuItemPrefab.rotation);
        Util.DoReplacements(debugMenuItem, data);
        list.AddListElement(debugMenuItem.gameObject);
    }

    internal bool initialized = false;
    public void Init()
    {
        if (initialized)
            return;

        initialized = true;
        // Release builds deactivate the menu before any prefab registration or list building, so
        // none of the later setup runs.
        if (GeneratedBuild.type == BuildType.Release)
        {
            Disable();
            return;
        }

        infoPrefabName = Util.GetNameAndPutInAssetManager(infoPrefab);
        oneButtonPrefabName = Util.GetNameAndPutInAssetManager(oneButtonPrefab);
        Util.SetActiveRecursivelyWithoutLeakingMemory(gameObject, true);

        // Set to true only so the ToggleList call below flips it to false, which leaves the list
        // hidden until the button is pressed.
        listEnabled = true;
        InitList();

        ToggleList();

        button.AddClickCallback(ToggleListCallback);
    }

    void ToggleListCallback(MUIElement element)
    {
        ToggleList();
    }

    internal void ToggleList()
    {
        listEnabled = !listEnabled;
        // The flag and the list's enabled state change together on every toggle, so they stay in
        // step.
        list.SetEnabled(listEnabled);
    }

    /// <summary>
    /// Virtual, so a subclass can supply its own entries; this one adds build, currency, remote
    /// sync and language lines, then four buttons.
    /// </summary>
    public virtual void InitList()
    {
        string text = MasterObject.build.buildName + " " + MasterObject.build.bundleVersion;
        text += " " + MasterObject.build.AndroidBundleVersionCode;
        AddInfoEntry(text);

        // oaDate is an OLE Automation date value, turned into a DateTime with FromOADate and shown
        // as a short date.
        AddInfoEntry("Build\n" +
            "SVN " + GeneratedBuild.svnRevision +
            "\n" +
            DateTime.FromOADate(GeneratedBuild.oaDate).ToShortDateString());

        AddInfoEntry("In Game $$$\n" + InventoryManager.instance.baseCurrency);
        AddInfoEntry("Premium $$$\n" + InventoryManager.instance.premiumCurrency);
		AddInfoEntry("RemoteSync\n" +
		             "SVN " + RemoteSyncVersion.instance.svnRevision +
		             "\n" +
		             DateTime.FromOADate(RemoteSyncVersion.instance.oaDate).ToShortDateString());



		AddInfoEntry("Language\n " + Application.systemLanguage);

        AddButtonEntry("Delete Save Data", DeleteSaveDataCallback);
        AddButtonEntry("Save Now", (MUIElement e)=>{SaveDataInterface.Save();});
        AddButtonEntry("Disable Debug Menu", DisableDebugMenuCallback);
        AddButtonEntry("Disable HUD", DisableHUDcallback);
    }

    private void Disable()
    {
        // Both disables the screen and deactivates the whole object tree; the release path in Init
        // and the "Disable Debug Menu" button share it.
        screen.SetEnabled(false);
        Util.SetActiveRecursivelyWithoutLeakingMemory(gameObject, false);
    }

    void DeleteSaveDataCallback(MUIElement element)
    {
        SaveDataInterface.Initialize(MasterObject.instance.gameObject, true);
    }

    void DisableDebugMenuCallback(MUIElement element)
    {
        Disable();
    }

    void DisableHUDcallback(MUIElement element)
    {
        // Turns off the MUI system's camera; nothing in this class turns it back on.
        MUISystem.instance.camera.enabled = false;
    }
}
