using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A trigger of an animal: keeps the objects inside it and tells its checkers of each.
/// </summary>
public class PlayerTriggerCollider : MonoBehaviour
{
    public List<IItemChecker> itemCheckers = new List<IItemChecker>();
    public List<GameObject> collidedObjects = new List<GameObject>();

    void OnTriggerEnter(Collider other)
    {
        if (!collidedObjects.Contains(other.gameObject))
        {
            collidedObjects.Add(other.gameObject);
            new List<IItemChecker>(itemCheckers).ForEach(c => c.CheckItem(other.gameObject));
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (collidedObjects.Remove(other.gameObject))
        {
            new List<IItemChecker>(itemCheckers).ForEach(c => c.UncheckItem(other.gameObject));
        }
    }
}
