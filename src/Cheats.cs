using UnityEngine;

/// <summary>
/// Shows the cheat GUI after a secret order of left and right taps.
/// </summary>
public class Cheats : MonoBehaviour
{
    public static Cheats Instance;

    public LANRIDORCheatGUI cheatGUI;

    // true is a left tap.
    private static bool[] secretTaps = { true, true, false, false, true, false };

    private int tapped;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A wrong tap starts the order over.
    /// </summary>
    public void TapEnableCheats(bool left)
    {
        if (secretTaps[tapped] == left)
        {
            tapped++;
        }
        else
        {
            tapped = secretTaps[0] == left ? 1 : 0;
        }
        if (tapped == secretTaps.Length)
        {
            tapped = 0;
            cheatGUI.gameObject.SetActive(true);
        }
    }
}
