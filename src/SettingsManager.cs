using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings screen.
/// </summary>
public class SettingsManager : MonoBehaviour
{
    public static SettingsManager Instance;

    public Text licensesText;

    void Awake()
    {
        Instance = this;
    }
}
