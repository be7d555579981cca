/*
 * Fires onPressHold on every frame while the pointer is held down. Lifting the pointer or sliding
 * it off fires onPressExit once and stops the repeats; a pointer that was not pressed fires
 * nothing. Disabling the object clears the hold without firing onPressExit, so holding does not
 * resume when it is enabled again.
 */
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class PressAndHoldEventTrigger : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public UnityEvent onPressHold = new UnityEvent();
    public UnityEvent onPressExit = new UnityEvent();

    private bool isPointerDown = false;

    void OnDisable()
    {
        isPointerDown = false;
    }

    void Update()
    {
        if (isPointerDown)
        {
            onPressHold.Invoke();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPointerDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!isPointerDown)
            return;
        isPointerDown = false;
        onPressExit.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving the element ends the hold, so dragging off stops the repeats even if the pointer
        // stays down.
        if (!isPointerDown)
            return;
        isPointerDown = false;
        onPressExit.Invoke();
    }
}
