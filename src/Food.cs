/*
 * Food an animal can eat, with a grab point and restore amounts. SetTrigger turns its physics on
 * or off. Destroyed tells listeners such as EatAbility when the food is gone.
 */
using System;
using UnityEngine;

/// <summary>
/// Something an animal can carry and eat.
/// </summary>
public class Food : MonoBehaviour
{
    public float size = 1f;
    public Transform grabPosition;
    public float healthRestore;
    public float satietyRestore;

    public Action<Food> Destroyed;

    public static Food Check(GameObject item)
    {
        return item.GetComponent<Food>();
    }

    public void SetTrigger(bool isTrigger)
    {
        foreach (var collider in GetComponents<Collider>())
        {
            collider.isTrigger = isTrigger;
        }
        var rigidbody = GetComponent<Rigidbody>();
        // A kinematic body is not moved by physics, so while the food is a trigger nothing pushes
        // it.
        if (rigidbody != null)
        {
            rigidbody.isKinematic = isTrigger;
        }
    }

    void OnDestroy()
    {
        if (Destroyed != null)
        {
            // This runs however the food is destroyed, so listeners never keep a dead reference.
            Destroyed(this);
        }
    }
}
