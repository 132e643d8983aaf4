/*
 * Resets the level's mission: it goes back to the first task, and every task's progress is
 * cleared.
 */
using UnityEngine;

/// <summary>
/// Starts the level's mission over.
/// </summary>
public class MissionManager : MonoBehaviour
{
    public static MissionManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Restart()
    {
        // With no mission in the scene there is nothing to reset.
        if (Mission.Instance != null)
        {
            Mission.Instance.currentTask = 0;
            foreach (Mission.Task task in Mission.Instance.tasks)
            {
                task.progress = 0;
            }
        }
    }
}
