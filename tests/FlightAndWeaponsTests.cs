// Flying and fighting in a mission (jobs J18 flying, J19 guns, J20 missiles, rockets, bombs and AGM), through the
// mission scene of MissionScenes.
using System.Linq;
using UnityEngine;
using Xunit;
using static MissionScenes;

public class FlightAndWeaponsTests : GameTest
{
    /// <summary>
    /// Heading is the forward vector of whatever object holds MoverController.Instance, read fresh
    /// on each use. A positive x means the nose has swung right, a negative y means it points down,
    /// so each test reads turns and dives from it.
    /// </summary>
    static Vector3 Heading { get { return MoverController.Instance.transform.forward; } }

    // ---------------------------------------------------------------- J18 flying

    [Fact]
    public void DraggingTheVirtualStickRightTurnsThePlaneRightAndLettingGoStopsTheTurn()
    {
        Load();
        // The stick is grabbed at a fixed screen point and dragged 200 pixels straight right, with
        // no vertical part, so the turn should be pure yaw; the y check to two decimals below
        // holds the nose level.
        var grab = new Vector2(300f, 300f);
        Hold(grab);
        Touch(TouchPhase.Moved, grab + new Vector2(200f, 0f));
        Seconds(1f);

        // An x above 0.3 after one second means the nose has swung right by more than asin(0.3),
        // about 17.5 degrees.
        Assert.True(Heading.x > 0.3f, "heading " + Heading);
        Assert.Equal(0f, Heading.y, 2);

        // The finger is lifted where the drag ended. The 1.5 seconds let the turn die out before
        // the heading is sampled.
        Release(grab + new Vector2(200f, 0f));
        Seconds(1.5f);
        Vector3 levelled = Heading;
        // A further second with Yaw at zero and x unchanged to three decimals shows the plane
        // holds its new heading. It neither keeps turning nor swings back to where it started.
        Seconds(1f);
        Assert.Equal(0f, MoverController.Instance.Yaw, 2);
        Assert.Equal(levelled.x, Heading.x, 3);
    }

    [Fact]
    public void WithTiltControlsTheMissionFirstCalibratesThePhoneThenTiltingItTurnsThePlane()
    {
        StateKeeper.Instance.MMControl = MovementControl.Accelerometer;
        StateKeeper.Instance.Sensitivity = 1f;
        // Gravity split equally between y and z, 0.7071 each, is the phone tilted 45 degrees. The
        // sensitivity and the control mode are set before Load so the mission starts in tilt mode.
        var held = new Vector3(0f, -0.7071f, -0.7071f);     // the phone held tilted towards the player
        Host.SetAcceleration(held);
        Load();
        Step(3);

        Assert.Equal(0f, Time.timeScale);                     // paused behind the calibration screen
        // A tap at the screen centre accepts the current tilt as level and unpauses the game.
        Tap(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));

        Assert.Equal(1f, Time.timeScale);
        Assert.True(StateKeeper.Instance.calibAccelThisSession);
        Seconds(1f);
        Assert.Equal(0f, Heading.x, 2);                       // held as calibrated: flies straight

        // Against the calibrated pose only x changes, from 0 to 0.5. y and z keep an equal share,
        // and the vector's length, sqrt(0.25 + 2 × 0.3721) ≈ 0.997, stays near one g.
        Host.SetAcceleration(new Vector3(0.5f, -0.61f, -0.61f));  // tilted to the right
        Seconds(2f);
        Assert.True(Heading.x > 0.2f, "heading " + Heading);
    }

    [Fact]
    public void TheGamepadStickPitchesThePlaneAndItsCameraButtonSwitchesTheView()
    {
        StateKeeper.Instance.MMControl = MovementControl.GamePad;
        var rig = Load();

        // A full forward deflection on the Vertical axis is held for a second, then zeroed so it
        // doesn't affect the camera checks.
        Host.SetAxis("Vertical", 1f);
        Seconds(1f);
        Assert.True(Heading.y < -0.2f, "stick forward dives: " + Heading);
        Host.SetAxis("Vertical", 0f);

        // The Camera button moves from cams[0] to cams[1], activating the new camera's object and
        // deactivating the old one. A second press returns to cams[0].
        Assert.Same(rig.follow.cams[0], rig.follow.CurrentCam());
        Button("Camera");
        Assert.Same(rig.follow.cams[1], rig.follow.CurrentCam());
        Assert.True(rig.follow.cams[1].gameObject.activeSelf);
        Assert.False(rig.follow.cams[0].gameObject.activeSelf);
        Button("Camera");
        Assert.Same(rig.follow.cams[0], rig.follow.CurrentCam());
    }

    [Fact]
    public void BoostSpeedsThePlaneUpThenCoolsDownBeforeItCanBeUsedAgain()
    {
        var rig = Load();
        Vector2 boost = On(rig.screenInput.boostPos);
        Hold(boost);
        // The throttle, not the body's speed, is watched. One more Step lets the Rigidbody's
        // velocity catch up before its magnitude is compared with BoostSpeed to one decimal.
        Assert.True(RunUntil(() => rig.mover.throttle >= BoostSpeed, 1f));
        Step();
        Assert.Equal(BoostSpeed, rig.mover.GetComponent<Rigidbody>().velocity.magnitude, 1);
        Assert.True(PlaneManager.Instance.Airplane.LeftTrail.activeSelf);

        // The button is still held here, so the boost must end on its own once its time is spent.
        Assert.True(RunUntil(() => rig.mover.throttle <= Speed, 2f));   // boost time over: back to cruise
        Release(boost);
        Seconds(0.3f);
        // With the cooldown running, a press held for 0.5 seconds must leave the throttle at
        // exactly Speed.
        Hold(boost);                                                       // pressed again during the cooldown
        Seconds(0.5f);
        Assert.Equal(Speed, rig.mover.throttle);
        Release(boost);

        // The wait starts after 0.8 seconds of the cooldown have already passed, so the cooldown
        // is surely over when the button is pressed again.
        Seconds(BoostCooldown);
        Hold(boost);
        Seconds(0.3f);
        Assert.True(rig.mover.throttle > Speed);
    }

    [Fact]
    public void ReleasingBoostEarlyNeedsNoCooldown()
    {
        var rig = Load();
        Vector2 boost = On(rig.screenInput.boostPos);
        Hold(boost);
        Seconds(0.2f);
        // The boost is cut after 0.2 seconds. RunUntil waits for IsBoosting to turn false, and an
        // immediate press then raises the throttle within 0.3 seconds, so an early release starts
        // no cooldown.
        Release(boost);
        Assert.True(RunUntil(() => !rig.mover.IsBoosting(), 1f));

        Hold(boost);
        Seconds(0.3f);
        Assert.True(rig.mover.throttle > Speed);
    }

    // ---------------------------------------------------------------- J19 guns

    [Fact]
    public void HoldingTheGunButtonHitsTheTargetAheadAndLettingGoCeasesFire()
    {
        DamageReceiver tower = null;
        var rig = Load(r =>
        {
            // The tower stands on the flight path, 400 ahead at flight altitude. Its hit points
            // are raised to 1000 so that a few bullets can't destroy it.
            tower = Bunker(r.root.transform, "Tower", new Vector3(0f, Altitude, 400f)).GetComponent<DamageReceiver>();
            tower.hitPoints = 1000f;
        });
        Vector2 gun = On(rig.screenInput.machinegunPos);
        Hold(gun);
        Assert.True(RunUntil(() => tower.HitPointsLeft < 1000f, 1.5f));
        Release(gun);
        // The 1.5 seconds let bullets already in flight arrive before the damage is read.
        Seconds(1.5f);                                   // the bullets on their way arrive

        float left = tower.HitPointsLeft;
        // The range means at least two bullets hit and the tower survived.
        Assert.InRange(left, 1f, 1000f - 2 * BulletDamage);
        // The damage must be a whole number of hits. A drop of 3 × BulletDamage passes, while 2.5
        // × BulletDamage fails.
        Assert.Equal(0f, (1000f - left) % BulletDamage);
        Seconds(1f);
        // A further second with no change, and no player bullets still active, shows the gun
        // stopped firing on release.
        Assert.Equal(left, tower.HitPointsLeft);
        Assert.Empty(Object.FindObjectsOfType<BulletController>().Where(b => b.bulletType == BulletType.Player));
    }

    [Fact]
    public void BulletsThatMissFlyTheirRangeAndGoBackToThePoolSoTheGunKeepsFiring()
    {
        var rig = Load();
        // The G key is held with nothing ahead, so every bullet misses.
        Host.SetKey(KeyCode.G, true);                    // the gun key held down
        Seconds(5f);
        // After 5 seconds there must be at least 20 bullets active, but never more than the pool
        // holds. Firing only keeps going if missed bullets go back to the pool once they have
        // flown their range.
        Assert.InRange(Object.FindObjectsOfType<BulletController>().Length, 20, rig.ammoPool.playerBulletAmmount);
        Host.SetKey(KeyCode.G, false);
        Seconds(3f);
        // Three seconds after the key is released, every bullet has run out its range and been
        // deactivated.
        Assert.Empty(Object.FindObjectsOfType<BulletController>());
    }

    // ---------------------------------------------------------------- J20 missiles, rockets, bombs, AGM

    [Fact]
    public void AMissileFiredAtTheLockedFighterHomesInAndDestroysIt()
    {
        AirplaneAI fighter = null;
        // The fighter faces the same way, 900 ahead on the flight path. RunUntil waits up to 1.5
        // seconds for it to become the nearest locked target.
        var rig = Load(r => fighter = Fighter(r.root.transform, "Bandit", new Vector3(0f, Altitude, 900f), Quaternion.identity));
        Assert.True(RunUntil(() => rig.lockTarget.NearestTarget() == fighter.gameObject, 1.5f));

        Tap(On(rig.screenInput.weaponsPos));
        // One missile fired leaves 5 in the rack. The EnemyKilled line in the host's log shows the
        // kill went through the game's event path.
        Assert.Equal(5, rig.combat.CurrentMissile.amount);
        Assert.True(RunUntil(() => fighter.GetComponent<DamageReceiver>().HitPointsLeft <= 0f, 3f));
        Assert.Contains("Game event: EnemyKilled", Host.Logs);
    }

    [Fact]
    public void TheMultiMissileSplitsOntoTheLockedFighterThoughASecondLockSystemWoke()
    {
        // Only the second rack, the multi missile, is loaded, with two, so one Comma press selects
        // MultiSlot.
        TakeOffWith(0, 2, 0, 0, 0);
        AirplaneAI fighter = null;
        var rig = Load(r => fighter = Fighter(r.root.transform, "Bandit", new Vector3(200f, Altitude, 900f), Quaternion.identity));
        Key(KeyCode.Comma);
        Assert.Equal(MultiSlot, rig.combat.CurrentMissileID);
        // A copy of the lock system is woken while the scene's own one exists. The test passes
        // only if the original keeps locking the fighter, 200 to the right and 900 ahead.
        Object.Instantiate(rig.lockTarget.gameObject);      // a second one in the scene gives way to the first
        Assert.True(RunUntil(() => rig.lockTarget.LockedEnemies().Contains(fighter.gameObject), 1.5f));

        Key(KeyCode.F);
        Assert.True(RunUntil(() => fighter.GetComponent<DamageReceiver>().HitPointsLeft <= 0f, 3f));
    }

    [Fact]
    public void WithNoTargetInLockRangeTheMissileFliesStraightAndMisses()
    {
        AirplaneAI fighter = null;
        // At 2600 ahead and 300 to the right the fighter is beyond lock range, so no target is
        // found after a second.
        var rig = Load(r => fighter = Fighter(r.root.transform, "Bandit", new Vector3(300f, Altitude, 2600f), Quaternion.identity));
        Seconds(1f);
        Assert.Null(rig.lockTarget.NearestTarget());

        Tap(On(rig.screenInput.weaponsPos));
        Assert.Equal(5, rig.combat.CurrentMissile.amount);
        // Single asserts that exactly one missile object exists.
        MissileController missile = Object.FindObjectsOfType<MissileController>().Single();
        Seconds(0.5f);
        // After half a second its forward x is still zero to three decimals: it has not turned
        // toward the fighter on the right.
        Assert.Equal(0f, missile.transform.forward.x, 3);
        Assert.True(RunUntil(() => !missile.gameObject.activeSelf, 4f));   // spent
        // The fighter keeps its full EnemyHitPoints once the missile has gone inactive.
        Assert.Equal(EnemyHitPoints, fighter.GetComponent<DamageReceiver>().HitPointsLeft);
    }

    [Fact]
    public void FiringWithAnEmptyRackOnlyClicks()
    {
        TakeOffWith(0, 0, 0, 0, 0);
        var rig = Load();
        // All racks are empty. One frame after the tap, the count stays 0 and no missile object
        // exists. The "Sounds" child's AudioSource holds the noAmmo clip.
        Tap(On(rig.screenInput.weaponsPos));
        Step();
        Assert.Equal(0, rig.combat.CurrentMissile.amount);
        Assert.Empty(Object.FindObjectsOfType<MissileController>());
        Assert.Same(rig.combat.noAmmo, rig.combat.transform.Find("Sounds").GetComponent<AudioSource>().clip);
    }

    [Fact]
    public void NextAndPreviousWeaponSkipEmptyRacks()
    {
        TakeOffWith(2, 0, 3, 0, 5);
        var rig = Load();
        Rect change = rig.screenInput.changeWeaponPos.GetRect();
        // The Rect has its y measured from the top, but touches count from the bottom. The
        // centre's y is therefore Screen.height − y − height/2, and "previous" is one button
        // height lower on screen.
        var next = new Vector2(change.x + change.width * 0.5f, Screen.height - change.y - change.height * 0.5f);
        var previous = new Vector2(next.x, next.y - change.height);     // the button below it

        // With racks 2, 0, 3, 0, 5 and the plain missile selected, next skips the empty multi rack
        // to the bomb. Next again skips the empty AGM to the rockets. A third next wraps round to
        // the missile, and previous wraps back to the rockets.
        Tap(next);
        Assert.Equal(BombSlot, rig.combat.CurrentMissileID);
        Step();
        // One frame after the bomb is chosen, the bomb aim's first child is shown.
        Assert.True(rig.bombAim.transform.GetChild(0).gameObject.activeSelf);    // the bomb aim mark shows
        Tap(next);
        Assert.Equal(RocketSlot, rig.combat.CurrentMissileID);
        Tap(next);
        Assert.Equal(MissileSlot, rig.combat.CurrentMissileID);
        Tap(previous);
        Assert.Equal(RocketSlot, rig.combat.CurrentMissileID);
    }

    [Fact]
    public void OnlyTheAgmLocksOntoAGroundTargetAndDestroysIt()
    {
        TakeOffWith(2, 0, 0, 2, 0);
        Bunker bunker = null;
        var rig = Load(r =>
        {
            // A ground target 15 high, 700 ahead, flagged so only the AGM may lock it.
            bunker = Bunker(r.root.transform, "Radar", new Vector3(0f, 15f, 700f));
            bunker.lockAgmOnly = true;
        });
        Seconds(1f);
        Assert.Null(rig.lockTarget.NearestTarget());        // an air-to-air missile won't lock a ground target

        // With racks missile 2 and AGM 2, next skips the empty multi and bomb racks to the AGM.
        Key(KeyCode.Comma);                                   // next weapon: the AGM
        Assert.Equal(AgmSlot, rig.combat.CurrentMissileID);
        Assert.True(RunUntil(() => rig.lockTarget.NearestTarget() == bunker.gameObject, 1.5f));
        Key(KeyCode.F);
        // One of the two AGMs is spent.
        Assert.Equal(1, rig.combat.CurrentMissile.amount);
        Assert.True(RunUntil(() => bunker.GetComponent<DamageReceiver>().HitPointsLeft <= 0f, 3f));
    }

    [Fact]
    public void RocketsFlyStraightAtWhatIsAheadAndCannotBeFiredAgainDuringTheirCooldown()
    {
        TakeOffWith(0, 0, 0, 0, 4);
        DamageReceiver tower = null;
        var rig = Load(r =>
        {
            tower = Bunker(r.root.transform, "Tower", new Vector3(0f, Altitude, 500f)).GetComponent<DamageReceiver>();
            tower.hitPoints = 1000f;
        });
        Key(KeyCode.Comma);
        Assert.Equal(RocketSlot, rig.combat.CurrentMissileID);

        Key(KeyCode.F);
        // The second press comes at once, inside the rocket cooldown, so only the first fires and
        // 3 of 4 remain.
        Key(KeyCode.F);                                       // again at once: still cooling down
        Assert.Equal(3, rig.combat.CurrentMissile.amount);
        Seconds(RocketCooldown);
        Key(KeyCode.F);
        Assert.Equal(2, rig.combat.CurrentMissile.amount);
        Assert.True(RunUntil(() => tower.HitPointsLeft <= 1000f - 2 * RocketDamage, 3f));
        Seconds(1f);
        // Exactly two rockets' worth of damage, held for a further second, shows both rockets
        // fired hit the tower and the blocked press launched nothing.
        Assert.Equal(1000f - 2 * RocketDamage, tower.HitPointsLeft);
    }

    [Fact]
    public void ABombDroppedWhenTheAimMarkIsOnTheTargetDestroysIt()
    {
        TakeOffWith(0, 0, 2, 0, 0);
        Bunker depot = null;
        var rig = Load(r => depot = Bunker(r.root.transform, "Depot", new Vector3(0f, 15f, 900f)));
        Key(KeyCode.Comma);
        Assert.Equal(BombSlot, rig.combat.CurrentMissileID);
        // The plane flies straight along +z, so the aim mark moves forward. Once its z reaches the
        // depot's, the mark is over the target. It is given up to 8 seconds for the 900 distance.
        Assert.True(RunUntil(() => rig.bombAim.AimPosition.z >= depot.transform.position.z, 8f));
        Assert.Equal(0f, rig.bombAim.AimPosition.y, 1);       // the mark sits on the ground

        Key(KeyCode.F);
        // One of the two bombs is spent, and the depot must be destroyed within 5 seconds.
        Assert.Equal(1, rig.combat.CurrentMissile.amount);
        Assert.True(RunUntil(() => depot.GetComponent<DamageReceiver>().HitPointsLeft <= 0f, 5f));
    }

    [Fact]
    public void TheSixthBombOfAMissionStillExplodesOnItsTarget()
    {
        TakeOffWith(0, 0, 6, 0, 0);
        Bunker depot = null;
        // The depot is put farther off, at 1400, so the first five bombs fall short of it.
        var rig = Load(r => depot = Bunker(r.root.transform, "Depot", new Vector3(0f, 15f, 1400f)));
        Key(KeyCode.Comma);
        for (int i = 0; i < 5; i++)
            Key(KeyCode.F);                                   // five dropped on open ground
        Assert.True(RunUntil(() => rig.bombAim.AimPosition.z >= depot.transform.position.z, 12f));
        // The sixth and last bomb is dropped once the mark is over the depot, and it empties the
        // rack.
        Key(KeyCode.F);
        Assert.Equal(0, rig.combat.CurrentMissile.amount);
        Assert.True(RunUntil(() => depot.GetComponent<DamageReceiver>().HitPointsLeft <= 0f, 5f));
    }
}
