// Stand-in for the Unity engine's Button (not Unity's code).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

// The host clicks a button through OnPointerClick.
public class Button : MonoBehaviour, IPointerClickHandler
{
    public class ButtonClickedEvent : UnityEvent { }

    public bool interactable = true;
    public ButtonClickedEvent onClick = new ButtonClickedEvent();

    public void OnPointerClick(PointerEventData eventData)
    {
        if (enabled && gameObject.activeInHierarchy && interactable) onClick.Invoke();
    }
}
