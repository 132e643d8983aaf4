// Stand-in for the outside ads service: shows no ad and only keeps the state it is told.
using UnityEngine;

public class GBNHZshow
{
    private static GBNHZshow instance;

    public static GBNHZshow Instance
    {
        get
        {
            return instance ?? (instance = new GBNHZshow());
        }
    }

    public int currentRewardType;
    public string lastShown;
    public bool gameSceneFlag;
    public bool intervalAdPaused;
    public float holdUntil;

    public void Show(string place)
    {
        lastShown = place;
    }

    public void HoldIntervalAdsForSeconds(float seconds)
    {
        holdUntil = Time.realtimeSinceStartup + seconds;
    }

    public void SetGameSceneFlag(bool flag)
    {
        gameSceneFlag = flag;
    }

    public void PauseIntervalAd()
    {
        intervalAdPaused = true;
    }

    public void StartIntervalAd()
    {
        intervalAdPaused = false;
    }
}
