/*
 * Cheat buttons that raise static events, so subscribers need no reference to this component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cheat buttons; each raises its event.
/// </summary>
public class LANRIDORCheatGUI : MonoBehaviour
{
    public static event Action OnWinLevel;
    public static event Action OnAddMoney;
    public static event Action OnClearPrefs;

    public Button winLevelButton;
    public Button addMoneyButton;
    public Button clearPrefsButton;

    void Awake()
    {
        // Each event is checked for null first, because raising an event with no subscriber would
        // throw.
        winLevelButton.onClick.AddListener(() => { if (OnWinLevel != null) OnWinLevel(); });
        addMoneyButton.onClick.AddListener(() => { if (OnAddMoney != null) OnAddMoney(); });
        clearPrefsButton.onClick.AddListener(() => { if (OnClearPrefs != null) OnClearPrefs(); });
    }
}
