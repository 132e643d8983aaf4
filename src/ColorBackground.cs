using System;

/// <summary>
/// Colours a field in the editor by what it depends on.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ColorBackground : Attribute
{
    public enum ColorType { ModelDependent }

    public ColorType colorType;

    public ColorBackground(ColorType colorType)
    {
        this.colorType = colorType;
    }
}
