using UnityEngine;

/// <summary>
/// Finds a component of type T that may sit on an inactive object, searching only under
/// ParentOfDisabled. The result is cached only when exactly one match exists; zero or several
/// return null and are searched for again on the next access.
/// </summary>
public class DisabledSingleton<T> where T : Component
{
    private static T sInstance;

    public static T instance
    {
        get
        {
            // if we have no instance yet...
            if (sInstance == null)
            {
                // are we under ParentOfDisabled?
                // note: We do this because if it's a disabled object, we cant use find objecttype
                if (ParentOfDisabled.instance != null)
                {
                    // The true argument includes inactive children.
                    Component[] foundItems = ParentOfDisabled.instance.GetComponentsInChildren(typeof(T), true /*get disabled*/);

                    if (foundItems.Length != 1)
                    {
                        GeneratedPlugin.DebugLogError("expecting there to be 1 " + typeof(T) + " singleton");
                    }
                    else
                    {
                        sInstance = foundItems[0] as T;
                    }
                }
                else
                {
                    GeneratedPlugin.DebugLogWarning("ParentOfDisabled.instance was null?");
                }
            }

            return sInstance;
        }
    }
}
