/*
 * Destroys objects after a delay in scaled time, from a single runner object that is made on the
 * first call. Destroy queues an entry and Cancel drops only the cancelable entries for an object.
 * Update removes each due entry and destroys its object if the object still exists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Destroys objects after a delay in scaled time; a cancelable destroy can be called off.
/// </summary>
public class DestroyManager : MonoBehaviour
{
    class Pending
    {
        public GameObject gameObject;
        public float time;
        public bool cancelable;
    }

    /// <summary>
    /// The one runner, created on the first Destroy. Cancel before that finds nothing to remove.
    /// </summary>
    private static DestroyManager runner;

    private List<Pending> pending = new List<Pending>();

    public static void Destroy(GameObject gameObject, float delay, bool cancelable)
    {
        if (runner == null)
        {
            runner = new GameObject("DestroyManager").AddComponent<DestroyManager>();
        }
        // A delay of 2 at Time.time 10 gives 12, so the object goes in the first Update where
        // Time.time is at least 12.
        runner.pending.Add(new Pending { gameObject = gameObject, time = Time.time + delay, cancelable = cancelable });
    }

    public static void Cancel(GameObject gameObject)
    {
        if (runner != null)
        {
            runner.pending.RemoveAll(p => p.gameObject == gameObject && p.cancelable);
        }
    }

    void Update()
    {
        // FindAll copies the due entries, so removing them from pending inside the loop is
        // allowed.
        foreach (Pending p in pending.FindAll(p => p.time <= Time.time))
        {
            pending.Remove(p);
            if (p.gameObject != null)
            {
                Object.Destroy(p.gameObject);
            }
        }
    }
}
