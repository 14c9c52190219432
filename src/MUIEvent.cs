using UnityEngine;

/// \enum MUIEvent
/// \brief callback events that a button or list can make.
/// <summary>
/// Click is pinned to 0 and the rest follow in sequence, so inserting a value shifts every
/// later number that has been stored or serialized.
/// </summary>
public enum MUIEvent
{
    Click = 0,            /// < the element has been clicked.
    DoubleClick,          /// < the element has been double clicked.
    MouseDown,            /// < the mouse just went down over an element.
    MouseUp,              /// < the mouse just went up over an element.
    MouseOver,            /// < the mouse is over an element.
    MouseLeave,           /// < the mouse has just left an element.
    MouseMoveOver,        /// < the mouse has moved over this element.
    Drag,                 /// < the mouse is dragging this element.
    ScrollDown,           /// < the mouse has scrolled down on this element.
    ScrollUp,             /// < the mouse has scrolled up on this element.
    SliderChanged,        /// < a slider has changed.
    MomentumScrollStarted, /// < a scroll list has just went into momentum scrolling
    MomentumScrollSettled, /// < a scroll list has just stopped into momentum scrolling
    ButtonOnChanged,      /// < on/off state of a button has changed.
    ListChanged,          /// < the selected option in a list has changed.
    /// <summary>
    /// Dialog events go to the dialog itself, not to the button that was pressed.
    /// </summary>
    DialogOK,             /// < the OK button was pressed in a dialog with an OK button. (this evtype is sent to the dialog)
    DialogCancel,          /// < the Cancel button was pressed in a dialog with a Cancel button. (this evtype is sent to the dialog)
}
