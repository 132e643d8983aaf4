/*
 * Ways a PassiveAbility may act; UpdateOrTimer combines Update and Timer.
 */
using System;

[Flags]
public enum RefreshMask
{
    Update = 1,
    FixedUpdate = 2,
    Timer = 4,
    OnActivate = 8,
    UpdateOrTimer = Update | Timer
}
