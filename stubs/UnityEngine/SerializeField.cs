// Stand-in for the Unity engine's SerializeField (not Unity's code).
using System;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute { }
