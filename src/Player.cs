using System;

/// <summary>
/// The player's animal.
/// </summary>
public class Player : Animal
{
    public static Player Instance;

    protected override void Awake()
    {
        Instance = this;
        base.Awake();
    }

    /// <summary>
    /// Tells the listener of each animal the player kills with a hunt or a jump attack.
    /// </summary>
    public void AddKillListener(Action<Animal> kill)
    {
        HuntAbility hunt = GetAbility<HuntAbility>();
        if (hunt != null)
        {
            hunt.Kill += kill;
        }
        JumpAttackAbility jumpAttack = GetAbility<JumpAttackAbility>();
        if (jumpAttack != null)
        {
            jumpAttack.Kill += kill;
        }
    }
}
