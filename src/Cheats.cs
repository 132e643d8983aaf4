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
    /// After a wrong tap the longest start of the order that the last taps still match is kept.
    /// </summary>
    public void TapEnableCheats(bool left)
    {
        if (secretTaps[tapped] == left)
        {
            tapped++;
        }
        else
        {
            int length = tapped;
            while (length > 0 && !LastTapsMatchStart(length, left))
            {
                length--;
            }
            tapped = length;
        }
        if (tapped == secretTaps.Length)
        {
            tapped = 0;
            cheatGUI.gameObject.SetActive(true);
        }
    }

    // The last taps are the matched start from index tapped - length + 1, then this tap.
    bool LastTapsMatchStart(int length, bool left)
    {
        for (int i = 0; i < length - 1; i++)
        {
            if (secretTaps[tapped - length + 1 + i] != secretTaps[i])
            {
                return false;
            }
        }
        return secretTaps[length - 1] == left;
    }
}
