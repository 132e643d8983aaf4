// Stand-in for the Unity engine's MonoBehaviour (not Unity's code).
using System.Collections;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

    public void StopCoroutine(Coroutine routine)
    {
        if (routine != null) routine.done = true;
    }

    public static void print(object message) => Debug.Log(message);
}
