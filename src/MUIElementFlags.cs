/*
 * Dialog OK and Cancel flags sit on separate bits, 1 and 2.
 */
using UnityEngine;

public enum MUIElementFlags
{
	DialogOK = 1,
	DialogCancel = 2,
}
