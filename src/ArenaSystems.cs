using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The single place that finds-or-creates a system MonoBehaviour for the
/// current arena.
///
/// Two rules: <c>FindAnyObjectByType</c> FIRST, so an existing instance is
/// reused instead of doubled; and <c>DontDestroyOnLoad</c> in the factory only,
/// never on an existing instance.
/// </summary>
public static class ArenaSystems
{
    /// <summary>Attach and find the single instance of <typeparamref name="T"/>.</summary>
    public static T Attach<T>(string name = null) where T : MonoBehaviour
    {
        // Inactive objects are not found, so a disabled instance leads to a second one being
        // created.
        T existing = Object.FindAnyObjectByType<T>();
        if (existing != null)
        {
            // Re-registering is harmless; Register ignores duplicates.
            Register(existing as IArenaLifecycle);
            return existing;
        }

        var go = new GameObject(name ?? typeof(T).Name);
        // Only freshly created objects survive scene loads; a found instance keeps its scene's
        // lifetime.
        Object.DontDestroyOnLoad(go);
        T component = go.AddComponent<T>();
        // Registered only if T implements IArenaLifecycle; otherwise the cast yields null and
        // Register ignores it.
        Register(component as IArenaLifecycle);
        return component;
    }

    /// <summary>
    /// The long-lived runtimes that need one hook before a scene load and another
    /// after it. <see cref="RaiseArenaUnloading"/> and
    /// <see cref="RaiseArenaLoaded"/> fire them.
    /// </summary>
    private static readonly List<IArenaLifecycle> Lifecycles = new List<IArenaLifecycle>(8);

    /// <summary>
    /// Domain-reload hygiene: a stale entry from the previous play session would
    /// point at a destroyed component.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
    private static void ResetStatics()
    {
        Lifecycles.Clear();
    }

    /// <summary>
    /// Adds a system to the lifecycle list once. <see cref="Attach{T}"/> calls
    /// this for every instance it hands out.
    /// </summary>
    public static void Register(IArenaLifecycle system)
    {
        if (system == null)
        {
            return;
        }
        // Linear search, fine for the handful of systems expected.
        if (!Lifecycles.Contains(system))
        {
            Lifecycles.Add(system);
        }
    }

    /// <summary>
    /// A system that is detached from its scope must not stay on the list.
    /// </summary>
    public static void Unregister(IArenaLifecycle system)
    {
        if (system == null)
        {
            return;
        }
        Lifecycles.Remove(system);
    }

    /// <summary>
    /// Tells every registered system that the current arena is about to unload,
    /// while it still holds the current arena's instances.
    /// </summary>
    public static void RaiseArenaUnloading()
    {
        Dispatch(true);
    }

    /// <summary>
    /// Tells every registered system that the new arena is loaded.
    /// </summary>
    public static void RaiseArenaLoaded()
    {
        Dispatch(false);
    }

    private static void Dispatch(bool unloading)
    {
        // Walking backwards lets destroyed entries be removed in place without skipping the next
        // one.
        for (int i = Lifecycles.Count - 1; i >= 0; i--)
        {
            IArenaLifecycle system = Lifecycles[i];
            // Plain null misses destroyed components; the Unity Object comparison catches them.
            if (system == null || system is Object unityObj && unityObj == null)
            {
                Lifecycles.RemoveAt(i);
                continue;
            }

            try
            {
                if (unloading)
                {
                    system.OnArenaUnloading();
                }
                else
                {
                    system.OnArenaLoaded();
                }
            }
            catch (System.Exception e)
            {
                // A broken system must not stop the remaining systems from being told.
                Debug.LogError("[ArenaSystems] " + system.GetType().Name + "."
                               + (unloading ? "OnArenaUnloading" : "OnArenaLoaded")
                               + " threw; the remaining systems were still told.");
                Debug.LogException(e);
            }
        }
    }


    public interface IArenaLifecycle
    {
        void OnArenaUnloading();
        void OnArenaLoaded();
    }

    /// <summary>How many systems are registered.</summary>
    public static int LifecycleCount => Lifecycles.Count;
}
