using System;

/// <summary>
/// The abilities this ability needs on the same animal.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class RequiredAbilityAttribute : Attribute
{
    public Type[] abilities;

    public RequiredAbilityAttribute(params Type[] abilities)
    {
        this.abilities = abilities;
    }
}
