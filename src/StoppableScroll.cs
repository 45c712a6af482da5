/*
 * ScrollRect whose current drag can be ended from code. StopDrag sets a flag, the next OnDrag then
 * ends the drag instead of scrolling, and the flag is cleared when a new drag begins.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StoppableScroll : ScrollRect
{
    private bool dragStop;

    public void StopDrag()
    {
        dragStop = true;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        dragStop = false;
        base.OnBeginDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (dragStop)
        {
            // Marking the event as not dragging and calling OnEndDrag stops the scroll from
            // following the pointer for the rest of this gesture.
            eventData.dragging = false;
            OnEndDrag(eventData);
        }
        else
            base.OnDrag(eventData);
    }
}
