using System;
using UnityEngine;

/// <summary>
/// The animal's model that is shown; who needs parts of it listens to GetActiveModel.
/// </summary>
public class CustomizeModelAbility : Ability
{
    public Transform activeModel;
    public Action<Transform> GetActiveModel;

    public void SetActiveModel(Transform model)
    {
        activeModel = model;
        if (GetActiveModel != null)
        {
            GetActiveModel(model);
        }
    }
}
