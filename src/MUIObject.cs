using UnityEngine;

/// <summary>
/// A plain element that groups other elements or objects.
/// </summary>
public class MUIObject : MUIElement
{
}
