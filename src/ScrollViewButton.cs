/*
 * A Button whose click fires when the pointer leaves without dragging. Ordinary click and release
 * do nothing, so scrolling across it does not press it.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]

public class ScrollViewButton : Button
{
    public override void OnPointerClick(PointerEventData eventData)
    {
        
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
       
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        // 이벤트 떼면 활성됨 
        if (!eventData.dragging)
        {
			base.OnPointerClick(eventData);
		}
    }
}
