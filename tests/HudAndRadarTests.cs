// J31: the HUD (life bar, missile warning), the radar (its camera and blips, the minimap), the compass arrow, the lock
// markers and the radio messages, in the mission scene of MissionScenes.
using System.Reflection;
using UnityEngine;
using Xunit;
using static MissionScenes;
using static Scenes;

public class HudAndRadarTests : GameTest
{
    static float CompassHeading()
    {
        float z = Current.screenInput.CompassSpt.eulerAngles.z % 360f;
        return z > 180f ? z - 360f : z < -180f ? z + 360f : z;
    }

    // The radar's on-screen button: the radar rect the ScreenInput places (pixels from the top left), as a touch.
    static Vector2 OnRadar(MissionRig rig)
    {
        Rect radar = rig.screenInput.radarPos;
        return new Vector2(radar.x + radar.width * 0.5f, Screen.height - radar.y - radar.height * 0.5f);
    }

    // A missile site ahead and to the right, a target of the mission, with its blip for the radar camera.
    static MissileShooterAI MissileSite(MissionRig r)
    {
        var sam = Launcher(r.root.transform, "SAM", new Vector3(600f, 15f, 1500f), 3000f);
        sam.GetComponent<DamageReceiver>().isMissionTarget = true;
        Child("RadarBlip", sam.transform).AddComponent<MinimapMarker>();
        return sam;
    }

    [Fact]
    public void AMissileSiteAhead_ShowsOnRadarAndCompass_ItsLaunchIsCalledOverTheRadio_AndTheHitLowersTheLifeBar()
    {
        Radar radar = null;
        var rig = Load(r =>
        {
            MissileSite(r);
            Compass(r);
            radar = Add<Radar>("Radar", r.root.transform);
        });
        Seconds(1f);
        Assert.Equal(-21.8f, CompassHeading(), 1);
        var blip = Object.FindObjectOfType<MinimapMarker>().transform;
        Assert.Null(blip.parent);
        Assert.Equal(new Vector3(600f, 7000f, 1500f), blip.position);
        Assert.Equal(rig.motion.transform.position, radar.CenterObject.transform.position);
        Assert.False(rig.hud.missileWarning.activeSelf);
        Assert.Equal("", rig.avatar.text.text);

        Assert.True(RunUntil(() => rig.hud.missileWarning.activeSelf));
        Assert.Equal(Localization.GlobalStr("PM_INCOMING"), rig.avatar.text.text);
        Assert.True(rig.avatar.canvas.activeSelf);

        Assert.True(RunUntil(() => rig.motion.LifeNormalized < 1f));
        Assert.Equal(rig.motion.LifeNormalized, rig.hud.playerLifeBar.fillAmount);
        Assert.True(RunUntil(() => rig.avatar.text.text == Localization.GlobalStr("PM_HIT"), 5f));
    }

    [Fact]
    public void WithTheCompassAndRadioPlacedTwice_TheCompassPointsAtTheApproach_AndTheLaunchIsCalledOverTheRadio()
    {
        var rig = Load(r =>
        {
            MissileSite(r);
            LandingCourse(r, false, new Vector3(30f, Altitude, 300f), new Vector3(0f, Altitude, 450f));
            Compass(r);
            Add<AvatarPlayback>("Radio", r.root.transform);
        });
        Seconds(1f);
        Assert.Equal(-5.7f, CompassHeading(), 1);      // the first gate, not the missile site
        Assert.True(RunUntil(() => rig.hud.missileWarning.activeSelf));
        Assert.Equal(Localization.GlobalStr("PM_INCOMING"), rig.avatar.text.text);
    }

    [Fact]
    public void TappingTheRadar_ShowsTheMapForFourSeconds_AndPausingHidesRadarAndRadio()
    {
        var rig = Load(r => { MissileSite(r); Compass(r); PauseMenu(r); });
        Assert.True(rig.radar.targetCam.enabled);
        Assert.False(rig.minimap.Cam.enabled);

        Tap(OnRadar(rig));
        Assert.True(rig.minimap.Cam.enabled);
        Assert.False(rig.radar.targetCam.enabled);
        Assert.True(rig.screenInput.CompassSpt.hidden);
        Seconds(4.2f);
        Assert.False(rig.minimap.Cam.enabled);
        Assert.True(rig.radar.targetCam.enabled);
        Assert.False(rig.screenInput.CompassSpt.hidden);

        Tap(On(rig.screenInput.pausePos));
        Assert.True(rig.game.IsPaused);
        Assert.False(rig.radar.targetCam.enabled);
        Assert.False(rig.avatar.canvas.activeSelf);
        Key(KeyCode.Escape);                            // back to the mission
        Assert.False(rig.game.IsPaused);
        Assert.True(rig.radar.targetCam.enabled);
        Assert.True(rig.avatar.canvas.activeSelf);
    }

    // LockTarget keeps its markers to itself: read them as the screen shows them.
    static LockedInfo Marker(MissionRig rig)
    {
        var infos = (LockedInfo[])typeof(LockTarget).GetField("lockedInfos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rig.lockTarget);
        return infos[0];
    }

    [Fact]
    public void AGroundTargetAhead_GetsAMarker_AndOnlyAGroundMissileLocksIt_WithTheDiamondOnTheMarker()
    {
        MissileShooterAI sam = null;
        var rig = Load(r => sam = Launcher(r.root.transform, "SAM", new Vector3(0f, 40f, 900f), 100f));
        Seconds(0.5f);
        LockedInfo marker = Marker(rig);
        Assert.Same(sam.gameObject, marker.go);
        Assert.False(marker.sprite.hidden);
        Seconds(1f);                                    // the air-to-air missile is up: no lock
        Assert.True(marker.lockspt.hidden);
        Assert.Empty(rig.lockTarget.LockedEnemies());

        rig.combat.SetAmmo(AgmSlot);
        Seconds(1f);
        marker = Marker(rig);
        Assert.Equal(new[] { sam.gameObject }, rig.lockTarget.LockedEnemies());
        Assert.False(marker.sprite.hidden);
        Assert.False(marker.lockspt.hidden);
        Vector3 was = marker.sprite.position;
        Seconds(1f);
        Assert.NotEqual(was, marker.sprite.position);   // the target moves on the screen as the plane closes in
        Assert.Equal(marker.sprite.position, marker.lockspt.position);
    }
}
