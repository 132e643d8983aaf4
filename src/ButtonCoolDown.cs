using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cooldown of an ability's button: SetTimer(seconds) runs it for seconds * CD_multiplier, and the
/// fill image shows the part that remains.
/// </summary>
public class ButtonCoolDown : MonoBehaviour
{
    public float time = 60f;
    public float CD_multiplier = 1f;
    public Image fillImage;

    private float startTime;
    private float duration;

    public float Remaining
    {
        get
        {
            return Mathf.Max(0f, startTime + duration * CD_multiplier - Time.time);
        }
    }

    public bool Running
    {
        get
        {
            return Remaining > 0f;
        }
    }

    public void SetTimer(float seconds)
    {
        startTime = Time.time;
        duration = seconds;
    }

    void Update()
    {
        if (fillImage != null)
        {
            fillImage.fillAmount = Running ? Remaining / (duration * CD_multiplier) : 0f;
        }
    }
}
