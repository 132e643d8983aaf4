/*
 * Ties an ability to a UI button: AbilityStart takes the ButtonCoolDown from the button when none
 * is set, subscribes OnClick and then runs the base state update. Every state change makes the
 * button interactable only while active and, when disableAbilityItself is set, shows or hides it
 * too. A click calls Act only while no cooldown runs, and the base Act restarts the cooldown for
 * its full time.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An ability used by a button. It is active only while something activates it; a click acts
/// unless the button's cooldown is running.
/// </summary>
public class ActiveAbility : Ability
{
    public Button button;
    public Sprite buttonSprite;
    public ButtonCoolDown buttonCoolDown;

    protected override bool CanBeActive
    {
        get
        {
            return base.CanBeActive && activators.Count > 0;
        }
    }

    public override void AbilityStart()
    {
        if (button != null)
        {
            if (buttonCoolDown == null)
            {
                buttonCoolDown = button.GetComponent<ButtonCoolDown>();
            }
            button.onClick.AddListener(OnClick);
        }
        base.AbilityStart();
    }

    protected virtual void Update()
    {
    }

    void OnClick()
    {
        if (buttonCoolDown == null || !buttonCoolDown.Running)
        {
            Act();
        }
    }

    public override void Act()
    {
        if (buttonCoolDown != null)
        {
            buttonCoolDown.SetTimer(buttonCoolDown.time);
        }
    }

    protected override void UpdateState()
    {
        base.UpdateState();
        if (button != null)
        {
            button.interactable = active;
            if (disableAbilityItself)
            {
                button.gameObject.SetActive(active);
            }
        }
    }
}
