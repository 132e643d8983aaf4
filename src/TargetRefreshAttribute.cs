using System;

/// <summary>
/// How often a PassiveAbility acts: refreshType is a mask of the ways it may; with more than one,
/// preferredRefresh is taken.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class TargetRefreshAttribute : Attribute
{
    public RefreshMask refreshType = RefreshMask.Timer;
    public float refreshMin;
    public float refreshMax;
    public float refreshTime = 1f;
    public PassiveAbility.RefreshType preferredRefresh = PassiveAbility.RefreshType.TimedDelay;
}
