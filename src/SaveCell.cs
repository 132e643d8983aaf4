using UnityEngine;

/// <summary>
/// The saved game: money, the chosen animal and the playable animal prefabs.
/// </summary>
public class SaveCell : ScriptableObject
{
    public int MONEY;
    public int CURRENT_ANIMAL;
    public GameObject[] Animals;
}
