/*
 * Keeps the player's records for the run. Distance is added up every frame from the player's
 * movement. Kills come through the player's kill listener and earn rewardPerKill each. The count
 * of spawned allies is copied from the player's SizeOfPackAbility.
 */
using UnityEngine;

/// <summary>
/// The player's records of the run: distance, kills and spawned allies.
/// </summary>
public class RecordsCounter : MonoBehaviour
{
    public static RecordsCounter Instance;

    public float meters;
    public int killedAnimals;
    public float killedReward;
    public float rewardPerKill = 5f;
    public int spawnedAnimals;

    private Vector3 lastPosition;
    private SizeOfPackAbility sizeOfPack;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Player.Instance is set in Player's Awake, which runs before any Start. Starting from the
        // current position means the first frame adds no jump from the origin.
        lastPosition = Player.Instance.transform.position;
        sizeOfPack = Player.Instance.GetAbility<SizeOfPackAbility>();
        Player.Instance.AddKillListener(OnKill);
    }

    void OnKill(Animal killed)
    {
        killedAnimals++;
        killedReward += rewardPerKill;
    }

    void Update()
    {
        Vector3 position = Player.Instance.transform.position;
        // Vector3.Distance also counts vertical movement, so climbing and jumping add meters too.
        meters += Vector3.Distance(lastPosition, position);
        lastPosition = position;
        if (sizeOfPack != null)
        {
            // With no SizeOfPackAbility, spawnedAnimals keeps its last value.
            spawnedAnimals = sizeOfPack.spawned;
        }
    }
}
