using UnityEngine;

/// <summary>
/// Drives a MUIList, or a MUISlider on the same object, from pointer drags. Lists keep momentum and
/// can overshoot their edges, while sliders follow the pointer directly and are clamped.
/// </summary>
public class MUIListScroller : MonoBehaviour {
	public float scrollDamping = 1.0f;
	public float overTheEdgeDamping = 40.0f;
	public bool invertScroll = false;
	public float minimumStartMovingSpeed = 0.05f;
	public int SmoothingFrames = 5;
	public bool scrollByPage = false;
	
	MUIElement watchedElement;
	
	float scrollPos = 0.0f;
	float scrollVel = 0.0f;
	bool mouseDownOnElement = false;
	bool touchLastFrame = false;
	int	 touchLastFrameIdx = 0;
	Vector2 lastMouseDownPosition = Vector2.zero;
	bool isDragging = false;
	bool hasSettled = true;
	int lastPage = 0;
	
	// Update is called once per frame
	void Update () {
		// The component is looked up once. Finding a list sends a settled event straight away so
		// listeners start from a known state.
		if( watchedElement == null )
		{
			watchedElement = GetComponent<MUIList>();
			if( watchedElement != null)
			{
				watchedElement.DoEvent( MUIEvent.MomentumScrollSettled );
			}
			
			if( watchedElement == null )
			{
				watchedElement = GetComponent<MUISlider>();
			}
		}
		
		if( watchedElement == null )
		{
			return;
		}
		
		Vector2 rawMousePosition = MUISystem.instance.ScreenToGUIPoint(InputEx.mousePosition);
		
		mouseDownOnElement = false;
		MUISlider sliderSO = null;
		MUIList listSO = watchedElement as MUIList;
		if( listSO != null )
		{
			sliderSO = listSO.slider;
		}
		else 
		{
			sliderSO = watchedElement as MUISlider;
		}
		
		bool isSlider = sliderSO != null;
		
		// depending on whether we're dealing with a list or a slider, determine whether the player is dragging the 
		// content on the horizontal or vertical axis
		float mousePosition = 0.0f;
		if( isSlider )
		{
			mousePosition = 
				(sliderSO.direction == MUISlideDirection.Left || sliderSO.direction == MUISlideDirection.Right) ? 
				rawMousePosition.x : rawMousePosition.y ;
		}
		else 
		{
			mousePosition = (listSO.type == ListType.Horizontal) ? 
				rawMousePosition.x : rawMousePosition.y;
		}
		
		// DETERMINE WHETHER THIS VIEW/SLIDER IS BEING CLICKED
		int mouseButtonDown = 0;
		// Checks the first five pointer slots. The last slot holding the element wins, although
		// break only leaves the inner loop.
		for( int i = 0; i < 5; i++ )
		{
			MUISystem.MUIMouseInfo curMouseInfo = MUISystem.instance.mouseInfo[i];
			for( int j = 0; j < curMouseInfo.allMouseDownElements.Count; j++ )
			{
				if( isSlider )
				{
					if( MUISystem.instance.mouseInfo[i].allMouseDownElements[j] == 
						sliderSO )
					{
						mouseButtonDown = i;
						mouseDownOnElement = true;
						break;
					}
				}
				else 
				{
					if( MUISystem.instance.mouseInfo[i].allMouseDownElements[j] == 
						watchedElement )
					{
						mouseButtonDown = i;
						mouseDownOnElement = true;
						break;
					}
				}
			}
		}

		// Update the position of the view
		if( !isSlider )
		{
			float curDir = 1.0f;
			if( listSO.type == ListType.Horizontal )
			{
				if( listSO.horizontalClipStart == HorzClipType.Right )
					curDir = -1.0f;
				else
					curDir = 1.0f;
			}
			else if( listSO.verticalClipStart == VertClipType.Top )
			{
				curDir = -1.0f;
			}
			else
			{
				curDir = 1.0f;
			}

			curDir *= invertScroll ? -1.0f : 1.0f;
			
			float curScrollPct = listSO.GetScrollValue();
			// On the first frame of a press, the anchor is reset so the drag does not jump by the
			// pointer movement made before the press.
			if( mouseDownOnElement )
			{
				if( !touchLastFrame )
				{
					scrollPos = mousePosition;
					scrollVel = 0.0f;
				}
				
				if( !touchLastFrame )
				{
					lastMouseDownPosition = rawMousePosition;
				}
				
				float mouseDownDistance = Vector3.Distance(lastMouseDownPosition, rawMousePosition );
				// Child input is turned off only after more than one pixel of movement, so a plain
				// tap still reaches the child elements.
				if( !isDragging && mouseDownDistance > 1.0f )
				{
					isDragging = true;
					listSO.DisableChildInput();	
				}
				
				touchLastFrame = true;
				touchLastFrameIdx = mouseButtonDown;
				
				if( scrollByPage )
					lastPage = listSO.GetCurrentPage_Internal();
				
				// While the user is touching, figure out the ratio of scroll to mouse pixel movement
				float scrollAmt = curDir * (mousePosition - scrollPos);
				
				// If scrolling over the edge of the view, halve the scroll amount
				if( curScrollPct < 0.0f || curScrollPct > 1.0f )
				{
					scrollAmt *= 0.5f;
				}
				
				float maxScrollOffset = listSO.GetMaxScrollOffset();
				if( maxScrollOffset > 0.0f )
				{
	 				float newScrollVal = listSO.GetScrollValue() + -scrollAmt / maxScrollOffset;
					// Velocity is an exponential average of the per-second pointer speed over
					// about SmoothingFrames frames.
					scrollVel = scrollAmt / Time.deltaTime + scrollVel * ((SmoothingFrames-1.0f) / SmoothingFrames);

					if( scrollByPage )
					{
						// With page snapping, a press that does not move clears the velocity so
						// release snaps to the nearer page edge.
						if( Mathf.Abs(mousePosition - scrollPos) < 1.0f )
						{
							scrollVel = 0.0f;
						}
						else
						{
							hasSettled = false;
						}
					}
					listSO.SetScrollValue( newScrollVal );
				}
				else
				{
					listSO.SetScrollValue( 0.0f );
				}
			}
			else
			{
				if( isDragging )
				{
					isDragging = false;
					listSO.EnableChildInput();
				}
				
				touchLastFrame = false;
				float damping = scrollDamping;
				
				// If overflowing the edge of the list, use a separate damping value to "snap" the list into
				// the normal scroll offsets
				if( curScrollPct < 0.0f || curScrollPct > 1.0f )
				{
					damping = overTheEdgeDamping;
				}
				int screenDim = (listSO.type == ListType.Horizontal) ? MUISystem.instance.guiWidth : MUISystem.instance.guiHeight;
				
				// Deceleration is scaled by screen size and frame time, so the same damping feels
				// the same at any resolution.
				float scrollDampAmt = damping * screenDim * Time.deltaTime;
				
				scrollVel = Mathf.Max(0.0f,Mathf.Abs(scrollVel) - scrollDampAmt) * Mathf.Sign(scrollVel);

				if( scrollByPage )
				{
					int iCurPage = listSO.GetCurrentPage_Internal();
					float curScrollOffset = listSO.GetScrollValue() * listSO.GetMaxScrollOffset();

					if( !hasSettled )
					{
						float curPageMin = iCurPage * listSO.GetPageSize();
						float curPageMax = curPageMin + listSO.GetPageSize();
						
						// Snapping stops once the page has changed or an end has been reached, and
						// the settled event is sent once.
						if( iCurPage != lastPage || curScrollOffset <= 0.0f || curScrollOffset >= listSO.GetMaxScrollOffset() )
						{
							hasSettled = true;
							lastPage = iCurPage;
							listSO.DoEvent( MUIEvent.MomentumScrollSettled );
						}
							
						if( !hasSettled )
						{
							if( scrollVel == 0.0f )
							{
								// The velocity should reverse depending on where the user has dragged
								float negateVelocity = Mathf.Abs( curScrollOffset-curPageMin ) < Mathf.Abs( curPageMax-curScrollOffset ) ? -1.0f : 1.0f;
								// A fixed snap speed scaled by page size. Example: page 400 gives
								// 4000 units a second, pointed at the nearer page edge.
								scrollVel = 2000.0f * -negateVelocity * (listSO.GetPageSize() / 200);
							}
							else
							{
								scrollVel = 2000.0f * Mathf.Sign(scrollVel) * (listSO.GetPageSize() / 200);
							}
						}
						else
						{
							scrollVel = 0f;
						}
					}
				}
				
				float maxScrollOffset = listSO.GetMaxScrollOffset();
				if( maxScrollOffset > 0.0f )
				{
					// no need to multiply by screen height or width here; it was already computed in the scroll velocity
					float newScrollVal = listSO.GetScrollValue() - scrollVel * (1.0f/SmoothingFrames) * Time.deltaTime / maxScrollOffset;
					if( newScrollVal < 0.0f )
	                {
						// if the MUIList is currently at 0.0f, and the user drags down so the scroll velocity
						// becomes negative, the MUIList scroll amount would be calculated as negative, which
						// would cause the MUIList to continue at its current position (0.0f) because values
						// less than 0.0f are not processed. This workaround results in the MUIList relaunching
						// itself back into the positive as the scroll velocity decreases. Resetting the value to
						// 1.0f * -1 would also work, but this smooths the movement more
						if( scrollVel == 0.0f )
						{
							newScrollVal *= 0.5f;	
						}
					}
					else if( newScrollVal > 1.0f )
	                {
						// Once the list has come to rest past the end, scroll velocity is zero and the 
						// value is too large to be handled correctly by MUIList, so the overshoot is halved.
						if( scrollVel == 0.0f )
						{
							newScrollVal = 1f + (newScrollVal - 1f) * 0.5f;
						}
					}

					listSO.SetScrollValue( newScrollVal, true );
				}
			}
		}
		else 
		{
			// if we were touching last frame and still are touching this frame
			// but the touch has moved slightly off the slider (which would cause us
			// to run this code), work-around this by pretending the user
			// is touching the slider when in fact they're not
			if( touchLastFrame && MUISystem.instance.mouseInfo[touchLastFrameIdx].mouseDown )
			{
				mouseDownOnElement = true;
				mouseButtonDown = touchLastFrameIdx;
			}
			
			if( mouseDownOnElement )
			{
				if( !touchLastFrame )
				{
					scrollPos = mousePosition;
					scrollVel = 0.0f;
				}
				
				touchLastFrame = true;
				touchLastFrameIdx = mouseButtonDown;
				
				float scrollAmt = mousePosition - scrollPos;
				if( sliderSO.maximumSlidePixels > 0 )
				{
					float newScrollVal = 0.0f;
					if( sliderSO.direction == MUISlideDirection.Right )
					{
						newScrollVal = Mathf.Clamp01( sliderSO.GetScrollValue() + scrollAmt / sliderSO.maximumSlidePixels );
					}
					else if( sliderSO.direction == MUISlideDirection.Left )
					{
						newScrollVal = Mathf.Clamp01( sliderSO.GetScrollValue() - scrollAmt / sliderSO.maximumSlidePixels );
					} 
					else if( sliderSO.direction == MUISlideDirection.Top )
					{
						newScrollVal = Mathf.Clamp01( sliderSO.GetScrollValue() + scrollAmt / sliderSO.maximumSlidePixels );
					}
					else
					{
						newScrollVal = Mathf.Clamp01( sliderSO.GetScrollValue() - scrollAmt / sliderSO.maximumSlidePixels );
					}
					
					if( listSO != null )
					{
						listSO.SetScrollValue( newScrollVal );
					}

					sliderSO.SetScrollValue( newScrollVal );
				}
				else
				{
					if( listSO != null )
					{
						listSO.SetScrollValue( 0.0f );
					}
					
					sliderSO.SetScrollValue( 0.0f );
				}
			}
			else 
			{
				touchLastFrame = false;
			}
		}
		
		// Stored every frame, so the next frame's drag amount is the movement since this frame.
		scrollPos = mousePosition;
	}
}
