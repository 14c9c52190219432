using System;
using System.Collections.Generic;
using UnityEngine;

// NOTE: Contents of this list are expected to be sorted horizontally or vertically at x or y zero offsets.
[ExecuteInEditMode]
public class MUIList : MUIElement
{
	[HideInInspector]
	public Transform	listElement;			// The element which will be generated for every list item
	[HideInInspector]
	public ListType		type;					// List type
	[HideInInspector]
	public int			numElements;			// The number of instances of the list element that should be generated
	[HideInInspector]
	public float		elementSpacing;			// The spacing between every list element
	[HideInInspector]
	public int			clippingWidth;			// The clipping area of the list - width
	[HideInInspector]
	public int			clippingHeight;			// The clipping area of the list - height
	[HideInInspector]
	public VertClipType	verticalClipStart = VertClipType.Top;	// When vertically stacking list items, clip from the top or bottom?
	[HideInInspector]
	public HorzClipType	horizontalClipStart;	// When horizontally stacking list items, clip from the left or right?
	[HideInInspector]
	public MUISlider	slider;					// An optional slider component which should represent the scroll rate
	[HideInInspector]
	public bool			useMomentumScroller;	// If true, children will lose input as the user scrolls the List

	private int offsetX;
	private int offsetY;

	private Transform		oldListElement;
	private ListType		oldType;
	private int				oldNumElements;
	private float			oldElementSpacing;
	private int				oldClippingWidth;
	private int				oldClippingHeight;
	private VertClipType	oldVerticalClipStart;
	private HorzClipType	oldHorizontalClipStart;
	private int				oldOffsetX;
	private int				oldOffsetY;

	private Transform		elementParent;
	private Transform		customElementParent;
	private int				curScrollOffset;
	private int				maxScrollOffset;

	private float			totalElementWidth;
	private float			totalElementHeight;

	// The scroll listener will get the current value stored here until this value is different from the current.
	// This could be the case if the list is scrolled to an extreme then it's clipping area is made larger in a later
	// frame, which could cause the scroll position still to be extreme.
	private float			storedPct;		

	private Transform[]		instantiatedListElements 	= new Transform[0];
	private MUIElement[]	instantiatedListMUIElements = new MUIElement[0];
	private List<MUIElement>dynamicElements = new List<MUIElement>();
	private List<MUIElement> allSubElements = new List<MUIElement>();

	//======================================================
	// PUBLIC METHODS
	//======================================================

	public float GetScrollValue()
	{
		// With nothing to scroll the stored percentage is ignored, so a stale value left from a
		// larger list reads as 0.
		if( maxScrollOffset == 0 )
			return 0.0f;
		// May lie outside 0..1 while the scroller overshoots an edge; SetScrollValue stores it
		// unclamped.
		return storedPct;
	}

	public float GetMaxScrollOffset()
	{
		return this.maxScrollOffset;
	}

	public float GetPageSize()
	{
		return type == ListType.Horizontal ? this.clippingWidth : this.clippingHeight;
	}

	public float GetTotalSize()
	{
		return type == ListType.Horizontal ? this.totalElementWidth : this.totalElementHeight;
	}

	/// <summary>
	/// Page boundaries are shifted back by half a page, so an offset counts as the next page once
	/// it passes that page's midpoint. Example: page size 200 gives ranges -100..100, 100..300, so
	/// an offset of 150 is page 1.
	/// </summary>
	public int GetCurrentPage()
	{
		float listLength = GetTotalSize();
		if( listLength <= 0.0f || GetPageSize() <= 0.0f )
			return 0;
		
		// Converts the stored percentage back to pixels; with maxScrollOffset 0 this is always 0
		// and page 0 is returned.
		float curOffset = GetScrollValue() * maxScrollOffset;
		// The first page might be a cut-off page, even if it's position is at zero
		
		int curPage = 0;
		for( float curElementOffset = -GetPageSize()/2.0f; curElementOffset < listLength; curElementOffset += GetPageSize() )
		{
			float minVal = curElementOffset;
			float maxVal = Mathf.Min( curElementOffset + GetPageSize(), listLength );
			
			if( curOffset >= minVal && curOffset < maxVal )
				return curPage;
			
			curPage++;
		}
		// Reached when the offset lies past the list length, such as during an overshoot, and then
		// reports page 0 rather than the last page.
		return 0;
	}

	/// <summary>
	/// Pages start on exact multiples of the page size, so offset 150 with page size 200 is page 0.
	/// The scroller uses this one for page snapping.
	/// </summary>
	public int GetCurrentPage_Internal()
	{
		float listLength = GetTotalSize();
		if( listLength <= 0.0f || GetPageSize() <= 0.0f )
			return 0;
		
		float curOffset = GetScrollValue() * maxScrollOffset;
		// NOTE: Unlike the method above, this method starts at zero, not -pagesize/2
		
		int curPage = 0;
		for( float curElementOffset = 0.0f; curElementOffset < listLength; curElementOffset += GetPageSize() )
		{
			float minVal = curElementOffset;
			float maxVal = Mathf.Min( curElementOffset + GetPageSize(), listLength );
			
			if( curOffset >= minVal && curOffset < maxVal )
				return curPage;
			
			curPage++;
		}
		return 0;
	}
	
	/// <summary>
	/// Floor plus one always counts an extra page, even when the length is an exact multiple.
	/// Example: 400 / 200 gives 3. Only the question of one page versus several is dependable.
	/// </summary>
	public int GetTotalNumPages()
	{
		float listLength = GetTotalSize();
		if( listLength <= 0.0f || GetPageSize() <= 0.0f )
			return 1;
		
		// NOTE: This returns an approximation of the total pages, because we don't know exactly which child
		// element starts each new page, but it should work well enough for determining whether there is a single
		// page or several.
		float fTotalNumPages = GetTotalSize() / GetPageSize();
		int iTotalNumPages = Mathf.FloorToInt(fTotalNumPages);
		return iTotalNumPages+1;
	}

	public int GetDynamicLength()
	{
		return dynamicElements.Count;
	}

	// Get a custom list element which was added after creation of the list
	public MUIElement GetDynamicElement( int index )
	{
		return dynamicElements[index];
	}

	/// <summary>
	/// Out-of-range or destroyed entries return the shared dummy element instead of null, so
	/// callers can chain calls without checking.
	/// </summary>
	public MUIElement GetElement( int idx )
	{
		bool bNullCheck = false;
		if (idx < 0 || idx >= instantiatedListMUIElements.Length)
			bNullCheck = true;
		if (!bNullCheck && instantiatedListMUIElements[idx] == null)
			bNullCheck = true;
		if (bNullCheck)
		{
			GeneratedPlugin.DebugLogWarning("UI ERROR: List element with index \"" + idx + "\" not found.");
			return MUIScreen.dummyElement;
		}
		return instantiatedListMUIElements[idx];
	}

	public override Rect GetPreviewBounds()
	{
		return this.GetCollisionBounds();
	}

	public void SetScrollValue( float pct )
	{
		SetScrollValue( pct, false );
	}

	/// <summary>
	/// Only whole-pixel changes reposition the list, but the raw percentage is kept either way so
	/// small drags build up across frames. Example: maxScrollOffset 300 and pct 0.5 give offset
	/// 150.
	/// </summary>
	public void SetScrollValue( float pct, bool sendDragEvent )
	{
		storedPct = pct;
		int newScrollOffset = Mathf.FloorToInt(maxScrollOffset * pct);
		if( newScrollOffset != curScrollOffset )
		{
			curScrollOffset = newScrollOffset;
			
			if( sendDragEvent )
			{
				DoEvent( MUIEvent.Drag );
			}
			
			UpdatePosition();
			UpdateClipping();
		}
	}
	
	/// <summary>
	/// Needs Init to have run first, because the entry is parented under the runtime container. The
	/// object is reparented before registering so it registers with this list.
	/// </summary>
	public void AddListElement( GameObject newListElement )
	{
		MUIElement elementSO = newListElement.GetComponent<MUIElement>();
		if( elementSO == null )
		{
			GeneratedPlugin.DebugLogWarning("UI ERROR: List elements need to have a MUIElement component attached!");
			return;
		}
		
		if( customElementParent == null )
		{
			GeneratedPlugin.DebugLogWarning("UI ERROR: Cannot add list element " + elementSO.name + ". List not initialized.");
			return;
		}
		
		elementSO.transform.parent = customElementParent;
		dynamicElements.Add( elementSO );
		
		elementSO.RegisterWithParent();
		
		// Runtime entries are laid out first so the bounds marked dirty next include their new
		// positions.
		UpdateCustomElementPositions();
		SetDirty( MUIDirtyUpdate.Bounds );
		UpdatePosition();
		UpdateClipping();
	}

	/// <summary>
	/// Destroy is deferred until the end of the frame, so the destroyed objects stay under the
	/// runtime container during this frame's position update.
	/// </summary>
	public void Clear()
	{
		foreach (MUIElement dynamicElement in this.dynamicElements)
		{
			if (dynamicElement == null)
			{
				continue;
			}
			UnityEngine.Object.Destroy(dynamicElement.gameObject);
		}
		this.dynamicElements.Clear();
		this.UpdatePosition();
		this.UpdateClipping();
	}
	
	public void DisableChildInput()
	{
		for( int i = 0; i < this.childElements.Count; i++ )
		{
			childElements[i].DisableInputRecursively();
		}
	}
	
	public void EnableChildInput()
	{
		for( int i = 0; i < this.childElements.Count; i++ )
		{
			childElements[i].EnableInputRecursively();
		}
	}
	
	/// <summary>
	/// Order matters: Init creates the containers, UpdateList rebuilds the template copies, and
	/// positions are set before the base refresh so clipping sees the final layout.
	/// </summary>
	public override void Refresh()
	{
		this.Init();
		this.UpdateList();
		this.UpdatePosition();
		base.Refresh();
		this.UpdateClipping();
	}
	
	//======================================================
	// ENGINE API
	//======================================================

	public override void MUIUpdate()
	{
		// If enabled and this game object is active
		if( Application.isPlaying && (!base.enabled || !base.gameObject.active) )
		{
			return;
		}
		
		// Technically not necessary since every actual function calls "Init"
		if( !initialized )
		{
			MUIEnable();
		}
		
		// bListChanged forces a full rebuild of the template copies, while the other changes only
		// reposition and recompute the bounds.
		bool bListChanged = false;
		bool bPosChanged = false;
		
		if( listElement != oldListElement )
		{
			bListChanged = true;
			bPosChanged = true;
			oldListElement = listElement;
		}
		
		if( numElements != oldNumElements )
		{
			bListChanged = true;
			bPosChanged = true;
			oldNumElements = numElements;
		}
		
		bool bDirty = false;
		if( type != oldType )
		{
			bPosChanged = true;
			bDirty = true;
			oldType = type;
		}
		if( elementSpacing != oldElementSpacing )
		{
			bPosChanged = true;
			bDirty = true;
			oldElementSpacing = elementSpacing;
		}
		if( clippingWidth != oldClippingWidth )
		{
			bPosChanged = true;
			bDirty = true;
			oldClippingWidth = clippingWidth;
		}
		if( clippingHeight != oldClippingHeight )
		{
			bPosChanged = true;
			bDirty = true;
			oldClippingHeight = clippingHeight;
		}
		if( horizontalClipStart != oldHorizontalClipStart )
		{
			bPosChanged = true;
			bDirty = true;
			oldHorizontalClipStart = horizontalClipStart;
		}
		if( verticalClipStart != oldVerticalClipStart )
		{
			bPosChanged = true;
			bDirty = true;
			oldVerticalClipStart = verticalClipStart;
		}
		if( offsetX != oldOffsetX )
		{
			bPosChanged = true;
			bDirty = true;
			oldOffsetX = offsetX;
		}
		if( offsetY != oldOffsetY )
		{
			bPosChanged = true;
			bDirty = true;
			oldOffsetY = offsetY;
		}
		
		if( bListChanged )
		{
			UpdateList();
		}
		
		if( bPosChanged )
		{
			UpdatePosition();
			if( bDirty || bListChanged )
				SetDirty( MUIDirtyUpdate.Bounds );
			UpdateClipping();
		}
		else if( bDirty || bListChanged )
		{
			SetDirty( MUIDirtyUpdate.Bounds );
		}
		
		base.MUIUpdate();
	}
	
	/// <summary>
	/// In play mode this runs once. In the editor it runs again every time, so containers and
	/// children added by hand are picked up.
	/// </summary>
	protected override void MUIEnable()
	{
		if( initialized && Application.isPlaying )
			return;
		Init();
		base.MUIEnable();
	}

	/// <summary>
	/// Runtime entries sit under their own container, and anchoring uses that container.
	/// </summary>
	protected override Transform GetAnchorChild()
	{
		if( this.customElementParent == null )
		{
			return null;
		}
		return this.customElementParent.transform;
	}
	
	public override void StretchToBounds(int width, int height)
	{
		this.clippingWidth = width;
		this.clippingHeight = height;
		// The list's origin is its top-left corner, so it is moved half a size left and up to
		// cover bounds centred on the parent.
		this.transform.localPosition = new Vector3(-width * 0.5f, height * 0.5f, this.transform.localPosition.z);
		this.UpdateOriginalPosition();
		// For all children which want to match parent size, StretchToBounds
		for( int i = 0; i < this.dynamicElements.Count; ++i )
		{
			if( this.dynamicElements[i].matchParentSize )
			{
				this.dynamicElements[i].StretchToBounds(width, height);
			}
		}
		this.UpdateCustomElementPositions();
		SetDirty( MUIDirtyUpdate.Bounds );
	}
	
	//======================================================
	// MONOBEHAVIOUR METHODS
	//======================================================
	void Start()
	{
		this.Init();
	}

	//======================================================
	// PRIVATE METHODS
	//======================================================
	
	// Ensure this class has references to all components it needs for execution
	private void Init()
	{
		// Add the list element parent under root game object if need be
		if( elementParent == null )
		{
			elementParent = transform.FindChild( "uiListElements" );
			if( elementParent == null )
			{
				GameObject newObj = new GameObject( "uiListElements" );
				elementParent = newObj.transform;
				elementParent.parent = transform;
				elementParent.transform.localPosition = Vector3.zero;
			}
		}
		
		// Add the custom element parent
		if( customElementParent == null )
		{
			customElementParent = elementParent.FindChild( "uiRuntimeListElements" );
			if( customElementParent == null )
			{
				GameObject newObj = new GameObject( "uiRuntimeListElements" );
				customElementParent = newObj.transform;
				customElementParent.parent = elementParent;
				customElementParent.transform.localPosition = Vector3.zero;
			}
		}
		
		// Store any custom children into the system
		if( customElementParent != null )
		{
			for( int i = 0; i < customElementParent.childCount; ++i )
			{
				Transform childTransform = customElementParent.GetChild( i );
				MUIElement childComp = (MUIElement)childTransform.GetComponent( typeof( MUIElement ) );
				// The Contains check stops children already registered from being added twice when
				// Init runs again.
				if( childComp != null && !this.dynamicElements.Contains(childComp) )
				{
					AddListElement( childTransform.gameObject );
				}
			}
		}
		
		this.UpdateCollisionBounds();
	}
	
	/// <summary>
	/// Destroys every child of the element container except the runtime container, so runtime
	/// entries survive a rebuild.
	/// </summary>
	private void UpdateList()
	{
		// Delete current list elements so we can rebuild from scratch
		int curChildCount = elementParent != null ? elementParent.childCount : 0;
		// Children are copied to an array first because destroying them while indexing by child
		// position would skip some.
		Transform[] emptyList = new Transform[curChildCount];
		for( int i = 0; i < curChildCount; i++ )
		{
			emptyList[i] = elementParent.GetChild(i);
		}
		
		for( int i = 0; i < curChildCount; i++ )
		{
			// Don't destroy the custom runtime element container
			if( emptyList[i].gameObject.name != "uiRuntimeListElements" )
				DestroyImmediate( emptyList[i].gameObject, true );
		}
		allSubElements.Clear();
		
		if( listElement == null )
		{
			instantiatedListElements = new Transform[0];
			instantiatedListMUIElements = new MUIElement[0];
			return;
		}
		
		// Instantiate a new list
		Transform[] newList 	= new Transform[numElements];
		instantiatedListMUIElements = new MUIElement[numElements];
		for( int i = 0; i < numElements; i++ )
		{
			// Sort the numbers
			string strNum = "uiListElem" + i.ToString("000");
			
			Transform newElement = (Transform)Transform.Instantiate( listElement );
			newElement.name = strNum;
			newElement.parent = this.elementParent;
			newList[i] = newElement;
			allSubElements.AddRange( Util.GetAllComponents<MUIElement>( newList[i] ) );
			this.instantiatedListMUIElements[i] = newList[i].GetComponent<MUIElement>();
		}
		
		this.FindChildren();
		
		// With momentum scrolling, sub-elements ignore input once a drag starts, so a drag over a
		// button scrolls the list instead of pressing the button.
		if( useMomentumScroller )
		{
			for( int i = 0; i < allSubElements.Count; i++ )
			{
				allSubElements[i].ignoreInputOnMouseDrag = true;
			}
		}
		else
		{
			for( int i = 0; i < allSubElements.Count; i++ )
			{
				allSubElements[i].ignoreInputOnMouseDrag = false;
			}
		}
		
		instantiatedListElements = newList;
	}
	
	/// <summary>
	/// Template copies are laid out one spacing apart and runtime entries follow in a container
	/// placed after the last one. curDir flips the scroll direction when clipping starts from the
	/// right or the top.
	/// </summary>
	private void UpdatePosition()
	{
		float curDir = 1.0f;
		if( type == ListType.Horizontal )
		{
			if( horizontalClipStart == HorzClipType.Right )
				curDir = -1.0f;
		}
		else if( verticalClipStart == VertClipType.Top )
		{
			curDir = -1.0f;
		}
		
		float curOffset = 0.0f;
		for( int i = 0; i < instantiatedListElements.Length; i++ )
		{
			// Get the element extents, to adjust the positions back as well
			MUIElement theElement = this.GetElement( i );
			Vector2 LeadingCenter = Vector2.zero;	// Center of current element, but off to the side
			if( theElement != null )
			{
				Rect r = theElement.GetNonClippedCollisionBounds();
				// Elements are centred, so half of each size is added to put the element's
				// top-left corner at the slot. The negative height moves it downward.
				Vector2 extents = new Vector2( r.width * 0.5f, -r.height * 0.5f );
				LeadingCenter = extents;
			}
			
			if( type == ListType.Horizontal )
			{
				instantiatedListElements[i].localPosition = new Vector3( -curScrollOffset*curDir + curOffset + this.offsetX + LeadingCenter.x, this.offsetY + LeadingCenter.y, 1.0f );
				curOffset += elementSpacing;
			}
			else
			{
				instantiatedListElements[i].localPosition = new Vector3( this.offsetX + LeadingCenter.x, -curScrollOffset*curDir + curOffset + this.offsetY + LeadingCenter.y, 1.0f );
				curOffset -= elementSpacing;
			}
		}
		
		if( customElementParent != null )
		{
			if( type == ListType.Horizontal )
			{
				customElementParent.localPosition = new Vector3( -curScrollOffset*curDir + curOffset + this.offsetX, this.offsetY, 1.0f );
			}
			else
			{
				customElementParent.localPosition = new Vector3( this.offsetX, -curScrollOffset*curDir + curOffset + this.offsetY, 1.0f );
			}
		}
		
		// Re-records the resting position of every sub-element after the move.
		for( int i = 0; i < allSubElements.Count; i++ )
		{
			if( allSubElements[i] != null )
				allSubElements[i].UpdateOriginalPosition();
		}
	}
	
	private void UpdateClipping()
	{
	}

	/// <summary>
	/// Runtime entries are packed edge to edge by their measured bounds rather than elementSpacing.
	/// Example: widths 100 then 60 put the second centre 50 + 30 = 80 past the first.
	/// </summary>
	private void UpdateCustomElementPositions()
	{
		for( int i = 0; i < dynamicElements.Count; i++ )
		{
			MUIElement curChild = dynamicElements[i];
			Rect r = curChild.GetNonClippedCollisionBounds();
			Vector2 mid = new Vector2( r.width * 0.5f, r.height * 0.5f );
			Vector2 leadingCenter = new Vector2( r.width * 0.5f, -r.height * 0.5f );
			
			// Update positions
			if( i == 0 )
			{
				curChild.transform.localPosition = leadingCenter;
			}
			else
			{
				int prevIdx = i-1;
				Vector3 prevLocalPos = dynamicElements[prevIdx].transform.localPosition;
				Rect preR = dynamicElements[prevIdx].GetNonClippedCollisionBounds();
				
				Vector3 curLocalPos = new Vector3();
				if( type == ListType.Horizontal )
				{
					curLocalPos.y = prevLocalPos.y;
					curLocalPos.z = prevLocalPos.z;
					curLocalPos.x = prevLocalPos.x + preR.width*0.5f + mid.x;
				}
				else
				{
					curLocalPos.x = prevLocalPos.x;
					curLocalPos.z = prevLocalPos.z;
					curLocalPos.y = prevLocalPos.y - preR.height*0.5f - mid.y;
				}
				
				curChild.transform.localPosition = curLocalPos;
			}
			
			curChild.UpdateOriginalPosition();
		}
	}
	
	/// <summary>
	/// The collision rect is the clipping area, and the unclipped union of the children sets the
	/// scrollable size. maxScrollOffset is the size beyond one clipping area, never below 0.
	/// </summary>
	protected override void UpdateCollisionBounds()
	{
		Rect bounds;
		if( this.elementParent == null )
		{
			bounds = new Rect( 0,0, clippingWidth, clippingHeight );
			SetCollisionBounds( bounds, bounds );
			maxScrollOffset = 0;
			return;
		}
		
		// Furthest offsets of the clipped list elements
		float minClippedX = float.MaxValue;
		float maxClippedX = float.MinValue;
		float minClippedY = float.MaxValue;
		float maxClippedY = float.MinValue;
		
		// Furthest offsets of non-clipped list elements
		float minUnClippedX = float.MaxValue;
		float maxUnClippedX = float.MinValue;
		float minUnClippedY = float.MaxValue;
		float maxUnClippedY = float.MinValue;
		
		Vector3 parentPosition = this.elementParent.position;
		
		// NOTE: The clipped areas are measured by element's bounding box including its current scale,
		// but the list preview geometry bounds are measured by the element's original (non-stretched) bounding box.
		// This is because stretched list elements increase the size of the list when behaving vertically/horizontally,
		// and it's preview geometry would therefore draw outside the clipping area (bad).
		for( int i = 0; i < this.childElements.Count; i++ )
		{
			if( this.childElements[i] == null ) 
				continue;
			
			Rect elementBounds = this.childElements[i].GetScreenBounds();
			Vector3 curOffset = this.childElements[i].transform.position;
			minClippedX = Mathf.Min( minClippedX, curOffset.x + elementBounds.xMin - parentPosition.x );
			minClippedY = Mathf.Min( minClippedY, curOffset.y + elementBounds.yMin - parentPosition.y );
			maxClippedX = Mathf.Max( maxClippedX, curOffset.x + elementBounds.xMax - parentPosition.x );
			maxClippedY = Mathf.Max( maxClippedY, curOffset.y + elementBounds.yMax - parentPosition.y );
			
			Rect nonClippedElementBounds = this.childElements[i].GetNonClippedScreenBounds();
			minUnClippedX = Mathf.Min( minUnClippedX, curOffset.x + nonClippedElementBounds.xMin - parentPosition.x );
			minUnClippedY = Mathf.Min( minUnClippedY, curOffset.y + nonClippedElementBounds.yMin - parentPosition.y );
			maxUnClippedX = Mathf.Max( maxUnClippedX, curOffset.x + nonClippedElementBounds.xMax - parentPosition.x );
			maxUnClippedY = Mathf.Max( maxUnClippedY, curOffset.y + nonClippedElementBounds.yMax - parentPosition.y );
		}
		
		// With no children the Min and Max seeds stay at float extremes, so everything is reset to
		// zero to avoid huge bounds.
		if (this.childElements.Count == 0)
		{
			minClippedX = minClippedY = maxClippedX = maxClippedY = 0.0f;
			minUnClippedX = minUnClippedY = maxUnClippedX = maxUnClippedY = 0.0f;
		}
		
		Rect totalListBounds = new Rect(0, -(maxUnClippedY-minUnClippedY), maxUnClippedX - minUnClippedX, (maxUnClippedY - minUnClippedY));

		// Store how far this list can be scrolled
		this.totalElementWidth = Mathf.Max(this.clippingWidth, totalListBounds.width);
		this.totalElementHeight = Mathf.Max (this.clippingHeight, totalListBounds.height);
		
		// A clip size of 0 means no clipping, so the whole content size is used.
		float collisionW = clippingWidth>0 ? clippingWidth : totalElementWidth;
		float collisionH = clippingHeight>0 ? clippingHeight : totalElementHeight;
		
		minClippedY = -collisionH;
		if( verticalClipStart == VertClipType.Top )
		{
			minClippedY = -this.totalElementHeight;
		}
		
		minClippedX = 0.0f;
		if( horizontalClipStart == HorzClipType.Right )
		{
			minClippedX = this.totalElementWidth - collisionW;
		}
		
		bounds = new Rect(minClippedX, minClippedY, collisionW, collisionH );
		
		SetCollisionBounds( bounds, totalListBounds );
		if( type == ListType.Horizontal )
		{
			maxScrollOffset = Mathf.FloorToInt( Mathf.Abs( Mathf.Max( 0.0f, totalElementWidth - collisionW ) ) );
		}
		else
		{
			maxScrollOffset = Mathf.FloorToInt( Mathf.Abs( Mathf.Max( 0.0f, totalElementHeight - collisionH ) ) );
		}

		this.UpdateSlider();
	}

	/// <summary>
	/// The slider handle's size shows the visible fraction, for example 300 / 1200 = 0.25, but
	/// never less than minimumScale.
	/// </summary>
	private void UpdateSlider()
	{
		if( this.slider != null && this.slider.scaleWithContent )
		{
			float collisionW = clippingWidth>0 ? clippingWidth : totalElementWidth;
			float collisionH = clippingHeight>0 ? clippingHeight : totalElementHeight;
			float curScale = 1.0f;
			if( type == ListType.Horizontal )
			{
				curScale = Mathf.Max( this.slider.minimumScale, collisionW/this.totalElementWidth );
				this.slider.SetContentScale(new Vector2(curScale, 1.0f));
			}
			else
			{
				curScale = Mathf.Max( this.slider.minimumScale, collisionH/this.totalElementHeight );
				this.slider.SetContentScale(new Vector2(1.0f, curScale));
			}
		}
	}
}
