using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's mission in missions mode: tasks done in order, each adding its reward to the
/// level's score; the last one wins the level.
/// </summary>
public class Mission : MonoBehaviour
{
    public enum TaskType { Kill }

    [Serializable]
    public class Task
    {
        public TaskType type;
        public int neededProgress;
        public int progress;
        public int reward;
    }

    public static Mission Instance;

    public List<Task> tasks;
    public int currentTask;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Player.Instance.AddKillListener(OnKill);
    }

    void OnKill(Animal killed)
    {
        Progress(TaskType.Kill, 1);
    }

    public static void Progress(TaskType type, int amount)
    {
        // Free play has no mission.
        if (PlayerPrefs.GetInt("MissionsMode") != 1 || Instance == null || Instance.currentTask >= Instance.tasks.Count)
        {
            return;
        }
        Task task = Instance.tasks[Instance.currentTask];
        if (task.type != type)
        {
            return;
        }
        task.progress += amount;
        if (task.progress >= task.neededProgress)
        {
            LANRIDOR.GameManager.Instance.ScoresOnCurrentLevel += task.reward;
            Instance.currentTask++;
            if (Instance.currentTask == Instance.tasks.Count)
            {
                LANRIDOR.GameManager.Instance.Win();
            }
        }
    }
}
