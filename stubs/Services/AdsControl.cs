// Stand-in for the outside ads service's control object: only keeps the time it is told.
using UnityEngine;

public class AdsControl : MonoBehaviour
{
    public static AdsControl Instance;

    public float lastTime;

    void Awake()
    {
        Instance = this;
    }

    public void SetLastTime()
    {
        lastTime = Time.realtimeSinceStartup;
    }
}
