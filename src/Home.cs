using UnityEngine;

/// <summary>
/// A place where an animal can sleep; it has no members.
/// </summary>
public class Home : MonoBehaviour
{
}
