using System;

/// <summary>
/// An animator parameter (or tag) the ability drives.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class UsesAnimationAttribute : Attribute
{
    public enum MoveType { All }

    public string name;
    public string second;
    public MoveType moveType;
    public string tag;

    public UsesAnimationAttribute(string name, string second = "", MoveType moveType = MoveType.All)
    {
        this.name = name;
        this.second = second;
        this.moveType = moveType;
    }
}
