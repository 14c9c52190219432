using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The UI root: turns touches and the mouse into element events and updates the root elements each
/// frame. GUI points are screen pixels measured from the centre of the screen.
/// </summary>
public class MUISystem : MonoBehaviour
{
	public class MUIMouseInfo
	{
		public List<MUIElement> allMouseDownElements = new List<MUIElement>();
		public bool mouseDown;
		public MUIElement pressedElement;
		public Vector2 downPosition;
	}

	public static bool isInitalized = false;
	public static bool simulateBuild = false;

	// Enabled elements, the most recently enabled last.
	private static List<MUIElement> enabledElements = new List<MUIElement>();
	private static List<MUIElement> rootElements = new List<MUIElement>();

	// One slot per touch, by its index; the mouse uses slot 0.
	public MUIMouseInfo[] mouseInfo = { new MUIMouseInfo(), new MUIMouseInfo(), new MUIMouseInfo(), new MUIMouseInfo(), new MUIMouseInfo() };

	private MUIElement dialog;
	private MUIElement dialogOwner;

	public static MUISystem instance
	{
		get
		{
			return Singleton<MUISystem>.instance;
		}
	}

	public int guiWidth
	{
		get
		{
			return Screen.width;
		}
	}

	public int guiHeight
	{
		get
		{
			return Screen.height;
		}
	}

	public static void Init()
	{
		isInitalized = true;
	}

	public static void RegisterElement(MUIElement element)
	{
		UpdateElementEnabledState(element);
	}

	public static void RegisterChildElement(MUIElement element)
	{
		if (!rootElements.Contains(element))
		{
			rootElements.Add(element);
		}
	}

	public static void UnregisterChildElement(MUIElement element)
	{
		rootElements.Remove(element);
	}

	public static void UpdateElementEnabledState(MUIElement element)
	{
		enabledElements.Remove(element);
		if (element.enabled && element.gameObject.active)
		{
			enabledElements.Add(element);
		}
	}

	/// <summary>
	/// Shows the dialog modally: until one of its elements flagged DialogOK or DialogCancel is
	/// clicked, only the dialog takes input. That click closes it and sends the matching event to
	/// the owner.
	/// </summary>
	public void AddDialog(MUIElement owner, MUIElement dialog)
	{
		dialogOwner = owner;
		this.dialog = dialog;
		dialog.SetEnabled(true);
	}

	public Vector2 ScreenToGUIPoint(Vector2 screenPos)
	{
		return new Vector2(screenPos.x - guiWidth * 0.5f, screenPos.y - guiHeight * 0.5f);
	}

	void Awake()
	{
		Init();
	}

	void Update()
	{
		if (Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount && i < mouseInfo.Length; ++i)
			{
				Touch touch = Input.GetTouch(i);
				UpdatePointer(mouseInfo[i], touch.position, touch.phase == TouchPhase.Began,
					touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled);
			}
		}
		else
		{
			UpdatePointer(mouseInfo[0], Input.mousePosition, Input.GetMouseButtonDown(0), Input.GetMouseButtonUp(0));
		}

		rootElements.RemoveAll(e => e == null);
		foreach (MUIElement element in rootElements.ToArray())
		{
			element.MUIUpdate();
		}
	}

	/// <summary>
	/// A press records every element under it and sends MouseDown to the topmost one. The release
	/// sends MouseUp to the topmost element under it, and Click when that is the pressed element,
	/// unless the element ignores input once the pointer has been dragged.
	/// </summary>
	private void UpdatePointer(MUIMouseInfo info, Vector2 screenPos, bool down, bool up)
	{
		Vector2 pos = ScreenToGUIPoint(screenPos);
		if (down)
		{
			info.mouseDown = true;
			info.downPosition = pos;
			info.allMouseDownElements = ElementsAt(pos);
			info.pressedElement = Topmost(info.allMouseDownElements);
			if (info.pressedElement != null)
			{
				info.pressedElement.DoEvent(MUIEvent.MouseDown);
			}
		}
		else if (up && info.mouseDown)
		{
			MUIElement pressed = info.pressedElement;
			MUIElement released = Topmost(ElementsAt(pos));
			info.mouseDown = false;
			info.pressedElement = null;
			info.allMouseDownElements.Clear();
			if (released == null)
			{
				return;
			}

			released.DoEvent(MUIEvent.MouseUp);
			if (released == pressed && !(released.ignoreInputOnMouseDrag && (pos - info.downPosition).magnitude > 1.0f))
			{
				Click(released);
			}
		}
	}

	private void Click(MUIElement element)
	{
		element.DoEvent(MUIEvent.Click);

		bool ok = element.HasFlag(MUIElementFlags.DialogOK);
		if (dialog != null && (ok || element.HasFlag(MUIElementFlags.DialogCancel)))
		{
			MUIElement owner = dialogOwner;
			dialog.SetEnabled(false);
			dialog = null;
			dialogOwner = null;
			owner.DoEvent(ok ? MUIEvent.DialogOK : MUIEvent.DialogCancel);
		}
	}

	private List<MUIElement> ElementsAt(Vector2 pos)
	{
		List<MUIElement> found = new List<MUIElement>();
		enabledElements.RemoveAll(e => e == null);
		foreach (MUIElement element in enabledElements)
		{
			if (element.enabled && element.gameObject.active && (dialog == null || IsInDialog(element)) && element.Intersects(pos))
			{
				found.Add(element);
			}
		}
		return found;
	}

	private bool IsInDialog(MUIElement element)
	{
		for (; element != null; element = element.GetParent())
		{
			if (element == dialog)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The element nearest the camera, the one with the smallest z; of equals, the one enabled last.
	/// </summary>
	private static MUIElement Topmost(List<MUIElement> elements)
	{
		MUIElement top = null;
		foreach (MUIElement element in elements)
		{
			if (top == null || element.transform.position.z <= top.transform.position.z)
			{
				top = element;
			}
		}
		return top;
	}
}
