/*
 * Extends ScrollRect so a drag can be cut off mid-gesture: StopDrag sets a flag, and the next
 * OnDrag ends the drag instead of scrolling, until a new drag begins.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class StoppableScroll : ScrollRect {

	private bool dragStop;

	public void StopDrag()
	{
		dragStop = true;
	}

	public override void OnBeginDrag (PointerEventData eventData) { 
		dragStop = false;
		base.OnBeginDrag(eventData);
	}

	public override void OnDrag (PointerEventData eventData) { 
		if (dragStop) {
			// Clears the pointer's dragging state and ends the drag through OnEndDrag, without
			// calling the base OnDrag.
			eventData.dragging = false;
			OnEndDrag (eventData);

			return;
		}

		base.OnDrag(eventData);

	}

}
