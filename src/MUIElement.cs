/*
 * Builds a tree of UI components on top of the Unity transform hierarchy: each element registers
 * as a child of its nearest ancestor MUIElement, or as a root with MUISystem when there is none.
 * DoEvent walks from an element up through its ancestors, running their callbacks until one
 * returns true, and otherwise plays the built-in click or hover sound. Scale and alpha changes
 * mark the element and its descendants dirty, while bounds changes mark the element and its
 * ancestors dirty. MUIUpdate walks down the tree applying dirty scale and alpha through
 * overridable hooks, and collision bounds are recomputed only when read. Setup runs through
 * MUIEnable, started from Awake, OnEnable or Update, whichever first finds MUISystem initialized.
 */
using UnityEngine;
using System.Collections.Generic;

public class MUIElement : Replaceable
{
	#region Public Static Methods
	public void SetCustomData(object customDataIn)
	{
		customData = customDataIn;
	}
	#endregion
	
	/// <summary>
	/// Chooses what SetDirty invalidates: Scale and Alpha spread down to all descendants, Bounds
	/// spreads up to all ancestors.
	/// </summary>
	public enum MUIDirtyUpdate {
		Scale,
		Bounds,
		Alpha
	}

	#region Public Fields That Unity Re-initializes After Hitting Play
	/// <summary>
	/// Own opacity, clamped to 0..1 when set through SetAlpha; GetWorldAlpha multiplies it by every
	/// ancestor's alpha. A direct write is noticed by UpdateDirty, which compares it with oldAlpha.
	/// </summary>
	[@HideInInspector] public float alpha = 1.0f;
	/// <summary>
	/// Multiplied componentwise with animableScale and then with each ancestor's pair in
	/// GetWorldScale; direct writes to either field are noticed by UpdateDirty.
	/// </summary>
	[@HideInInspector] public Vector2 localScale = Vector2.one;
	[@HideInInspector] public Vector2 animableScale = Vector2.one;
	/// <summary>
	/// Set by MUIEnable; in play mode it stops MUIEnable from running a second time.
	/// </summary>
	[@HideInInspector] protected bool initialized = false;
	[@HideInInspector] public bool constructed = false;

	[@HideInInspector] public int anchorFlags;
	[@HideInInspector] public bool matchParentSize = false;
	[@HideInInspector] public bool ignoreInputOnMouseDrag = false;
	[@HideInInspector] public bool ignoreDefaultInput = false;
	/// <summary>
	/// Bit set tested by HasFlag with MUIElementFlags values cast to int.
	/// </summary>
	[@HideInInspector] public int flags = 0;
	/// <summary>
	/// Set by SetEnabled; while true, a recursive enable stops at this element and leaves its whole
	/// subtree untouched.
	/// </summary>
	[@HideInInspector] public bool isManuallyDisabled = false;
	[@HideInInspector] public bool dragToActivate = false;
	[@HideInInspector] public bool acceptsInput = false;
	[@HideInInspector] public bool isOn = false;
	[@HideInInspector] public bool isWorldElement = false;
	/// <summary>
	/// Default plays the shared sounds at the system UI volume, Custom plays the clips, volumes and
	/// pitches below, and any other value plays nothing.
	/// </summary>
	[@HideInInspector] public MUISoundType soundType = MUISoundType.Default;
	[@HideInInspector] public AudioClip onClickSound = null;
	[@HideInInspector] public AudioClip onMouseOverSound = null;
	[@HideInInspector] public float onClickSoundVolume = 0.7f;
	[@HideInInspector] public float onMouseOverSoundVolume = 0.5f;
	[@HideInInspector] public float onClickSoundPitch = 1.0f;
	[@HideInInspector] public float onMouseOverSoundPitch = 1.0f;

	/// <summary>
	/// Copy of transform.localPosition, refreshed on every editor-mode update;
	/// GetWorldOriginalPosition adds the parent's world position to it.
	/// </summary>
	[@HideInInspector, SerializeField] public Vector3 originalPosition;
	/// <summary>
	/// Stored by Clip, which hands the same rectangle to every descendant.
	/// </summary>
	protected Rect wpClipRect = new Rect();
	#endregion

	#region Private Fields
	/// <summary>
	/// Nearest ancestor transform that carries an MUIElement; when null, parentIsUiSystem records
	/// that the element is registered as a root with MUISystem.
	/// </summary>
	protected MUIElement parentElement = null;
	protected bool parentIsUiSystem = false;
	/// <summary>
	/// When true, DoEvent returns false at once and Intersects reports no hit.
	/// </summary>
	protected bool runtimeDisableInput = false;
	protected MUIEnabledCallback enabledCallback = null;

	// child elements
	protected List<MUIElement> childElements = new List<MUIElement>();

	// events store
	protected List<MUICallback> callbacks = new List<MUICallback>();

	// cached values
	private bool scaleDirty = true;
	/// <summary>
	/// These start true, so the first update applies scale and alpha and the first bounds read
	/// recomputes the bounds.
	/// </summary>
	private bool boundsDirty = true;
	private bool alphaDirty = true;

	// cached collision bounds
	private Rect collisionRect = new Rect();
	private Rect collisionRectNonClipped = new Rect();

	// previous values
	private float oldAlpha = 1.0f;
	/// <summary>
	/// Snapshots compared by UpdateDirty to catch direct field writes; oldParent lets editor-mode
	/// MUIUpdate detect reparenting.
	/// </summary>
	private Vector2 oldLocalScale = Vector2.one;
	private Vector2 oldAnimableScale = Vector2.one;
	private Transform oldParent = null;

	/// <summary>
	/// Maps each click handler to the wrapper made for it, so repeated AddClickCallback calls reuse
	/// one wrapper and AddCallback's Contains check blocks duplicates.
	/// </summary>
	private Dictionary<MUIClickCallback, MUICallback> clickDict = new Dictionary<MUIClickCallback, MUICallback>();
	public object customData = null;
	#endregion

#region Public Static Functions
	/// <summary>
	/// Clears only the callback lists of this element and its descendants; clickDict keeps its
	/// wrappers, so a later AddClickCallback reuses the same wrapper.
	/// </summary>
	public void ClearCallbacksRecursively()
	{
		callbacks.Clear();

		foreach(MUIElement element in childElements)
		{
			element.ClearCallbacksRecursively();
		}
	}

	/// <summary>
	/// A callback already in the list is ignored; the order of adding is the order in which DoEvent
	/// runs them.
	/// </summary>
	public void AddCallback(MUICallback callback)
	{
		if (!callbacks.Contains(callback))
		{
			callbacks.Add(callback);
		}
	}

	public void AddClickCallback(MUIClickCallback callback)
	{
		if( !clickDict.ContainsKey( callback ) )
		{
			// The wrapper always returns false, so a click handler never stops the event walk, and
			// events other than Click are ignored.
			clickDict[callback] = (elem, ev ) => {
				if (ev == MUIEvent.Click) callback(elem);
				return false;
			};
		}

		AddCallback( clickDict[callback] );
	}

	public void SetEnabledCallback(MUIEnabledCallback callback)
	{
		this.enabledCallback = callback;
	}

	/// <summary>
	/// Base hook returns true; DoEnabledEvent ignores the result.
	/// </summary>
	public virtual bool OnElementEnabled(MUIElement elem, bool on)
	{
		return true;
	}

#endregion

#region Public Member Functions
	public void RemoveCallback(MUICallback callback)
	{
		callbacks.Remove(callback);
	}

	/// <summary>
	/// Depth-first search that includes this element; children are pushed in order, so the last
	/// child is searched first. On a miss it logs and returns MUIScreen.dummyElement rather than
	/// null.
	/// </summary>
	public MUIElement FindChild(string elementName)
	{
		Stack<MUIElement> stack = new Stack<MUIElement>();
		
		stack.Push(this);
		
		while(stack.Count > 0)
		{
			MUIElement child = stack.Pop();
			
			if (child.name == elementName)
			{
				return child;
			}
			else
			{
				for (int i = 0; i < child.childElements.Count; ++i)
				{
					stack.Push(child.childElements[i]);
				}
			}
		}
		
		GeneratedPlugin.DebugLog("UI ERROR: Cannot find UI child element with name \"" + elementName + "\".");
		return MUIScreen.dummyElement;
	}

	/// <summary>
	/// Every callback receives this element as its source, even when it belongs to an ancestor. For
	/// a button inside a panel, the button's callbacks run first, then the panel's; the first true
	/// return ends the call and skips the sound.
	/// </summary>
	public virtual bool DoEvent(MUIEvent ev)
	{
		if (runtimeDisableInput) return false;

		//walk backwards through each element, testing each one, break out early if we ever return true
		for (MUIElement elem = this; elem != null; elem = elem.parentElement)
		{
			// Disabled elements in the chain are skipped, except for ListChanged events, which
			// reach their callbacks anyway.
			if (elem.enabled || ev == MUIEvent.ListChanged)
			{
				for ( int i = 0; i < elem.callbacks.Count; ++i )
				{
					var cb = elem.callbacks[i];
					bool exclusive = cb( this, ev );

					if( exclusive )
					{ 
						return true;
					}
				}
			}
		}
		
		//built-in events
		switch (ev)
		{
			
		// Reached only when no callback in the chain returned true.
		case MUIEvent.Click:
			// play sound here
			switch (soundType)
			{
			case MUISoundType.Default:
				MUISounds.instance.PlayUISound(MUISounds.instance.uiSelect, MUISystemOptions.instance.uiVolume );
				break;
			case MUISoundType.Custom:
				MUISounds.instance.PlayUISound(onClickSound, onClickSoundVolume, onClickSoundPitch );
				break;
			default:
				break;
			}
			break;
			
		case MUIEvent.MouseOver:
			// play sound here
			switch (soundType)
			{
				case MUISoundType.Default:
					MUISounds.instance.PlayUISound(MUISounds.instance.uiMouseOver, MUISystemOptions.instance.uiVolume );
					break;
				case MUISoundType.Custom:
					MUISounds.instance.PlayUISound(onMouseOverSound, onMouseOverSoundVolume, onMouseOverSoundPitch );
					break;
				default:
				break;
			}
			break;
		}
		return false;
	}
	
	/// <summary>
	/// The enabled callback runs before the virtual hook; both get this element.
	/// </summary>
	public void DoEnabledEvent(bool enabled)
	{
		if (enabledCallback != null) enabledCallback(this, enabled);
		OnElementEnabled(this, enabled);
	}

	/// <summary>
	/// Bounds are offsets from transform.position and the edges count as inside. With position
	/// (100,50) and bounds x=-10, y=-5, w=20, h=10, the box is 90..110 by 45..55, so the point
	/// (110,55) hits.
	/// </summary>
	public virtual bool Intersects(Vector2 position)
	{
		if(acceptsInput && !runtimeDisableInput)
		{
			//Find out the screen bounds we are intersecting against
			Rect screenBounds = GetScreenBounds();
			
			//Convert bounds to world coordinates
			float left = this.transform.position.x + screenBounds.x;
			float right = left + screenBounds.width;
			float bottom = this.transform.position.y + screenBounds.y;
			float top = bottom + screenBounds.height;
			
			if (position.x >= left && position.x <= right && position.y <= top && position.y >= bottom)
			{
				return true;
			}
		}
		
		return false;
	}

	public void SetLocalScale(Vector2 scale)
	{
		localScale = scale;
		
		SetDirty(MUIDirtyUpdate.Scale);
	}
	
	public void SetAnimableScale(Vector2 scale)
	{
		animableScale = scale;
		
		SetDirty(MUIDirtyUpdate.Scale);
	}
	
	/// <summary>
	/// The target size comes from the outermost MUIScreen ancestor, or from the system GUI size
	/// when there is none, truncated to int.
	/// </summary>
	public void SetMatchParentSize(bool matchParentSize)
	{
		this.matchParentSize = matchParentSize;
		
		if (matchParentSize)
		{
			Vector2 size = GetParentScreenSize();
			StretchToBounds((int)size.x, (int)size.y);
		}
		
		SetDirty(MUIDirtyUpdate.Bounds);
	}
	
	public void SetAlpha(float alpha)
	{
		this.alpha = Mathf.Clamp01(alpha);
		
		SetDirty(MUIDirtyUpdate.Alpha);
	}
	
	public virtual void SetOn(bool on)
	{
		isOn = on;
	}

	#region Public Enabled State Update Methods
	public void SetEnabled(bool enabled)
	{
		SetEnabled(enabled, false);
	}

	/// <summary>
	/// The manual flag is recorded before propagating, so enabling clears it and does not block
	/// itself, while manually disabled descendants stay off. Only this element fires
	/// DoEnabledEvent.
	/// </summary>
	public void SetEnabled(bool enabled, bool dontPropagateToChildren)
	{
		isManuallyDisabled = !enabled;

		if( dontPropagateToChildren )
			SetEnabledInternal(enabled);
		else
			SetEnabledRecursively(enabled);
		
		DoEnabledEvent(enabled);
	}

	/// <summary>
	/// Disabling always reaches the whole subtree; enabling stops at any manually disabled element.
	/// </summary>
	public virtual void SetEnabledRecursively(bool enabled)
	{
		if (enabled && isManuallyDisabled) return;

		SetEnabledInternal(enabled);
		for (int i = 0; i < childElements.Count; ++i)
		{
			if (childElements[i] != null)
				childElements[i].SetEnabledRecursively(enabled);
		}
	}
	#endregion

	public virtual void SetText(string text) {}

	public void DisableInputRecursively()
	{
		DoRecursively(x => x.runtimeDisableInput = true);
	}

	public void EnableInputRecursively()
	{
		DoRecursively(x => x.runtimeDisableInput = false);
	}
	
	/// <summary>
	/// Applies the action to this element first and then to each non-null child's subtree in order;
	/// the bool it returns is ignored.
	/// </summary>
	public void DoRecursively(System.Predicate<MUIElement> predicate)
	{
		predicate(this);
		for (int i = 0; i < childElements.Count; ++i)
		{
			if (childElements[i] != null)
				childElements[i].DoRecursively(predicate);
		}
	}
	
	public void DoDialog(MUIElement dialogElement)
	{
		MUISystem.instance.AddDialog(this, dialogElement);
	}
	
	public void UpdateOriginalPosition()
	{
		originalPosition = transform.localPosition;
	}
	
	public MUIElement GetParent()
	{
		return parentElement;
	}
	
	public MUIElement GetChild(string name)
	{
		for (int i = 0; i < childElements.Count; ++i)
		{
			if (childElements[i] != null && childElements[i].name == name)
				return childElements[i];
		}
		return null;
	}
	
	/// <summary>
	/// The loop keeps overwriting the result, so it returns the outermost MUIScreen in the chain,
	/// counting this element, not the nearest.
	/// </summary>
	public MUIScreen GetScreenParent()
	{
		MUIElement parent = this;
		MUIScreen screen = null;
		for (; parent != null; parent = parent.parentElement)
		{
			MUIScreen maybe = parent as MUIScreen;
			if (maybe != null)
				screen = maybe;
		}
		return screen;
	}
	
	public Vector2 GetParentScreenSize()
	{
		MUIScreen screenParent = GetScreenParent();
		if (screenParent != null)
		{
			return new Vector2(screenParent.boundsWidth, screenParent.boundsHeight);
		}
		return new Vector2(MUISystem.instance.guiWidth, MUISystem.instance.guiHeight);
	}

	/// <summary>
	/// Example: own (2,1) and (1,1) under a parent with (0.5,2) and (1,1) gives (1,2).
	/// </summary>
	public virtual Vector2 GetWorldScale()
	{
		Vector2 worldScale = Vector2.Scale(localScale, animableScale);

		for (MUIElement parent = parentElement; parent != null; parent = parent.parentElement)
		{
			worldScale = Vector2.Scale(Vector2.Scale(worldScale, parent.localScale), parent.animableScale);
		}
		
		return worldScale;
	}
	
	public float GetWorldAlpha()
	{
		float worldAlpha = alpha;
		
		for (MUIElement parent = parentElement; parent != null; parent = parent.parentElement)
		{
			worldAlpha *= parent.alpha;
		}
		
		return worldAlpha;
	}
	
	public int GetAnchorFlags()
	{
		return anchorFlags;
	}
	
	/// <summary>
	/// Plain vector addition, so the parent's rotation and scale are not applied.
	/// </summary>
	public Vector3 GetWorldOriginalPosition()
	{
		if (transform.parent != null)
			return transform.parent.position + originalPosition;
		return originalPosition;
	}
	
	/// <summary>
	/// SetCollisionBounds clears the dirty flag, so an UpdateCollisionBounds override that doesn't
	/// call it recomputes on every read.
	/// </summary>
	public Rect GetCollisionBounds()
	{
		if (boundsDirty)
			UpdateCollisionBounds();
		return collisionRect;
	}
	
	public Rect GetNonClippedCollisionBounds()
	{
		if (boundsDirty)
			UpdateCollisionBounds();
		return collisionRectNonClipped;
	}
	
	public Rect GetScreenBounds()
	{
		Rect bounds = GetCollisionBounds();
		Vector2 screenSize = Vector2.zero;
		// With a zero offset, the result equals the collision bounds.
		Rect screenBounds = new Rect(bounds.xMin + screenSize.x, bounds.yMin + screenSize.y, bounds.width, bounds.height);
		return screenBounds;
	}
	
	public Rect GetNonClippedScreenBounds()
	{
		Rect bounds = GetNonClippedCollisionBounds();
		Vector2 screenSize = Vector2.zero;
		Rect screenBounds = new Rect(bounds.xMin + screenSize.x, bounds.yMin + screenSize.y, bounds.width, bounds.height);
		return screenBounds;
	}
	
	public virtual Rect GetPreviewBounds()
	{
		return GetNonClippedScreenBounds();
	}
	
	//helpers
	public bool HasFlag(MUIElementFlags flag)
	{
		// True when any bit of the given flag is set, so a combined flag matches on any one of its
		// bits.
		int iflag = (int)flag;
		return (flags & iflag) != 0;
	}

	public virtual void Clip(Rect wpClippingRect)
	{
		wpClipRect = wpClippingRect;
		for (int i = 0; i < childElements.Count; ++i)
		{
			if (childElements[i] != null)
				childElements[i].Clip(wpClippingRect);
		}
	}

	public virtual void PrimeResources()
	{
		FindChildren();

		// copy position on start in editor mode
		if (Application.isPlaying == false)
			UpdateOriginalPosition();
	}

	#region Update
	/// <summary>
	/// In play mode a disabled or inactive element returns here, so its whole subtree misses the
	/// update; in editor mode every element updates.
	/// </summary>
	public virtual void MUIUpdate()
	{
		if ( Application.isPlaying )
		{
			if ( !enabled || !gameObject.active )
				return;
		}
		
		// copy position on start in editor mode
		if (Application.isPlaying == false)
			UpdateOriginalPosition();
		
		// Runs only in the editor, when the transform parent differs from the parent seen at the
		// last registration.
		if (Application.isPlaying == false && transform.parent != oldParent)
		{
			// we need to introduce anchor children in editor mode as we may actually not spawn anchor children at all
			// if no custom anchor child has been specified in the editor.
			if (transform.parent != null)
			{
				MUIElement parentElem = transform.parent.GetComponent<MUIElement>();
				if (parentElem != null)
				{
					Transform newParent = parentElem.GetAnchorChild();
					// The element is moved under the parent's anchor child when it has one. The
					// base GetAnchorChild returns null, which leaves the element under the parent.
					if (newParent != null)
						transform.parent = newParent;
				}
			}

			//unregister with old parent
			if (parentElement != null) parentElement.UnregisterChild(this);
			
			// Read while parentElement still points to the old chain, so it gives the world scale
			// under the old parent.
			Vector2 previousScale = GetWorldScale();
			
			//register with new parent
			parentElement = null;
			// RegisterWithParent searches only while parentElement is null, so clearing it first
			// forces a fresh search.
			RegisterWithParent();
			
			//scale is now different because of the new parent, so recalculate localscale so it stays the same
			Vector2 newScale = GetWorldScale();
			// Example: world scale 1 under the old parent and 2 under a new parent of scale 2
			// gives a ratio of 0.5, which halves localScale and keeps the world scale at 1.
			float changeScaleX = previousScale.x / newScale.x;
			float changeScaleY = previousScale.y / newScale.y;
			SetLocalScale(new Vector2(localScale.x * changeScaleX, localScale.y * changeScaleY));
		}
		
		UpdateDirty();
		
		for (int i = 0; i < childElements.Count; ++i)
		{
			if (childElements[i] != null)
				childElements[i].MUIUpdate();
		}
	}
	
	/// <summary>
	/// Snapshots are compared first, so direct writes raise dirty flags before the flags are
	/// consumed; each flag is cleared before its hook runs.
	/// </summary>
	protected void UpdateDirty()
	{
		if (alpha != oldAlpha)
		{
			SetAlpha(alpha);
			oldAlpha = alpha;
		}
		if (localScale != oldLocalScale)
		{
			SetLocalScale(localScale);
			oldLocalScale = localScale;
		}
		if (animableScale != oldAnimableScale)
		{
			SetAnimableScale(animableScale);
			oldAnimableScale = animableScale;
		}
		if (scaleDirty)
		{
			scaleDirty = false;
			UpdateScale();
		}
		if (alphaDirty)
		{
			alphaDirty = false;
			UpdateAlpha();
		}
	}
	#endregion
	
	/// <summary>
	/// Marks everything dirty in the whole subtree; the Bounds marks also spread up to the
	/// ancestors.
	/// </summary>
	public virtual void Refresh()
	{
		SetDirtyAll();
		
		for (int i = 0; i < childElements.Count; ++i)
		{
			if (childElements[i] != null)
				childElements[i].Refresh();
		}
	}
	#endregion
	
	#region Registration
	/// <summary>
	/// Walks up through transforms without an MUIElement; the first element found becomes the
	/// parent. With none, the element is registered as a root.
	/// </summary>
	public void RegisterWithParent()
	{
		//if we are registered with the ui system
		if (parentIsUiSystem)
		{
			MUISystem.UnregisterChildElement(this);
			parentIsUiSystem = false;
		}
		
		//set the parent
		for (Transform parent = transform.parent; parent != null; parent = parent.parent)
		{
			parentElement = parent.GetComponent<MUIElement>();
			if (parentElement != null)
			{
				parentElement.RegisterChild(this);
				// The parent's scale now applies to this element and its subtree.
				SetDirty(MUIDirtyUpdate.Scale);
				break;
			}
		}
		
		// Saved so that editor-mode MUIUpdate can detect later reparenting.
		this.oldParent = transform.parent;
		
		//if the parent is the ui system then register with it
		if (parentElement == null)
		{
			MUISystem.RegisterChildElement(this);
			parentIsUiSystem = true;
		}
	}

	protected virtual Transform GetAnchorChild()
	{
		return null;
	}

	protected void RegisterChild(MUIElement element)
	{
		if (!childElements.Contains(element))
		{
			childElements.Add(element);
			SetDirty(MUIDirtyUpdate.Bounds);
		}
	}
	
	protected void UnregisterChild(MUIElement element)
	{
		if (childElements.Remove(element))
			SetDirty(MUIDirtyUpdate.Bounds);
	}
	
	/// <summary>
	/// Registers the nearest MUIElement on each branch below this transform and does not search
	/// deeper under an element it finds.
	/// </summary>
	protected void FindChildren()
	{
		Stack<Transform> stack = new Stack<Transform>();
		
		for (int i = 0; i < transform.childCount; ++i)
		{
			stack.Push(transform.GetChild(i));
		}
		
		while (stack.Count > 0)
		{
			Transform child = stack.Pop();
			MUIElement element = child.GetComponent<MUIElement>();
			if (element != null)
			{
				element.RegisterWithParent();
			}
			else
			{
				for (int i = 0; i < child.childCount; ++i)
				{
					stack.Push(child.GetChild(i));
				}
			}
		}
	}
	#endregion
	
	#region Unity Initializers
	/// <summary>
	/// In play mode this runs setup only once and only if MUISystem is ready; in edit mode it first
	/// initializes MUISystem if needed and then reruns MUIEnable.
	/// </summary>
	protected void OnEnable()
	{
		if (Application.isPlaying)
		{
			if (!initialized && MUISystem.isInitalized)
			{
				MUIEnable();
			}
		}
		else
		{
			if (!MUISystem.isInitalized)
			{
				MUISystem.Init();
			}
			MUIEnable();
		}
	}
	
	protected virtual void Awake()
	{
		//this is for when the game is loaded from the editor and dies
		if (!initialized || Application.isPlaying == false)
		{
			if (MUISystem.isInitalized)
			{
				MUIEnable();
			}
		}
	}

	/// <summary>
	/// Fallback for elements that became active before MUISystem was initialized; it runs MUIEnable
	/// on the first frame the system is ready.
	/// </summary>
	public virtual void Update()
	{
		if( !initialized && MUISystem.isInitalized )
		{
			MUIEnable();
		}
	}
	
	//Take no parameters because Unity uses the "OnEnable" name (could have through execution order)
	protected virtual void MUIEnable()
	{

		// In edit mode setup runs again on each call, which refreshes originalPosition and the
		// registrations.
		if (initialized && Application.isPlaying) return;
		
		// Screen elements go on the layer named Hud; world elements keep their own layer.
		if (isWorldElement == false)
		{
			gameObject.layer = LayerMask.NameToLayer( "Hud" );
		}
		
		if (Application.isPlaying == false)
		{
			originalPosition = transform.localPosition;
		}
		
		initialized = true;
		
		constructed = true;
		// Child registration runs before this element registers with its own parent.
		FindChildren();
		
		SetDirtyAll();
		MUISystem.RegisterElement(this);
		RegisterWithParent();
	}
	
	
	/// <summary>
	/// Removes this element from its parent's child list, which also marks the parent's bounds
	/// dirty.
	/// </summary>
	protected virtual void OnDestroy()
	{
		//unregistering
		if (parentElement != null)
		{
			parentElement.UnregisterChild(this);
			parentElement = null;
		}
	}
	#endregion
	
	/// <summary>
	/// The scale is multiplied by target over current size: a width of 50 stretched to 100 doubles
	/// localScale.x.
	/// </summary>
	public virtual void StretchToBounds(int width, int height)
	{
		Rect bounds = GetCollisionBounds();
		float changeScaleX = width / bounds.width;
		float changeScaleY = height / bounds.height;
		SetLocalScale(new Vector2(localScale.x * changeScaleX, localScale.y * changeScaleY));
	}

	#region Setters Meant For Subclasses To Use
	/// <summary>
	/// This is the only place that clears boundsDirty.
	/// </summary>
	protected void SetCollisionBounds(Rect collRect, Rect nonClippedCollRect)
	{
		boundsDirty = false;
		collisionRect = collRect;
		collisionRectNonClipped = nonClippedCollRect;
	}
	
	/// <summary>
	/// Sets both the component and its GameObject, then tells MUISystem about the new state.
	/// </summary>
	protected virtual void SetEnabledInternal(bool enabled)
	{ 
		this.enabled = enabled;
		this.gameObject.active = enabled;
		MUISystem.UpdateElementEnabledState(this);
	}
	#endregion
	
	#region Dirty State Update Methods
	/// <summary>
	/// Base element has no size; subclasses override this to report real bounds.
	/// </summary>
	protected virtual void UpdateCollisionBounds()
	{
		Rect rectZero = new Rect(0, 0, 0, 0);
		SetCollisionBounds(rectZero, rectZero);
	}

	protected virtual void UpdateScale() { }
	
	protected virtual void UpdateAlpha() { }
	
	protected void SetDirtyAll()
	{
		SetDirty(MUIDirtyUpdate.Bounds);
		SetDirty(MUIDirtyUpdate.Scale);
		SetDirty(MUIDirtyUpdate.Alpha);
	}
	
	protected void SetDirty(MUIDirtyUpdate dirtyElement)
	{
		switch (dirtyElement)
		{
		// A parent's scale feeds into every descendant's world scale.
		case MUIDirtyUpdate.Scale:
			scaleDirty = true;
			for (int i = 0; i < childElements.Count; ++i)
			{
				if (childElements[i] != null)
				childElements[i].SetDirty(MUIDirtyUpdate.Scale);
			}
			break;
			
		// A child's bounds may change its parent's bounds, so the flag travels up to the root.
		case MUIDirtyUpdate.Bounds:
			boundsDirty = true;
			if (parentElement != null)
			parentElement.SetDirty(MUIDirtyUpdate.Bounds);
			break;
			
		case MUIDirtyUpdate.Alpha:
			alphaDirty = true;
			for (int i = 0; i < childElements.Count; ++i)
			{
				if (childElements[i] != null)
				childElements[i].SetDirty(MUIDirtyUpdate.Alpha);
			}
			break;
		}
	}
	#endregion
}
