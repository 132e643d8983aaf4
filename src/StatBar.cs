using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar on the screen filled to a value from 0 to 1.
/// </summary>
public class StatBar : MonoBehaviour
{
    public Image bar;

    public float fillAmount
    {
        get
        {
            return bar.fillAmount;
        }
        set
        {
            bar.fillAmount = value;
        }
    }
}
