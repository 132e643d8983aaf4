using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the animal along its facing: moveDirection.z (written by the controls or a bot's AI)
/// times moveSpeed times every multiplier added.
/// </summary>
[TargetRefresh(refreshType = RefreshMask.Update)]
public class BaseMoveAbility : PassiveAbility
{
    public Vector3 moveDirection;
    public float moveSpeed = 3f;

    private Dictionary<object, float> multipliers = new Dictionary<object, float>();

    public void AddMultiplier(object key, float value)
    {
        multipliers[key] = value;
    }

    public override void Act()
    {
        float speed = moveSpeed;
        foreach (var multiplier in multipliers.Values)
        {
            speed *= multiplier;
        }
        Vector3 motion = animal.animalTransform.forward * moveDirection.z * speed * refreshTime;
        if (animal.cc != null)
        {
            animal.cc.Move(motion);
        }
        else
        {
            animal.animalTransform.position += motion;
        }
    }
}
