// Stand-in for the Unity engine's HeaderAttribute (not Unity's code).
using System;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class HeaderAttribute : Attribute
{
    public readonly string header;
    public HeaderAttribute(string header) { this.header = header; }
}
