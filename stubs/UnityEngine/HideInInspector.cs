// Stand-in for the Unity engine's HideInInspector (not Unity's code).
using System;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class HideInInspector : Attribute { }
