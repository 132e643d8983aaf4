/*
 * A stat from 0 to maxValue. AbilityStart fills it. Each Act adds Regeneration times refreshTime,
 * so a negative regeneration drains it. Every change that really moves the value raises
 * ValueChanged with the difference.
 */
using System;
using UnityEngine;

/// <summary>
/// A value from 0 to maxValue that starts full and changes by Regeneration per second.
/// </summary>
public class StatAbility : PassiveAbility
{
    public float maxValue = 100f;
    public float regeneration;

    public event Action<StatAbility, float> ValueChanged;

    private float value;

    public float Value
    {
        get
        {
            return value;
        }
        set
        {
            // Here value is the setter's argument. Setting 120 with maxValue 100 at 90 stores 100
            // and reports a delta of 10; a clamped value equal to the current one raises nothing.
            float newValue = Mathf.Clamp(value, 0f, maxValue);
            float delta = newValue - this.value;
            if (delta != 0f)
            {
                this.value = newValue;
                if (ValueChanged != null)
                {
                    ValueChanged(this, delta);
                }
            }
        }
    }

    public float Regeneration
    {
        get
        {
            return regeneration;
        }
    }

    public override void AbilityStart()
    {
        // The value is filled before base.AbilityStart runs.
        Value = maxValue;
        base.AbilityStart();
    }

    public override void Act()
    {
        Value += Regeneration * refreshTime;
    }
}
