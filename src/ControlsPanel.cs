using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The screen area a finger drags on to turn the camera.
/// </summary>
public class ControlsPanel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public static ControlsPanel Instance;

    public bool active;
    public Vector3 currentVector;

    private bool dragged;

    void Awake()
    {
        Instance = this;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        active = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        active = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        currentVector = eventData.delta;
        dragged = true;
    }

    // The drag of one frame is kept until the next frame with no drag.
    void Update()
    {
        if (!dragged)
        {
            currentVector = Vector3.zero;
        }
        dragged = false;
    }
}
