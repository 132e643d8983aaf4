// Stand-in for the outside analytics service: logs each event and keeps it.
using System.Collections.Generic;
using UnityEngine;

public class LANRIDORFlurry
{
    private static LANRIDORFlurry instance;

    public static LANRIDORFlurry Instance
    {
        get
        {
            return instance ?? (instance = new LANRIDORFlurry());
        }
    }

    public List<string> events = new List<string>();

    public void pSetEventStr(string name)
    {
        Debug.Log("Analytics event: " + name);
        events.Add(name);
    }
}
