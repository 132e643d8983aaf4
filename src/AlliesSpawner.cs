using UnityEngine;

/// <summary>
/// The trigger where allies appear once the animal that dropped it has stood in it long enough.
/// </summary>
public class AlliesSpawner : MonoBehaviour
{
    public int spawnCount = 1;
    public Animal parentAnimal;
    public float currentProgress;
}
