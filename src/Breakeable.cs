using UnityEngine;

/// <summary>
/// An object with a whole and a broken form.
/// </summary>
public class Breakeable : MonoBehaviour
{
    public GameObject whole;
    public GameObject broken;

    public void Break(Vector3 force, float power)
    {
        if (whole != null)
        {
            whole.SetActive(false);
        }
        if (broken != null)
        {
            broken.SetActive(true);
        }
    }
}
