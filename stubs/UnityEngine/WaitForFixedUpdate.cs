// Stand-in for the Unity engine's WaitForFixedUpdate (not Unity's code).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public sealed class WaitForFixedUpdate : YieldInstruction { }
