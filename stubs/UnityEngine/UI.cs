// Stand-in for the Unity engine (not Unity's code): UI components.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public class Graphic : MonoBehaviour
{
    public Color color = Color.white;
}

public class Image : Graphic
{
    public Sprite sprite;
    public float fillAmount = 1f;
}

public class Text : Graphic
{
    public string text = "";
}

public class RawImage : Graphic
{
    public Texture texture;
}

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
