using System;

/// <summary>
/// The ability's name and description for the editor.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class PrefixAttribute : Attribute
{
    public enum PrefixType { Show }

    public string name;
    public string description;
    public PrefixType prefixType;

    public PrefixAttribute(string name, string description, PrefixType prefixType)
    {
        this.name = name;
        this.description = description;
        this.prefixType = prefixType;
    }
}
