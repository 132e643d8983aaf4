/*
 * Makes an ability act on its own while it is active. AbilityAwake reads the class's
 * TargetRefreshAttribute to choose how it is driven. OnActivate then either acts once or starts
 * the Refresh coroutine, and OnDeactivate stops that coroutine. Before each Act, refreshTime is
 * set to the time that Act covers.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// An ability that acts by itself while active, as often as its [TargetRefresh] says (no
/// attribute: every second). refreshTime is the time each Act covers.
/// </summary>
public class PassiveAbility : Ability
{
    public enum RefreshType { Update, FixedUpdate, TimedDelay, OnActivate }

    public float refreshTime;

    private RefreshType refreshType = RefreshType.TimedDelay;
    private Coroutine refreshCoroutine;

    public override void AbilityAwake()
    {
        base.AbilityAwake();
        // The attribute lookup is inherited (true), so a subclass uses its base class's attribute
        // when it has none of its own.
        var attributes = GetType().GetCustomAttributes(typeof(TargetRefreshAttribute), true);
        var target = attributes.Length > 0 ? (TargetRefreshAttribute)attributes[0] : new TargetRefreshAttribute();
        // Only a single flag maps directly. A combined mask such as UpdateOrTimer (1 | 4 = 5), or
        // 0, goes to default and uses preferredRefresh.
        switch (target.refreshType)
        {
            case RefreshMask.Update:
                refreshType = RefreshType.Update;
                break;
            case RefreshMask.FixedUpdate:
                refreshType = RefreshType.FixedUpdate;
                break;
            case RefreshMask.Timer:
                refreshType = RefreshType.TimedDelay;
                break;
            case RefreshMask.OnActivate:
                refreshType = RefreshType.OnActivate;
                break;
            default:
                refreshType = target.preferredRefresh;
                break;
        }
        // In FixedUpdate mode each Act covers one physics step. In the other modes it covers the
        // attribute's time, 1 second by default.
        refreshTime = refreshType == RefreshType.FixedUpdate ? Time.fixedDeltaTime : target.refreshTime;
    }

    protected override void OnActivate()
    {
        base.OnActivate();
        if (refreshType == RefreshType.OnActivate)
        {
            Act();
        }
        else
        {
            // The handle is kept so OnDeactivate can stop this coroutine.
            refreshCoroutine = StartCoroutine(Refresh());
        }
    }

    protected override void OnDeactivate()
    {
        base.OnDeactivate();
        if (refreshCoroutine != null)
        {
            StopCoroutine(refreshCoroutine);
            refreshCoroutine = null;
        }
    }

    IEnumerator Refresh()
    {
        while (true)
        {
            if (refreshType == RefreshType.Update)
            {
                yield return null;
                // In Update mode refreshTime becomes the last frame's length, so per-second rates
                // in Act stay correct at any frame rate.
                refreshTime = Time.deltaTime;
            }
            else if (refreshType == RefreshType.FixedUpdate)
            {
                yield return new WaitForFixedUpdate();
                refreshTime = Time.fixedDeltaTime;
            }
            else
            {
                // In TimedDelay mode refreshTime is not changed, so the wait and the time passed
                // to Act are the same.
                yield return new WaitForSeconds(refreshTime);
            }
            Act();
        }
    }
}
