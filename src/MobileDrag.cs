/*
 * Publishes each drag event's pointer delta in orbitX and orbitY for other code to poll, and
 * zeroes both when the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MobileDrag : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public float orbitX;
    public float orbitY;

    public void OnDrag(PointerEventData eventData)
    {
        orbitX = eventData.delta.x;
        orbitY = eventData.delta.y;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        orbitX = 0f;
        orbitY = 0f;
    }
}
