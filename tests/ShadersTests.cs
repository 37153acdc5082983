/*
 * Checks where ArenaShaders gets its seven shaders. With no ArenaShaderSet in Resources, each
 * shader comes from Shader.Find by name and a single warning is logged. With the asset registered,
 * each shader is the asset's own field and nothing is logged. Host.Start makes a fresh log, so
 * counts cover one test only.
 */
using UnityEngine;
using Xunit;

public class ShadersTests
{
    private const string Fallback = "[Warning] [ArenaShaders] No ArenaShaderSet";

    private static Shader[] All() => new[] { ArenaShaders.Unlit, ArenaShaders.Lit, ArenaShaders.TronSurface, ArenaShaders.Dissolve,
        ArenaShaders.DamageState, ArenaShaders.ForceField, ArenaShaders.FogFullscreen };

    [Fact]
    public void Without_the_asset_each_shader_comes_from_shader_find_with_one_warning()
    {
        Host.Start();
        Assert.Equal(new[] { "Universal Render Pipeline/Unlit", "Universal Render Pipeline/Lit", "Arena/TronSurface", "Arena/Dissolve",
            "Arena/DamageState", "Arena/ForceField", "Arena/FogFullscreen" }, System.Array.ConvertAll(All(), s => s.name));
        // A second round of lookups must not log the warning again, so the count of 1 shows that
        // repeated lookups stay silent.
        All();
        Assert.Equal(1, Host.Count(Fallback));
    }

    [Fact]
    public void The_asset_in_resources_supplies_its_shaders_and_nothing_is_logged()
    {
        Host.Start(() =>
        {
            var set = ScriptableObject.CreateInstance<ArenaShaderSet>();
            set.unlit = new Shader();
            set.lit = new Shader();
            set.tronSurface = new Shader();
            set.dissolve = new Shader();
            set.damageState = new Shader();
            set.forceField = new Shader();
            set.fogFullscreen = new Shader();
            Player.AddResource("ArenaShaderSet", set);
        });
        ArenaShaderSet asset = Resources.Load<ArenaShaderSet>("ArenaShaderSet");
        Assert.Equal(new[] { asset.unlit, asset.lit, asset.tronSurface, asset.dissolve, asset.damageState, asset.forceField, asset.fogFullscreen }, All());
        Assert.Equal(0, Host.Count(Fallback));
    }
}
