using UnityEngine;

/// <summary>
/// The scene's shared prefabs and effect settings.
/// </summary>
public class GamePrefabs : MonoBehaviour
{
    public static GamePrefabs Prefabs;

    public bool useBlood = true;
    public GameObject[] bloodParticles;

    void Awake()
    {
        Prefabs = this;
    }
}
