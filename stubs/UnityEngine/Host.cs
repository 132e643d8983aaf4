// Stand-in for the Unity engine (not Unity's code): the host's entry (not Unity API) with the
// frame loop, messages, coroutines, scene loading and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Host
{
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<Component> components = new();
    internal static readonly List<Coroutine> coroutines = new();
    internal static readonly List<(Object obj, float due)> pendingDestroys = new();
    static readonly List<(string name, Action build)> scenes = new();
    static readonly Dictionary<(Type, string), MethodInfo> messages = new();
    internal static Scene activeScene = new Scene("", -1);
    internal static AsyncOperation loadOperation;
    internal static bool inFixedStep;
    static int pendingScene = -1, fixedSteps;
    static float fixedTime;
    static bool building;

    // buildIndex is the registration order.
    public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

    public static void Run(float seconds, float frame = 1f / 60f)
    {
        for (int i = (int)Math.Ceiling(seconds / frame - 1e-4); i > 0; i--) Step(frame);
    }

    // One frame: Start, fixed steps (FixedUpdate, WaitForFixedUpdate, physics), Update,
    // coroutines, due destroys, then a pending scene load.
    public static void Step(float seconds = 1f / 60f)
    {
        Time.unscaledDeltaTime = seconds;
        Time.deltaTime = seconds * Time.timeScale;
        Time.time += Time.deltaTime;
        // Real time here advances by the simulated frame length, unlike Unity, where it follows
        // the wall clock.
        Time.realtimeSinceStartup += seconds;
        Time.frameCount++;
        foreach (var c in components.ToArray())
            if (c is MonoBehaviour m && !m.started && m.awoken && m.enabled && m.gameObject.activeInHierarchy)
            {
                m.started = true;
                if (Send(m, "Start") is IEnumerator routine) m.StartCoroutine(routine);
            }
        // The number of catch-up steps per frame has no limit here; Unity caps the time a frame
        // may add with Time.maximumDeltaTime.
        for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime && Time.timeScale > 0f; fixedTime -= Time.fixedDeltaTime)
        {
            fixedSteps++;
            inFixedStep = true;
            try
            {
                Broadcast("FixedUpdate");
                // Coroutines waiting on WaitForFixedUpdate resume before the physics step here;
                // Unity resumes them after it and its collision messages.
                Resume(true);
                Physics.Step(Time.fixedDeltaTime);
            }
            finally { inFixedStep = false; }
        }
        Broadcast("Update");
        Resume(false);
        var due = pendingDestroys.FindAll(d => d.due <= Time.time);
        pendingDestroys.RemoveAll(d => d.due <= Time.time);
        due.ForEach(d => DestroyNow(d.obj));
        if (pendingScene >= 0) LoadNow();
    }

    // For tests: every object goes (DontDestroyOnLoad ones too) and the engine starts over.
    public static void Reset()
    {
        foreach (var go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
        objects.Clear();
        components.Clear();
        coroutines.Clear();
        pendingDestroys.Clear();
        scenes.Clear();
        pendingScene = -1;
        fixedSteps = 0;
        fixedTime = 0f;
        building = false;
        loadOperation = null;
        activeScene = new Scene("", -1);
        PlayerPrefs.DeleteAll();
        Time.Reset();
        Physics.Reset();
    }

    internal static void ScheduleLoad(string name) =>
        ScheduleLoad(scenes.FindIndex(s => string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase)));

    internal static void ScheduleLoad(int index)
    {
        if (index < 0 || index >= scenes.Count) throw new ArgumentException("The scene is not in the build");
        pendingScene = index;
    }

    // The scene is built with Awake held back, as Unity deserializes a scene before Awake.
    static void LoadNow()
    {
        int index = pendingScene;
        pendingScene = -1;
        foreach (var go in objects.ToArray()) if (go.transform.parent == null && !go.persistent) DestroyNow(go);
        activeScene = new Scene(scenes[index].name, index);
        building = true;
        try { scenes[index].build(); }
        finally { building = false; }
        AwakeAll();
        if (loadOperation != null) loadOperation.isDone = true;
        loadOperation = null;
    }

    internal static void AwakeAll()
    {
        if (building) return;
        foreach (var c in components.ToArray())
            if (!c.awoken && c && c.gameObject.activeInHierarchy)
            {
                c.awoken = true;
                // Only Awake is sent; Unity follows it at once with OnEnable for enabled
                // behaviours, which this stub never sends.
                Send(c, "Awake");
            }
    }

    static void Broadcast(string message)
    {
        foreach (var c in components.ToArray())
            if (c is MonoBehaviour m && m && m.started && m.enabled && m.gameObject.activeInHierarchy) Send(m, message);
    }

    // The method first found from the runtime type up, of any visibility, as Unity's messages.
    internal static object Send(Component c, string message, object arg = null)
    {
        if (!(c is MonoBehaviour)) return null;
        var type = c.GetType();
        if (!messages.TryGetValue((type, message), out var method))
        {
            for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    m => m.Name == message && m.GetParameters().Length <= 1);
            messages[(type, message)] = method;
        }
        var args = method?.GetParameters().Length == 1 ? new[] { arg } : null;
        return method?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        if (!owner.gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
            return null;
        }
        var co = new Coroutine { owner = owner, routine = routine };
        coroutines.Add(co);
        Advance(co);
        return co;
    }

    // Runs the routine to its next yield and notes what it waits for.
    static void Advance(Coroutine co)
    {
        bool more = false;
        try { more = co.routine.MoveNext(); }
        finally { co.done |= !more; }
        if (co.done) return;
        co.fixedWait = co.routine.Current is WaitForFixedUpdate;
        co.mark = co.fixedWait ? fixedSteps : Time.frameCount;
        // Any other yielded value, such as a Coroutine, an IEnumerator or an AsyncOperation, just
        // waits one frame here, whereas Unity waits until that routine or operation finishes.
        co.until = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : float.NegativeInfinity;
    }

    static void Resume(bool fixedStep)
    {
        foreach (var co in coroutines.ToArray())
            if (!co.done && co.fixedWait == fixedStep && (fixedStep ? fixedSteps : Time.frameCount) > co.mark && Time.time >= co.until)
                Advance(co);
        coroutines.RemoveAll(co => co.done);
    }

    internal static void StopInactiveCoroutines()
    {
        foreach (var co in coroutines) co.done |= !co.owner || !co.owner.gameObject.activeInHierarchy;
    }

    internal static void DestroyNow(Object obj)
    {
        // Destroying a Transform is silently ignored here; Unity refuses it with an error.
        if (!obj || obj is Transform) return;
        if (obj is GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            go.transform.Relink(null);
            objects.Remove(go);
            Array.ForEach(go.components.ToArray(), Kill);
        }
        else if (obj is Component component)
        {
            component.gameObject.components.Remove(component);
            Kill(component);
        }
        obj.destroyed = true;
        StopInactiveCoroutines();
    }

    static void Kill(Component c)
    {
        components.Remove(c);
        // OnDestroy goes only to awoken components, with no OnDisable before it as Unity sends.
        if (c.awoken) Send(c, "OnDestroy");
        c.destroyed = true;
    }

    // The clone is active, its fields copied as Unity serializes them, and it gets Awake at once.
    internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
    {
        if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
        var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        var src = original as GameObject ?? ((Component)original).gameObject;
        var dst = CloneTree(src, map);
        foreach (var pair in map)
            if (pair.Key is Component c && !(c is Transform)) Cloner.CopyFields(c, pair.Value, map, 0);
        dst.name = src.name + "(Clone)";
        // The clone is always made active, even when the original is inactive; Unity's Instantiate
        // keeps the original's active state.
        dst.active = true;
        dst.transform.position = placed ? position : src.transform.position;
        dst.transform.rotation = placed ? rotation : src.transform.rotation;
        AwakeAll();
        return map[original];
    }

    static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
    {
        var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.activeSelf };
        map[src] = go;
        map[src.transform] = go.transform;
        go.transform.localPosition = src.transform.localPosition;
        go.transform.localRotation = src.transform.localRotation;
        go.transform.localScale = src.transform.localScale;
        foreach (var c in src.components) if (!(c is Transform)) map[c] = go.Attach(c.GetType());
        foreach (var child in src.transform.children) CloneTree(child.gameObject, map).transform.Relink(go.transform);
        return go;
    }
}
