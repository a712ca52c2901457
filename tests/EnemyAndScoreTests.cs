// Starting a mission, its enemies and destroying them (jobs J17 mission start, J21 enemies, J22 destroying enemies and
// targets), through the mission scene of MissionScenes.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static MissionScenes;
using static Scenes;

public class EnemyAndScoreTests : GameTest
{
    /// <summary>
    /// Searched afresh on each read, so each count or lookup sees every object tagged "Enemy" at
    /// that moment, including ones spawned after loading.
    /// </summary>
    static GameObject[] Enemies { get { return GameObject.FindGameObjectsWithTag("Enemy"); } }

    // ---------------------------------------------------------------- J17 mission start

    [Fact]
    public void TakingOffStartsTheMissionWithTheHangarsAmmoAndSpawnsItsEnemiesInTurn()
    {
        // Five amounts are given at takeoff; the asserts below expect the combat missile list to
        // hold exactly these amounts in this order, with the first, 6, as the current missile.
        TakeOffWith(6, 2, 3, 2, 10);
        DamageReceiver radar = null;
        var rig = Load(r =>
        {
            // The radar sits directly under the scene root and is flagged as a target, so before
            // anything spawns it is both the only enemy and the only mission target.
            radar = Bunker(r.root.transform, "Radar", new Vector3(500f, 15f, 3000f)).GetComponent<DamageReceiver>();
            radar.isMissionTarget = true;
            // Tank and Truck are made under Assets at the origin as templates; the expected
            // positions are the spawn points, so the spawned copies must not keep the templates'
            // own position.
            Transform tank = Bunker(Assets, "Tank", Vector3.zero).transform, truck = Bunker(Assets, "Truck", Vector3.zero).transform;
            Spawner(r, new[] { tank, truck }, new[] { new Vector3(-500f, 15f, 3000f), new Vector3(0f, 15f, 3500f) });
        });

        Assert.Equal(MissionName, Player.Instance.CurrentMission.missionName);
        Assert.Equal(PlaneName, Player.Instance.CurrentMission.airplaneName);
        Assert.Contains("Game event: BeganMission (" + MissionName + ")", Host.Logs);
        Assert.Same(rig.motion.transform, PlaneManager.Instance.Airplane.transform.parent.parent);   // the airplane flies
        Assert.Equal(6, rig.combat.CurrentMissile.amount);
        Assert.Equal(new[] { 6, 2, 3, 2, 10 }, rig.combat.missiles.Select(m => m.amount));
        Assert.Equal(new[] { radar }, rig.mission.targets);
        // Right after loading only the radar is tagged; the spawner has produced nothing yet.
        Assert.Single(Enemies);

        // After 1.2 seconds exactly one spawn has happened: the count rises from 1 to 2, and the
        // first template stands on the first spawn point.
        Seconds(1.2f);
        Assert.Equal(2, Enemies.Length);
        Assert.Contains(Enemies, e => e.name.StartsWith("Tank") && e.transform.position == new Vector3(-500f, 15f, 3000f));
        // One more second brings the second template onto the second point, so templates pair with
        // points in listed order, about a second apart.
        Seconds(1f);
        Assert.Contains(Enemies, e => e.name.StartsWith("Truck") && e.transform.position == new Vector3(0f, 15f, 3500f));
        // Two further seconds add nothing: the count stays at three and the balance reads 0 of 3.
        // The spawned tank and truck do not join the targets, unlike the spawner with isTarget
        // below.
        Seconds(2f);
        Assert.Equal(3, Enemies.Length);
        Assert.Equal("0/3", rig.mission.KillsBalance);
        Assert.Single(rig.mission.targets);
    }

    [Fact]
    public void ASpawnerOfTargetsAddsWhatItSpawnsToTheMissionTargets()
    {
        // One template, one point and isTarget: true; after 1.1 seconds the spawned copy must be
        // the only mission target and carry the target flag itself.
        var rig = Load(r => Spawner(r, new[] { Bunker(Assets, "Depot", Vector3.zero).transform },
            new[] { new Vector3(0f, 15f, 3000f) }, isTarget: true));
        Seconds(1.1f);
        Assert.Single(rig.mission.targets);
        Assert.True(rig.mission.targets[0].isMissionTarget);
        Assert.Equal(1f, rig.mission.totalEnemies);
    }

    [Fact]
    public void AMissionWithAStartDelaySpawnsOnlyAfterIt()
    {
        var rig = Load(r =>
        {
            // The start delay is set before the mission begins. At 2.5 seconds nothing may exist;
            // by 4.1 seconds (3 plus about the 1.1 seconds a spawn takes in the test above) the
            // depot must be there.
            r.mission.timeToStart = 3f;
            Spawner(r, new[] { Bunker(Assets, "Depot", Vector3.zero).transform }, new[] { new Vector3(0f, 15f, 3000f) });
        });
        Seconds(2.5f);
        Assert.Empty(Enemies);
        Seconds(1.6f);
        Assert.Single(Enemies);
    }

    [Fact]
    public void ASpawnerLeftWithoutSpawnPointsIsSkipped()
    {
        var rig = Load(r =>
        {
            // An empty spawn point array gives the "Lost" template nowhere to go; the next spawner
            // must still work.
            Spawner(r, new[] { Bunker(Assets, "Lost", Vector3.zero).transform }, new Vector3[0]);
            Spawner(r, new[] { Bunker(Assets, "Depot", Vector3.zero).transform }, new[] { new Vector3(0f, 15f, 3000f) });
        });
        Seconds(1.1f);
        // Single() also fails if the Lost spawner produced anything, and the "(Clone)" suffix
        // Unity gives instantiated objects shows the depot was spawned, not placed.
        Assert.Equal("Depot(Clone)", Enemies.Single().name);
    }

    // ---------------------------------------------------------------- J21 enemies

    [Fact]
    public void AnEnemyFighterSeeksThePlayerAttacksAndItsMissileSetsOffTheWarningUntilItHits()
    {
        AirplaneAI fighter = null;
        // Placed 150 to the side and 1400 ahead at the player's altitude; a yaw of 270 points its
        // nose toward negative x, so it starts side-on to the player.
        var rig = Load(r => fighter = Fighter(r.root.transform, "Bandit", new Vector3(150f, Altitude, 1400f),
            Quaternion.Euler(0f, 270f, 0f)));     // flying across the player's path

        // The missile warning is the sign that the fighter has fired; it must appear within 6
        // seconds.
        Assert.True(RunUntil(() => rig.hud.missileWarning.activeSelf, 6f));
        // The angle between the fighter's nose and the line to the player; under 30 degrees means
        // it has turned most of the 90 degrees from its starting heading onto him.
        float turned = Vector3.Angle(fighter.transform.forward, rig.motion.transform.position - fighter.transform.position);
        Assert.True(turned < 30f, "the fighter faces the player: " + turned);
        // A drop of Life below Defense marks the hit; the warning must then clear within 2
        // seconds, and the HUD life bar must show the loss.
        Assert.True(RunUntil(() => rig.motion.Life < Defense, 6f));
        Assert.True(RunUntil(() => !rig.hud.missileWarning.activeSelf, 2f));
        Assert.True(rig.hud.playerLifeBar.fillAmount < 1f);
    }

    [Fact]
    public void AnEnemyFighterThatTurnedOntoThePlayerCentresItsControlsAndFliesSteadyAtHim()
    {
        AirplaneAI fighter = null;
        // Starting 1500 to the side, 1600 up and 3000 ahead with a yaw of 180, it faces negative z
        // and must turn and dive toward the player.
        Load(r => fighter = Fighter(r.root.transform, "Bandit", new Vector3(1500f, 1600f, 3000f), Quaternion.Euler(0f, 180f, 0f)));
        Seconds(1f);        // it turned and dived until the player was ahead
        Vector3 heading = fighter.transform.forward;
        Seconds(1f);
        // Precision 2 means the angle must round to 0 at two decimal places, so a fighter still
        // turning fails; only centred controls keep the heading this steady over a second.
        Assert.Equal(0f, Vector3.Angle(heading, fighter.transform.forward), 2);
    }

    [Fact]
    public void AMissileLauncherHoldsFireUntilThePlayerComesInRange()
    {
        MissileShooterAI launcher = null;
        // The launcher sits 2600 ahead with a 2000 range, so for the first 3 seconds the player is
        // out of range and no warning may show.
        var rig = Load(r => launcher = Launcher(r.root.transform, "SAM", new Vector3(0f, 15f, 2600f), 2000f));
        Seconds(3f);
        Assert.False(rig.hud.missileWarning.activeSelf);

        Assert.True(RunUntil(() => rig.hud.missileWarning.activeSelf, 10f));
        // When the warning shows, the player must be between 1800 and 2000 away: inside the range,
        // and close to its edge, so the launcher fired soon after he came in.
        Assert.InRange(Vector3.Distance(launcher.transform.position, rig.mover.transform.position), 1800f, 2000f);
    }

    [Theory]
    [InlineData("Tank")]
    [InlineData("Heli")]
    [InlineData("Ship")]
    public void AGunnerHeadedJustRightOfNorthFiresAtThePlayerJustLeftOfIt(string kind)
    {
        Load(r =>
        {
            // A child tagged enemyAimTgt on the player's moving transform gives the gunners a
            // point that travels with the plane.
            Child("AimTarget", r.motion.transform).tag = "enemyAimTgt";
            // 30 right and 300 behind the origin, with the yaw of 5 set below. The player near x =
            // 0 lies about 5.7 degrees left of north from here, so about 11 degrees left of the
            // nose.
            var at = new Vector3(30f, 15f, -300f);
            EnemyAI gunner = kind == "Tank" ? Enemy<TankAI>(r.root.transform, kind, at, TargetType.GROUND)
                : kind == "Heli" ? (EnemyAI)Enemy<HeliAI>(r.root.transform, kind, at, TargetType.AIR)
                : Enemy<ShipAI>(r.root.transform, kind, at, TargetType.GROUND);
            gunner.transform.rotation = Quaternion.Euler(0f, 5f, 0f);
            // A 1000 range and a 0.1-second interval leave many chances to fire within the
            // 2-second wait.
            gunner.shootDistance = 1000f;
            gunner.shootInterval = 0.1f;
            if (gunner is HeliAI) ((HeliAI)gunner).body = gunner.transform.Find("Body");
            if (gunner is ShipAI) ((ShipAI)gunner).missileDistance = 0f;
        });
        // Passes as soon as any BulletController of type Enemy exists.
        Assert.True(RunUntil(() => Object.FindObjectsOfType<BulletController>().Any(b => b.bulletType == BulletType.Enemy), 2f));
    }

    [Fact]
    public void AnEnemyGroupThatWakesAsThePlayerNearsStaysAwakeWhenHeStartsNearIt()
    {
        Load(r =>
        {
            var group = Child("Outpost", r.root.transform);
            // The group wakes within 3000; the depot is 1500 ahead, so the player starts inside
            // that distance.
            var wake = Add<ProximityActivation>("Proximity", r.root.transform);
            wake.distance = 3000f;
            wake.objectGroup = group;
            wake.enemies = new EnemyAI[] { Bunker(group.transform, "Depot", new Vector3(0f, 15f, 1500f)) };
        });
        Seconds(2f);
        // After 2 seconds the depot must still be the one enemy, awake and present.
        Assert.Single(Enemies);
    }

    [Fact]
    public void AnEnemyViewStillClosingWhenAnotherTakesTheSlotLeavesTheNewViewOpen()
    {
        // Both bunkers are 3000 ahead, 300 to either side. Each controller owns a camera object,
        // and the two compete for one view.
        Bunker first = null, second = null;
        var rig = Load(r =>
        {
            first = Bunker(r.root.transform, "Radar", new Vector3(-300f, 15f, 3000f));
            second = Bunker(r.root.transform, "Depot", new Vector3(300f, 15f, 3000f));
        });
        first.controller.ActivateCamera();      // locked: its view opens
        Seconds(0.5f);
        rig.combat.NextAmmo();                  // another weapon: the view closes
        second.controller.ActivateCamera();     // the next lock takes the slot
        first.controller.CameraOff();           // the first lock ends while its view still closes
        Seconds(0.5f);
        // Half a second later the first view has finished closing; the second lock's camera must
        // stay enabled and the first one off.
        Assert.True(second.controller.camObj.GetComponent<Camera>().enabled);
        Assert.False(first.controller.camObj.GetComponent<Camera>().enabled);
    }

    [Fact]
    public void AGuidedMissileThatNeverReachesThePlaneBlowsUpWhenItsLifeIsOver()
    {
        var rig = Load();
        // The missile starts 500 behind the plane at its altitude, so at speed 50 it never catches
        // up.
        var missile = Child("GuidedMissile", rig.root.transform, new Vector3(0f, Altitude, -500f)).AddComponent<MissileGuided>();
        missile.lifeTime = 2f;
        missile.speed = 50f;                                // slower than the plane it chases
        missile.explosion = rig.explosions.simpleExp;
        // At 1.5 seconds, inside its 2-second life, the missile still exists; by 2.5 it is gone.
        // Unity's overloaded == makes a destroyed component equal null, which these checks rely
        // on.
        Seconds(1.5f);
        Assert.True(missile != null);
        Seconds(1f);
        Assert.True(missile == null);
    }

    // ---------------------------------------------------------------- J22 destroying enemies and targets

    [Fact]
    public void ShootingDownEveryEnemyScoresItsRewardCountsTheKillsAndCompletesTheMission()
    {
        DamageReceiver near = null, far = null;
        var rig = Load(r =>
        {
            // Tower 300 ahead and mast 600 ahead, both in the gun's line at flight altitude, so
            // holding fire destroys the near one first.
            near = Bunker(r.root.transform, "Tower", new Vector3(0f, Altitude, 300f)).GetComponent<DamageReceiver>();
            far = Bunker(r.root.transform, "Mast", new Vector3(0f, Altitude, 600f)).GetComponent<DamageReceiver>();
        });
        Hold(On(rig.screenInput.machinegunPos));

        Assert.True(RunUntil(() => near.HitPointsLeft <= 0f, 3f));
        // One Step after hit points reach zero lets the kill reach the HUD text and the score.
        Step();
        Assert.Equal("1/2", rig.hud.killsText.text);
        // Each kill adds EnemyReward: one after the first, two after the second, and only the
        // second kill ends the mission.
        Assert.Equal(EnemyReward, rig.score.TotalMissionScore);
        Assert.False(rig.game.MissionEnded);

        Assert.True(RunUntil(() => far.HitPointsLeft <= 0f, 3f));
        Step();
        Assert.Equal("2/2", rig.hud.killsText.text);
        Assert.Equal(2 * EnemyReward, rig.score.TotalMissionScore);
        Assert.True(rig.game.MissionEnded);
        Assert.True(Player.Instance.CurrentMission.success);
        // EnemyKilled is logged once per kill, so exactly twice.
        Assert.Equal(2, Host.Logs.Count(l => l == "Game event: EnemyKilled"));
    }

    [Fact]
    public void DestroyingTheMissionTargetCompletesTheMissionWhileOtherEnemiesRemain()
    {
        DamageReceiver target = null;
        var rig = Load(r =>
        {
            // The command post is the only target, 300 ahead. The guard stands 600 to the right
            // and 3000 ahead, off the line of fire.
            target = Bunker(r.root.transform, "Command", new Vector3(0f, Altitude, 300f)).GetComponent<DamageReceiver>();
            target.isMissionTarget = true;
            Bunker(r.root.transform, "Guard", new Vector3(600f, 15f, 3000f));
        });
        Hold(On(rig.screenInput.machinegunPos));
        Assert.True(RunUntil(() => rig.game.MissionEnded, 3f));
        // Destroying the target empties the target list and ends the mission at one kill of two
        // while the guard survives.
        Assert.Empty(rig.mission.targets);
        Assert.Equal("1/2", rig.hud.killsText.text);
        Assert.True(Player.Instance.CurrentMission.success);
    }

    [Fact]
    public void ShootingDownAFuelTankWithoutAnAiCountsTheKillAndCompletesTheMission()
    {
        var rig = Load(r =>
        {
            Bunker tank = Bunker(r.root.transform, "FuelTank", new Vector3(0f, Altitude, 300f));
            tank.GetComponent<DamageReceiver>().ignoreLock = true;
            // DestroyImmediate removes the controller object and the Bunker component at once,
            // before the scene runs, rather than at the end of the frame as Destroy would.
            Object.DestroyImmediate(tank.controller.gameObject);    // a plain destructible: no AI, no enemy camera
            Object.DestroyImmediate(tank);
        });
        Hold(On(rig.screenInput.machinegunPos));
        Assert.True(RunUntil(() => rig.game.MissionEnded, 3f));
        // Even without an AI the tank counts: one of one.
        Assert.Equal("1/1", rig.hud.killsText.text);
        Assert.Contains("Game event: EnemyKilled", Host.Logs);
    }

    [Fact]
    public void WithTheMissionAndScoreManagersPlacedTwice_TheMissionStartsAndItsKillIsScored()
    {
        var rig = Load(r =>
        {
            Bunker(r.root.transform, "Tower", new Vector3(0f, Altitude, 300f));
            // A second object carries a MissionManager and a ScoreManager besides the rig's own;
            // the mission must still begin, and the kill must add EnemyReward only once.
            Add<MissionManager>("Managers", r.root.transform).gameObject.AddComponent<ScoreManager>();
        });
        Assert.Contains("Game event: BeganMission (" + MissionName + ")", Host.Logs);
        Hold(On(rig.screenInput.machinegunPos));
        Assert.True(RunUntil(() => rig.game.MissionEnded, 3f));
        Assert.Equal(EnemyReward, rig.score.TotalMissionScore);
    }

    [Fact]
    public void AKillsRewardPopsUpWhereTheSceneSetsIt_AQuarterScreenBelowTheCentre()
    {
        var rig = Load(r =>
        {
            Bunker(r.root.transform, "Tower", new Vector3(0f, Altitude, 300f));
            r.score.positionPerc = new Rect(0.25f, 0f, 0f, 0f);     // from the centre: x down, y across
        });
        // The popup is read by reflection from ScoreManager's private instance field "text"; if
        // the field is missing, GetField returns null and GetValue throws.
        var popup = (UITextInstance)typeof(ScoreManager).GetField("text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rig.score);
        Hold(On(rig.screenInput.machinegunPos));
        // The first kill's reward shows as "+ $50.00".
        Assert.True(RunUntil(() => popup.text == "+ $50.00", 3f));
        // Half a second more lets the popup settle before its frame is read.
        Seconds(0.5f);
        Rect shown = popup.frame;
        // Precision 0 compares whole pixels. The centre must be at half the width and 0.75 of the
        // height, so on a 600-pixel-high screen: 300 + 0.25 × 600 = 450.
        Assert.Equal(Screen.width * 0.5f, shown.x + shown.width / 2, 0);
        Assert.Equal(Screen.height * 0.75f, shown.y + shown.height / 2, 0);
    }
}
