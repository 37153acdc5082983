/*
 * Checks the ArenaBounds footprint measured from the Arena/Ground renderer, its fallback when no
 * usable floor is found, the warning and error it logs, and its Clamp and Contains queries.
 * Host.Floor builds a floor of the given size, and Host.Count counts printed log lines that
 * contain a text.
 */
using UnityEngine;
using Xunit;

public class BoundsTests
{
    private const string Missing = "[Warning] [ArenaBounds] no 'Arena/Ground'";

    [Fact]
    public void Footprint_is_measured_once_from_the_floor_renderer()
    {
        Host.Start();
        // A floor of 80 × 60 centred at (10, 0, 5) spans x −30..50 and z −25..35.
        Assert.Equal(-30f, ArenaBounds.MinX);
        Assert.Equal(50f, ArenaBounds.MaxX);
        Assert.Equal(-25f, ArenaBounds.MinZ);
        Assert.Equal(35f, ArenaBounds.MaxZ);
        Assert.Equal(80f, ArenaBounds.SizeX);
        Assert.Equal(60f, ArenaBounds.SizeZ);
        Assert.Equal(new Vector3(10f, 0f, 5f), ArenaBounds.Center);
        Assert.True(ArenaBounds.Measured);
        Assert.Equal(1, ArenaBounds.Generation);
    }

    [Fact]
    public void A_missing_or_inactive_floor_falls_back_with_one_warning_until_a_floor_is_measured()
    {
        // Deactivating the floor's parent hides it from GameObject.Find, which skips objects
        // inactive in the hierarchy. Two measures then log the missing-floor warning only once.
        Host.Start(() => Host.Floor(new Vector3(80f, 0.2f, 60f)).transform.parent.gameObject.SetActive(false));
        ArenaBounds.Measure();
        ArenaBounds.Measure();
        Assert.Equal(-54f, ArenaBounds.MinX);
        Assert.Equal(70f, ArenaBounds.MaxX);
        Assert.Equal(-50f, ArenaBounds.MinZ);
        Assert.Equal(62f, ArenaBounds.MaxZ);
        Assert.False(ArenaBounds.Measured);
        Assert.Equal(2, ArenaBounds.Generation);
        Assert.Equal(1, Host.Count(Missing));

        // After a floor has been measured again, the next miss in the bare scene warns anew,
        // bringing the count to 2.
        Host.Floor(new Vector3(80f, 0.2f, 60f));
        ArenaBounds.Measure();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Bare");
        ArenaBounds.Measure();
        Assert.Equal(2, Host.Count(Missing));
    }

    [Fact]
    public void A_floor_under_one_metre_keeps_the_previous_footprint_and_logs_an_error()
    {
        Host.Start();
        ArenaBounds.Measure();
        Object.Destroy(GameObject.Find("Arena"));
        // A floor only 0.5 deep is rejected. The earlier z limits and generation stay, and one
        // error is logged.
        Host.Floor(new Vector3(80f, 0.2f, 0.5f));
        ArenaBounds.Measure();
        Assert.Equal(-25f, ArenaBounds.MinZ);
        Assert.Equal(35f, ArenaBounds.MaxZ);
        Assert.True(ArenaBounds.Measured);
        Assert.Equal(1, ArenaBounds.Generation);
        Assert.Equal(1, Host.Count("[Error] [ArenaBounds]"));
    }

    [Fact]
    public void Clamp_limits_x_and_z_keeping_height_and_contains_counts_the_edges()
    {
        Host.Start();
        // x 100 clamps to 50 and z −40 to −25, while y keeps 3. Contains counts points on the
        // edges (−30, 35) as inside.
        Assert.Equal(new Vector3(50f, 3f, -25f), ArenaBounds.Clamp(new Vector3(100f, 3f, -40f)));
        Assert.Equal(new Vector3(0f, -2f, 0f), ArenaBounds.Clamp(new Vector3(0f, -2f, 0f)));
        Assert.True(ArenaBounds.Contains(new Vector3(-30f, 9f, 35f)));
        Assert.False(ArenaBounds.Contains(new Vector3(50.1f, 0f, 0f)));
        Assert.False(ArenaBounds.Contains(new Vector3(0f, 0f, -25.1f)));
    }
}
