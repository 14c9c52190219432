/*
 * Exposes the scene's ParentOfDisabled through the shared Singleton lookup; DisabledSingleton
 * searches beneath it.
 */
using UnityEngine;

public class ParentOfDisabled : MonoBehaviour
{

    public static ParentOfDisabled instance
    {
        get
        {
            return Singleton<ParentOfDisabled>.instance;
        }
    }

}
