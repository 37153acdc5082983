/*
 * Exercises ArenaSystems: Attach gives one component per type, made or reused, and the lifecycle
 * raises walk the registered IArenaLifecycle systems. The static state persists between tests, so
 * each test calls Host.Start first, and clears the static Probe.Told before reading it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SystemsTests
{
    private static Probe Make(string name) => new GameObject(name).AddComponent<Probe>();

    [Fact]
    public void Attach_creates_one_registered_instance_that_survives_a_scene_load()
    {
        Host.Start();
        Probe first = ArenaSystems.Attach<Probe>("Scores");
        Assert.Same(first, ArenaSystems.Attach<Probe>());
        Assert.Equal("Scores", first.name);
        Assert.Equal(1, ArenaSystems.LifecycleCount);
        SceneManager.LoadScene("Bare");
        // Unity's overloaded == reports destroyed objects as null, so a non-null result shows the
        // created instance outlived the load, unlike the reused scene instance in the next test.
        Assert.True(first != null);
    }

    [Fact]
    public void Attach_reuses_a_scene_instance_and_leaves_it_to_its_scene()
    {
        Host.Start();
        Probe existing = Make("InScene");
        Assert.Same(existing, ArenaSystems.Attach<Probe>());
        Assert.Equal(1, ArenaSystems.LifecycleCount);
        SceneManager.LoadScene("Bare");
        Assert.True(existing == null);
    }

    [Fact]
    public void Systems_are_told_once_each_from_the_back_and_unregister_takes_one_off()
    {
        Host.Start();
        Probe.Told.Clear();
        ArenaSystems.Register(Make("a"));
        Probe b = Make("b");
        ArenaSystems.Register(b);
        ArenaSystems.Register(Make("c"));
        ArenaSystems.RaiseArenaUnloading();
        ArenaSystems.Unregister(b);
        ArenaSystems.RaiseArenaLoaded();
        // Calls run from the last registered to the first in both raises, and b is missing only
        // from the loaded pass because it was unregistered between them.
        Assert.Equal(new[] { "c unloading", "b unloading", "a unloading", "c loaded", "a loaded" }, Probe.Told);
        Assert.Equal(2, ArenaSystems.LifecycleCount);
    }

    [Fact]
    public void A_throwing_system_is_logged_destroyed_ones_pruned_and_null_or_duplicates_ignored()
    {
        Host.Start();
        Probe.Told.Clear();
        Probe a = Make("a");
        ArenaSystems.Register(a);
        ArenaSystems.Register(a);
        ArenaSystems.Register(null);
        Probe gone = Make("gone");
        ArenaSystems.Register(gone);
        Object.Destroy(gone.gameObject);
        Probe thrower = Make("thrower");
        thrower.Throws = true;
        ArenaSystems.Register(thrower);

        ArenaSystems.RaiseArenaLoaded();
        Assert.Equal(new[] { "a loaded" }, Probe.Told);
        Assert.Equal(1, Host.Count("[Error] [ArenaSystems] Probe.OnArenaLoaded threw"));
        Assert.Equal(1, Host.Count("[Exception] InvalidOperationException: thrower"));
        // Only a and thrower remain: the duplicate and null registrations added nothing, gone was
        // dropped, and thrower, told first, threw without stopping a.
        Assert.Equal(2, ArenaSystems.LifecycleCount);
    }
}
