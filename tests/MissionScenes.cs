// Unity's part for the mission tests (shared by every mission test class): builds, in code, the objects a mission
// scene and its prefabs hold, with the game's own components and their inspector fields set, loads the scene, and
// plays the physics engine (moves free bodies, answers rays and overlaps, sends OnTriggerEnter/Exit) as it steps.
//
//   var rig = MissionScenes.Load(r => MissionScenes.Bunker(r.root.transform, "Bunker", new Vector3(0, 15, 400)));
//   MissionScenes.Step(30);
//
// MissionScenes.Load builds the scene under one inactive root, lets the caller add its own objects (enemies, spawners,
// mission settings), then wakes it all at once, as Unity loads a scene. Keep the public members stable: other mission
// test classes use them; add new parts as new members.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Survival;
using Object = UnityEngine.Object;
using static Scenes;

// The parts of a loaded mission scene.
public class MissionRig
{
    public GameObject root;
    public UIManager ui;
    public PlaneManager planes;
    public MoverController mover;
    public AirplaneMotion motion;
    public AirplaneCombat combat;
    public MachineGun gun;
    public LockTarget lockTarget;
    public FollowAirplane follow;
    public RadarCamera radar;
    public MinimapCamera minimap;
    public AmmoPool ammoPool;
    public MissilePool missilePool;
    public ExplosionPool explosions;
    public HUD hud;
    public AvatarPlayback avatar;
    public PilotMessages pilot;
    public ScoreManager score;
    public EnemyCameraControl enemyCams;
    public MovementEffect movementEffect;
    public MissileDetection missileDetection;
    public BombAimController bombAim;
    public ScreenInput screenInput;
    public GameInput gameInput;
    public AdjustAccelerometer adjustAccel;
    public GameController game;
    public MissionManager manager;
    public Mission mission;
    public WeaponManager weapons;
}

public static class MissionScenes
{
    public const string Name = "Mission01";
    public const string MissionName = "Operation Test";
    public const string PlaneName = "F-Test";

    // The player's airplane (its prefab's values).
    public const float Speed = 100f, BoostSpeed = 200f, BoostTime = 1f, BoostCooldown = 3f, Defense = 100f;
    public const float Altitude = 60f;
    // Weapon slots as the hangar and the HUD order them.
    public const int MissileSlot = 0, MultiSlot = 1, BombSlot = 2, AgmSlot = 3, RocketSlot = 4;
    // Damage of one player bullet, one missile; hit points of an enemy.
    public const float BulletDamage = 10f, MissileDamage = 100f, EnemyHitPoints = 100f;
    public const int EnemyReward = 50;
    public const float RocketDamage = 60f, RocketCooldown = 0.5f;

    // Layers as the project's settings name them.
    public static readonly int PlayerLayer = LayerMask.NameToLayer("Player");
    public static readonly int EnemyLayer = LayerMask.NameToLayer("Enemy");
    public static readonly int TerrainLayer = LayerMask.NameToLayer("Terrain");
    public static readonly int PlayerShotLayer = LayerMask.NameToLayer("PlayerShot");
    public static readonly int EnemyShotLayer = LayerMask.NameToLayer("EnemyShot");

    // ---------------------------------------------------------------- building blocks

    static GameObject assets;

    // Prefabs and other assets live outside every scene: kept under an inactive holder that scene loads leave alone.
    public static Transform Assets
    {
        get
        {
            if (assets == null) assets = Holder("Assets");
            return assets.transform;
        }
    }

    // ---------------------------------------------------------------- before the mission

    // The weapons the player takes off with: WeaponManager comes from the hangar and lives on (DontDestroyOnLoad),
    // loaded by Hangar.TakeOff with the amounts bought. Slots: missile, multi missile, bomb, AGM, rockets.
    public static WeaponManager TakeOffWith(params int[] amounts)
    {
        var go = new GameObject("WeaponManager");
        go.SetActive(false);
        var manager = go.AddComponent<WeaponManager>();
        manager.weapons = new[]
        {
            Weapon("Missile", AmmoType.GUIDED_MISSILE, TargetType.AIR, false),
            Weapon("MultiMissile", AmmoType.GUIDED_MISSILE, TargetType.AIR, true),
            Weapon("Bomb", AmmoType.BOMB, TargetType.GROUND, false),
            Weapon("AGM", AmmoType.GUIDED_MISSILE, TargetType.GROUND, false),
            Weapon("Rocket", AmmoType.UNGUIDED_MISSILE, TargetType.ALL, false),
        };
        manager.weapons[RocketSlot].cooldown = RocketCooldown;
        for (int i = 0; i < manager.weapons.Length && i < amounts.Length; i++)
            manager.weapons[i].amount = amounts[i];
        go.SetActive(true);
        manager.LoadAmmo(manager.weapons);     // as Hangar.TakeOff does: these are the amounts a retry starts with
        return manager;
    }

    static CAmmoContainer Weapon(string name, AmmoType type, TargetType target, bool multi)
    {
        return new CAmmoContainer { aName = name, discTag = name, type = type, targetType = target, isMulti = multi, maxAmount = 8 };
    }

    // ---------------------------------------------------------------- the scene

    // The scene loaded last (also after a reload of the scene by name, e.g. a retry).
    public static MissionRig Current;
    static Action<MissionRig> placing;
    static GameObject registeredWith;

    // Registers the mission scene, loads it and steps until every object has started (the mission has begun).
    // placeObjects runs while the scene is still asleep: add enemies, spawners, set the mission's fields there; it runs
    // again whenever the scene is loaded anew.
    public static MissionRig Load(Action<MissionRig> placeObjects = null)
    {
        if (WeaponManager.Instance == null)
            TakeOffWith(6, 2, 3, 2, 10);
        placing = placeObjects;
        if (registeredWith == null || registeredWith != Assets.gameObject)
        {
            registeredWith = Assets.gameObject;
            Host.RegisterPrefab("IngameRetryCoins", RetryCoinsPrefab());
            Host.RegisterScene(Name, () =>
            {
                Current = Build();
                if (placing != null) placing(Current);
                Current.root.SetActive(true);
            });
        }
        UsePhysics();
        Host.FrameTime = Time.fixedDeltaTime;   // 50 frames a second: one physics step a frame, as Unity runs then
        SceneManager.LoadScene(Name);
        Host.Step();    // the load happens at the end of this frame
        Step();         // every object starts; the mission begins
        return Current;
    }

    // The scene's objects, in the order Unity wakes and starts them (script execution order): the UI and the
    // player's rig first, the mission's controller last.
    static MissionRig Build()
    {
        var rig = new MissionRig { weapons = WeaponManager.Instance };
        rig.root = new GameObject(Name);
        rig.root.SetActive(false);
        Transform r = rig.root.transform;

        var terrain = Child("Terrain", r, new Vector3(0f, -1f, 0f));
        terrain.tag = "Terrain";
        terrain.layer = TerrainLayer;
        terrain.transform.localScale = new Vector3(20000f, 2f, 20000f);
        terrain.AddComponent<Collider>();

        BuildUI(rig, r);
        BuildPlayer(rig, r);
        BuildCameras(rig, r);
        BuildPools(rig, r);
        BuildHud(rig, r);
        BuildInput(rig, r);
        BuildMission(rig, r);
        return rig;
    }

    static void BuildUI(MissionRig rig, Transform r)
    {
        rig.ui = Add<UIManager>("UI", r);
        rig.ui.gameObject.AddComponent<UI>().uiCamera = rig.ui.gameObject.AddComponent<Camera>();
        rig.ui.uiText = Add<UIToolkit>("UIText", rig.ui.transform);
        rig.ui.uiGameplay = Add<UIToolkit>("UIGameplay", rig.ui.transform);
        rig.ui.uiHangarEnd = Add<UIToolkit>("UIHangarEnd", rig.ui.transform);
        rig.ui.enemyNameColor = Color.white;
        rig.ui.enemyLifeNormColor = Color.green;
        rig.ui.enemyLifeDangerColor = Color.red;
    }

    static void BuildPlayer(MissionRig rig, Transform r)
    {
        rig.planes = Add<PlaneManager>("PlaneManager", r);
        rig.planes.pack = AirplanePackPrefab();

        // The physics body the controls steer.
        rig.mover = Add<MoverController>("Mover", r);
        rig.mover.transform.position = new Vector3(0f, Altitude, 0f);
        var body = rig.mover.gameObject.AddComponent<Rigidbody>();
        body.useGravity = false;
        rig.mover.gameObject.AddComponent<AudioSource>();
        rig.mover.aimAssistMask = 1 << EnemyLayer;
        rig.mover.detectCollision = 1 << TerrainLayer;
        rig.mover.altitudeMask = 1 << TerrainLayer;

        // The airplane that follows it, with its weapons and its hull.
        var player = Child("Player", r, new Vector3(0f, Altitude, 0f));
        player.tag = "Player";
        player.layer = PlayerLayer;
        player.AddComponent<Rigidbody>().isKinematic = true;
        player.AddComponent<AudioSource>();
        Add<AudioSource>("Sounds", player.transform);
        Add<AudioSource>("MachinegunAudio", player.transform);
        var hull = Child("Hull", player.transform);
        hull.tag = "DestructiveCollider";
        hull.layer = PlayerLayer;
        hull.transform.localScale = new Vector3(12f, 4f, 12f);
        hull.AddComponent<Collider>();

        rig.motion = player.AddComponent<AirplaneMotion>();
        rig.motion.target = rig.mover.gameObject;
        rig.motion.damp = 20f;
        rig.motion.damageSmoke = Add<ParticleSystem>("DamageSmoke", player.transform);
        rig.motion.damageFire = Add<ParticleSystem>("DamageFire", player.transform);
        rig.motion.groundHitParticle = Add<ParticleSystem>("GroundHit", player.transform);
        rig.motion.metalHit = Add<ParticleSystem>("MetalHit", player.transform);
        rig.motion.groundHitSound = Add<AudioSource>("GroundHitSound", player.transform);
        rig.motion.hitParticleRange = Vector3.one;

        rig.combat = player.AddComponent<AirplaneCombat>();
        rig.combat.switchAmmo = new AudioClip();
        rig.combat.noAmmo = new AudioClip();
        rig.gun = player.AddComponent<MachineGun>();

        rig.lockTarget = Add<LockTarget>("LockTarget", r);
        LockTarget lt = rig.lockTarget;
        lt.radius = 2000;
        lt.scanInterval = 0.2f;
        lt.maxAngle = 30f;
        lt.scanMask = 1 << EnemyLayer;
        lt.maxTargets = 4;
        lt.iconProp = 5f;
        lt.lockProp = 4f;
        lt.steadyProp = 5f;
        lt.steadyAmnt = 50f;
        lt.crossProp = 5f;
        lt.lockDistance = 1500f;
        lt.multiLockProp = 50f;
        lt.multiReleaseProp = 70f;
        lt.singleLockProp = 30f;
        lt.singleReleaseProp = 50f;
        lt.lockSnd = lt.gameObject.AddComponent<AudioSource>();
        lt.lockColor = Color.red;
    }

    // The airplane pack with the one free airplane (id 0, the player's airplane at the first start).
    static AirplanePack AirplanePackPrefab()
    {
        var plane = Add<Airplane>(PlaneName, Assets);
        plane.id = 0;
        plane.pName = PlaneName;
        plane.isAvailable = true;
        plane.speed = Speed;
        plane.boostSpeed = BoostSpeed;
        plane.boostTime = BoostTime;
        plane.boostCooldown = BoostCooldown;
        plane.boostAccel = 200f;
        plane.agility = 45f;
        plane.defense = Defense;
        plane.ammoLimit = new[] { 8, 4, 4, 4, 20 };
        plane.flameExaustor = Add<FlameExaustor>("Exhaust", plane.transform);
        plane.flameExaustor.flames = new[] { Add<Animation>("Flame", plane.flameExaustor.transform).gameObject };
        plane.LeftTrail = Child("LeftTrail", plane.transform);
        plane.RightTrail = Child("RightTrail", plane.transform);
        plane.missileLaunchPos = new[]
        {
            Child("MissileL", plane.transform, new Vector3(-3f, -1f, 0f)).transform,
            Child("MissileR", plane.transform, new Vector3(3f, -1f, 0f)).transform,
        };
        plane.cannonPos = new[]
        {
            Child("CannonL", plane.transform, new Vector3(-1f, 0f, 8f)).transform,
            Child("CannonR", plane.transform, new Vector3(1f, 0f, 8f)).transform,
        };
        plane.elevator = Child("Elevator", plane.transform).transform;
        plane.aileronL = Child("AileronL", plane.transform).transform;
        plane.aileronR = Child("AileronR", plane.transform).transform;
        plane.rudder = Child("Rudder", plane.transform).transform;
        var container = Add<PlaneContainer>("PlaneContainer", Assets);
        container.airplane = plane;
        container.requisites = new int[0];
        var pack = Add<AirplanePack>("AirplanePack", Assets);
        pack.specialMiFreeAirplanes = new[] { container };
        return pack;
    }

    static void BuildCameras(MissionRig rig, Transform r)
    {
        rig.follow = Add<FollowAirplane>("CameraRig", r);
        rig.follow.transform.position = rig.mover.transform.position;
        rig.follow.gameObject.AddComponent<ShakeEffect>();
        rig.follow.cams = new[]
        {
            AirplaneCam("ChaseCam", rig.follow.transform, new Vector3(0f, 4f, -20f)),
            AirplaneCam("CockpitCam", rig.follow.transform, new Vector3(0f, 1f, 2f)),
        };

        var radar = Child("RadarCamera", r);
        rig.radar = radar.AddComponent<RadarCamera>();
        rig.radar.targetCam = radar.AddComponent<Camera>();

        var minimap = Child("MinimapCamera", r, new Vector3(0f, 3000f, 0f));
        minimap.AddComponent<Camera>().rect = new Rect(0.3f, 0.2f, 0.4f, 0.6f);
        rig.minimap = minimap.AddComponent<MinimapCamera>();
    }

    static AirplaneCamera AirplaneCam(string name, Transform rig, Vector3 offset)
    {
        var cam = Add<AirplaneCamera>(name, rig);
        cam.transform.localPosition = offset;
        cam.cam = cam.gameObject.AddComponent<Camera>();
        cam.cam.farClipPlane = 5000f;
        cam.camTransf = cam.transform;
        return cam;
    }

    static void BuildPools(MissionRig rig, Transform r)
    {
        rig.ammoPool = Add<AmmoPool>("AmmoPool", r);
        rig.ammoPool.gameObject.AddComponent<AudioSource>();
        rig.ammoPool.ammoHitSnds = new[] { new AudioClip() };
        rig.ammoPool.playerBulletAmmount = 60;
        rig.ammoPool.playerBulletPref = BulletPrefab("PlayerBullet", BulletType.Player, PlayerShotLayer, BulletDamage);
        rig.ammoPool.enemyBulletAmmount = 60;
        rig.ammoPool.enemyBulletPref = BulletPrefab("EnemyBullet", BulletType.Enemy, EnemyShotLayer, 5f);

        rig.missilePool = Add<MissilePool>("MissilePool", r);
        rig.missilePool.gameObject.AddComponent<AudioSource>();
        MissilePool mp = rig.missilePool;
        mp.simpleMissilePref = MissilePrefab<MissileController>("Missile", MissilePool.Type.SIMPLE, 1 << EnemyLayer).gameObject;
        var multi = MissilePrefab<MultiMissileController>("MultiMissile", MissilePool.Type.MULTI, 1 << EnemyLayer);
        multi.amount = 4;
        multi.dispatchTime = 0.3f;
        mp.multiPref = multi.gameObject;
        var rocket = MissilePrefab<MissileController>("Rocket", MissilePool.Type.ROCKET, 1 << EnemyLayer);
        rocket.damage = RocketDamage;
        mp.rocketPref = rocket.gameObject;
        var agm = Add<AirToGroundController>("AGM", Assets);
        agm.camObj = Add<Camera>("AgmCam", agm.transform).gameObject;
        MissileSetup(agm, MissilePool.Type.AGM, 1 << EnemyLayer | 1 << TerrainLayer);
        agm.damage = 200f;
        mp.AGM_Pref = agm.gameObject;
        mp.bombPref = BombPrefab().gameObject;
        var enemyMissile = Add<MissileControllerAI>("EnemyMissile", Assets);
        MissileSetup(enemyMissile, MissilePool.Type.ENEMY_SIMPLE, 1 << PlayerLayer);
        enemyMissile.maxSpeed = 300f;
        enemyMissile.damage = 20f;
        mp.enemySimplePref = enemyMissile.gameObject;
        var trail = Add<ParticleSystem>("Trail", Assets);
        trail.gameObject.AddComponent<MeshRenderer>();
        mp.trailPref = trail.gameObject;

        rig.explosions = Add<ExplosionPool>("ExplosionPool", r);
        rig.explosions.simpleExp = Add<ExplosionController>("Explosion", Assets).gameObject;
        Add<ParticleSystem>("Fire", rig.explosions.simpleExp.transform);
        rig.explosions.hugeExp = Add<ExplosionController>("HugeExplosion", Assets).gameObject;
        rig.explosions.hugeExp.AddComponent<AudioSource>();
    }

    static Transform BulletPrefab(string name, BulletType type, int layer, float damage)
    {
        var bullet = Add<BulletController>(name, Assets);
        bullet.tag = "tiro";
        bullet.gameObject.layer = layer;
        bullet.gameObject.AddComponent<Collider>().isTrigger = true;
        bullet.bulletType = type;
        bullet.bulletSpeed = 500f;
        bullet.maxDist = 1000f;
        bullet.damage = damage;
        return bullet.transform;
    }

    static T MissilePrefab<T>(string name, MissilePool.Type type, int mask) where T : MissileController
    {
        var missile = Add<T>(name, Assets);
        MissileSetup(missile, type, mask);
        return missile;
    }

    static void MissileSetup(MissileController missile, MissilePool.Type type, int mask)
    {
        missile.type = type;
        missile.mask = mask;
        missile.maxSpeed = 600f;
        missile.velocityAdd = 400f;
        missile.lifetime = 6f;
        missile.minAimDistance = 20f;
        missile.damage = MissileDamage;
        missile.explosionType = ExplosionPool.ExplosionType.simple;
        missile.missile = Child("Body", missile.transform);
        missile.flameRenderer = Add<MeshRenderer>("Flame", missile.transform);
    }

    static Bomb BombPrefab()
    {
        var bomb = Add<Bomb>("Bomb", Assets);
        MissileSetup(bomb, MissilePool.Type.BOMB, 1 << EnemyLayer | 1 << TerrainLayer);
        bomb.gameObject.layer = PlayerShotLayer;
        bomb.gameObject.AddComponent<Collider>().isTrigger = true;
        bomb.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        bomb.gameObject.AddComponent<AudioSource>();
        bomb.camObj = Add<Camera>("BombCam", bomb.transform).transform;
        bomb.camHeigth = 100;
        bomb.animObj = bomb.missile;
        bomb.animObj.AddComponent<Animation>();
        bomb.animName = "Fins";
        bomb.explosionRadius = 50f;
        bomb.damage = 300f;
        return bomb;
    }

    static void BuildHud(MissionRig rig, Transform r)
    {
        rig.hud = Add<HUD>("HUD", r);
        HUD hud = rig.hud;
        hud.canvas = Child("HudCanvas", hud.transform);
        hud.playerLifeBar = Add<Image>("PlayerLife", hud.canvas.transform);
        hud.tgtLifeBarObj = Child("TargetLife", hud.canvas.transform);
        hud.tgtLifeBar = Add<Image>("Bar", hud.tgtLifeBarObj.transform);
        hud.tgtNameText = Add<Text>("Name", hud.tgtLifeBarObj.transform);
        hud.killsText = Add<Text>("Kills", hud.canvas.transform);
        hud.missileWarning = Child("MissileWarning", hud.canvas.transform);
        hud.warning = Child("Warning", hud.canvas.transform);

        rig.avatar = Add<AvatarPlayback>("AvatarPlayback", r);
        rig.avatar.gameObject.AddComponent<AudioSource>();
        rig.avatar.imgPropRct = new Rect(2f, 80f, 10f, 15f);
        rig.avatar.txtSpace = 0.1f;
        rig.avatar.txtXSize = 4f;
        rig.avatar.avtSprites = new Sprite[7];
        rig.avatar.canvas = Child("AvatarCanvas", rig.avatar.transform);
        rig.avatar.avatarImg = Add<Image>("Avatar", rig.avatar.canvas.transform);
        rig.avatar.text = Add<Text>("Message", rig.avatar.canvas.transform);

        rig.pilot = Add<PilotMessages>("PilotMessages", r);
        PilotMessages p = rig.pilot;
        p.incomingMissile = Messages("PM_INCOMING");
        p.planeHit = Messages("PM_HIT");
        p.planeHitHard = Messages("PM_HIT_HARD");
        p.targetDestroyed = Messages("PM_TGT_DESTROYED");
        p.playerOutsideMap = Messages("PM_OUTSIDE");
        p.missionCompleted = Messages("PM_COMPLETED");
        p.missionFailed = Messages("PM_FAILED");
        p.death = Messages("PM_DEATH");

        rig.score = Add<ScoreManager>("ScoreManager", r);
        rig.score.textColor = Color.yellow;
        rig.score.comboInterval = 1f;
        rig.score.textScale = 1f;
        rig.score.animDuration = 0.3f;
        rig.score.appearDuration = 0.2f;
        rig.score.positionPerc = new Rect(0.5f, 0.3f, 0f, 0f);
        rig.score.startAnimScale = rig.score.targetScale = Vector3.one;

        rig.enemyCams = Add<EnemyCameraControl>("EnemyCameraControl", r);

        rig.movementEffect = Add<MovementEffect>("MovementEffect", r);
        rig.movementEffect.animName = "Speed";
        rig.movementEffect.inner = Add<Animation>("Inner", rig.movementEffect.transform).gameObject;
        rig.movementEffect.outer = Add<Animation>("Outer", rig.movementEffect.transform).gameObject;

        rig.missileDetection = Add<MissileDetection>("MissileDetection", r);
        rig.missileDetection.audioSound = rig.missileDetection.gameObject.AddComponent<AudioSource>();
        rig.missileDetection.maximumDistance = 2000f;
        rig.missileDetection.minimumInterval = 0.1f;
        rig.missileDetection.maximumInterval = 1f;

        rig.bombAim = Add<BombAimController>("BombAim", r);
        rig.bombAim.aimPointprefab = Child("AimPoint", Assets).transform;
        rig.bombAim.distance = 345f;   // where a bomb dropped at the start's speed and altitude lands
        rig.bombAim.mask = 1 << TerrainLayer;
    }

    static MessageGroup Messages(string tag)
    {
        return new MessageGroup { messages = new[] { new AvtMessage { tag = tag, duration = 1f } } };
    }

    static void BuildInput(MissionRig rig, Transform r)
    {
        // The touch controls: buttons on the right, the virtual stick on the left half of the screen.
        var screen = Child("ScreenInput", r);
        rig.ui.screenInput = screen.AddComponent<UIToolkit>();
        screen.AddComponent<VirtualJoystickRegion>();
        rig.screenInput = screen.AddComponent<ScreenInput>();
        ScreenInput si = rig.screenInput;
        si.uiToolkitText = rig.ui.uiText;
        si.uiIcons = rig.ui.screenInput;
        si.uiGameplay = rig.ui.uiGameplay;
        si.boostPos.position = new Rect(86f, 52f, 12f, 20f);
        si.boostPosLeft.position = new Rect(2f, 52f, 12f, 20f);
        si.cameraPos.position = new Rect(88f, 30f, 10f, 15f);
        si.machinegunPos.position = new Rect(72f, 76f, 12f, 20f);
        si.weaponsPos.position = new Rect(86f, 76f, 12f, 20f);
        si.changeWeaponPos.position = new Rect(76f, 50f, 8f, 12f);
        si.pausePos.position = new Rect(2f, 2f, 8f, 12f);
        si.ammoPos.position = new Rect(90f, 70f, 5f, 5f);
        si.radarPos = new Rect(870f, 10f, 140f, 140f);
        si.boostFadingColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        rig.mover.screenInput = si;

        rig.gameInput = Add<GameInput>("GameInput", r);

        rig.adjustAccel = Add<AdjustAccelerometer>("AdjustAccelerometer", r);
        rig.adjustAccel.areaProp = new Rect(0f, 0f, 100f, 100f);
        rig.adjustAccel.btnProp = new Rect(0f, 40f, 0f, 20f);
        rig.adjustAccel.txtProp = new Rect(10f, 10f, 80f, 10f);
        rig.adjustAccel.textPropSize = 0.05f;
        rig.adjustAccel.centerBtn = new TouchButton(new Rect(), null, null);
    }

    static void BuildMission(MissionRig rig, Transform r)
    {
        rig.game = Add<GameController>("GameController", r);
        GameController g = rig.game;
        g.spcmWindPref = g.adWindPref = AdWindowPrefab();
        g.eventSystem = Child("EventSystem", g.transform);
        g.loadingCanvas = Child("LoadingCanvas", g.transform);
        g.adjustAccel = rig.adjustAccel;
        g.missionTime = 300f;

        rig.manager = g.gameObject.AddComponent<MissionManager>();
        rig.mission = Add<Mission>("Mission", g.transform);
        Mission m = rig.mission;
        m.missionID = 1;
        m.type = MissionType.DESTROY;
        m.scene = Name;
        m.localizedStrings = new TextAsset("KEY,en-US\nM_NAME," + MissionName + "\nM_BF1,Destroy the enemy.\n");
        m.spawnInterval = 1f;
        m.restoreCost = 2;
        m.skipCost = 4;
        rig.manager.currentMission = m;
    }

    static GameObject AdWindowPrefab()
    {
        var ad = Add<AdMessage>("AdWindow", Assets);
        ad.canvas = Child("Canvas", ad.transform);
        ad.titleTxt = Add<Text>("Title", ad.canvas.transform);
        ad.messages = new[] { Child("Promo", ad.canvas.transform) };
        return ad.gameObject;
    }

    // The Resources prefab IngameRetryCoins (the continue-with-coins panel).
    static GameObject RetryCoinsPrefab()
    {
        var panel = new GameObject("IngameRetryCoins");
        Host.RegisterPrefab("IngameRetryCoins", panel);
        var retry = panel.AddComponent<IngameRetryCoins>();
        var coins = Add<CoinsManager>("CoinsManager", Assets);
        coins.gameObject.AddComponent<RectTransform>();
        coins.gameObject.AddComponent<AudioSource>();
        coins.amountTxt = Add<Text>("Amount", coins.transform);
        coins.canvRends = new CanvasRenderer[0];
        retry.coinsManagerPref = coins.gameObject;
        retry.coinsMarker = Add<RectTransform>("CoinsMarker", panel.transform);
        retry.skipObj = Child("Skip", panel.transform);
        retry.restoreAmntTxt = Add<Text>("RestoreCost", panel.transform);
        retry.skipAmntTxt = Add<Text>("SkipCost", retry.skipObj.transform);
        return panel;
    }

    // ---------------------------------------------------------------- enemies and spawners

    // An enemy as its prefab holds it: the AI of the given kind, a DamageReceiver, a kinematic body, a collider on the
    // Enemy layer, a renderer and the EnemyController child (the enemy camera, its name and life bar) that
    // DamageReceiver and LockTarget drive. parent: the scene root, or Assets for a prefab.
    public static T Enemy<T>(Transform parent, string name, Vector3 position, TargetType type) where T : EnemyAI
    {
        var go = Child(name, parent);
        go.transform.position = position;
        go.transform.localScale = new Vector3(30f, 30f, 30f);
        go.tag = "Enemy";
        go.layer = EnemyLayer;
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<Collider>();
        go.AddComponent<AudioSource>();
        var ai = go.AddComponent<T>();
        var damage = go.AddComponent<DamageReceiver>();
        damage.hitPoints = EnemyHitPoints;
        ai.enemyName = name;
        ai.type = type;
        ai.reward = EnemyReward;
        ai.machinegun = Add<AudioSource>("Gun", go.transform).transform;
        Add<MeshRenderer>("Body", go.transform);
        ai.controller = Add<EnemyController>("EnemyCamera", go.transform);
        ai.controller.camObj = Add<Camera>("Camera", ai.controller.transform).gameObject;
        return ai;
    }

    // A fixed ground target (bunker, radar, depot).
    public static Bunker Bunker(Transform parent, string name, Vector3 position)
    {
        var bunker = Enemy<Bunker>(parent, name, position, TargetType.GROUND);
        bunker.isStaticGrounded = true;
        return bunker;
    }

    // An enemy fighter with its seek / attack / maneuver states.
    public static AirplaneAI Fighter(Transform parent, string name, Vector3 position, Quaternion rotation)
    {
        var ai = Enemy<AirplaneAI>(parent, name, position, TargetType.AIR);
        ai.transform.rotation = rotation;
        ai.velo = 60f;
        ai.movementAgility = 40f;
        ai.controlAgility = 2f;
        ai.altitudeToGain = 200f;
        ai.groundTouchMask = 1 << TerrainLayer;
        ai.planeTransf = ai.transform.Find("Body");
        GameObject go = ai.gameObject;

        var seek = go.AddComponent<State_SeekTarget>();
        seek.airplane = ai;
        seek.targetTag = "Player";
        seek.seekOnStart = true;
        seek.searchAngle = 40f;
        seek.attackDistance = 1200f;

        var attack = go.AddComponent<State_Attacking>();
        attack.airplane = ai;
        attack.cannonInterval = 0.25f;
        attack.missileInterval = 4f;
        attack.attackAngle = 40f;
        attack.desingageAngle = 160f;
        attack.desingageDistance = 2500;
        attack.cannonDistance = 400;
        attack.missileDistance = 1500;
        attack.machineGunTransf = ai.machinegun;
        attack.missilePosTransf = ai.machinegun;

        var maneuver = go.AddComponent<State_Maneuvering>();
        maneuver.airplane = ai;
        maneuver.gainAltitude = go.AddComponent<Maneuver_GainAltitude>();
        maneuver.gainAltitude.airplane = ai;

        ai.st_seekTarget = seek;
        ai.st_attack = attack;
        ai.st_maneuvering = maneuver;
        return ai;
    }

    // A ground missile launcher that fires at the player while in range.
    public static MissileShooterAI Launcher(Transform parent, string name, Vector3 position, float range)
    {
        var ai = Enemy<MissileShooterAI>(parent, name, position, TargetType.GROUND);
        ai.missileInterval = 1f;
        ai.missileDistance = range;
        ai.targetTag = "Player";
        return ai;
    }

    // A spawner of the mission: the prefabs spawn at the points in turn, one every Mission.spawnInterval.
    public static EnemyContainer Spawner(MissionRig rig, Transform[] prefabs, Vector3[] points, bool isTarget = false)
    {
        var container = Add<EnemyContainer>("Spawner", rig.root.transform);
        container.prefabs = prefabs;
        container.spawnPoints = points.Select((p, i) => Child("SpawnPoint" + i, container.transform, p).transform).ToArray();
        container.isTarget = isTarget;
        rig.mission.enemies.Add(container);
        return container;
    }

    // ---------------------------------------------------------------- playing

    // Steps frames as Unity runs them, with the physics engine's part after each.
    public static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            Host.Step();
            Simulate(Time.deltaTime);
        }
    }

    public static void Seconds(float seconds)
    {
        Step((int)Math.Ceiling(seconds / Host.FrameTime - 0.001f));
    }

    // Steps until the condition holds, for at most the given game seconds (and as many frames, should time stop).
    public static bool RunUntil(Func<bool> condition, float seconds = 10f)
    {
        int frames = (int)Math.Ceiling(seconds / Host.FrameTime);
        for (float start = Time.time; Time.time - start < seconds && frames-- > 0;)
        {
            if (condition()) return true;
            Step();
        }
        return condition();
    }

    // A finger on the screen (screen pixels from the bottom left, as Unity's touches).
    public static void Touch(TouchPhase phase, Vector2 position, int finger = 0)
    {
        Host.SetTouches(new Touch { fingerId = finger, phase = phase, position = position });
    }

    // A finger put down and held still.
    public static void Hold(Vector2 position, int finger = 0)
    {
        Touch(TouchPhase.Began, position, finger);
        Step();
        Touch(TouchPhase.Stationary, position, finger);
    }

    public static void Release(Vector2 position, int finger = 0)
    {
        Touch(TouchPhase.Ended, position, finger);
        Step();
        Host.SetTouches();
    }

    public static void Tap(Vector2 position)
    {
        Touch(TouchPhase.Began, position);
        Step();
        Release(position);
    }

    // The middle of an on-screen button placed by its UIScreenPosition, as a touch position.
    public static Vector2 On(UIScreenPosition place)
    {
        Rect rect = place.GetRect();
        return new Vector2(rect.x + rect.width * 0.5f, Screen.height - rect.y - rect.height * 0.5f);
    }

    public static void Key(KeyCode key)
    {
        Host.SetKey(key, true);
        Step();
        Host.SetKey(key, false);
        Step();
    }

    public static void Button(string name)
    {
        Host.SetButton(name, true);
        Step();
        Host.SetButton(name, false);
        Step();
    }

    // ---------------------------------------------------------------- courses, the tutorial scene, navigation, results

    // Registers the mission scene under another name, for the game to load it itself (the tutorial "Tut1" from the
    // title); placeObjects runs while it is asleep, as in Load. A scene loaded from the menus holds its own weapons.
    static void Register(string scene, Action<MissionRig> placeObjects)
    {
        Host.RegisterPrefab("IngameRetryCoins", RetryCoinsPrefab());
        Host.RegisterScene(scene, () =>
        {
            if (WeaponManager.Instance == null)
                TakeOffWith(6, 2, 3, 2, 10);
            Current = Build();
            placeObjects(Current);
            Current.root.SetActive(true);
        });
        UsePhysics();
    }

    // The tutorial scene (StateKeeper's TutorialScene, "Tut1") for the title to load: the mission scene with the pause
    // menu and the tutorial's steps, wired as the inspector wires them: calibrate the tilt controls (a step that passes
    // on touch controls), then shoot down a drone that appears ahead; at the end the game goes back to the title.
    public static void RegisterTutorial()
    {
        Register(StateKeeper.Instance.TutorialScene, rig =>
        {
            Transform r = rig.root.transform;
            rig.mission.waitForEventToEnd = true;
            PauseMenu(rig);
            var tutorial = Add<IngameTutorial>("Tutorial", r);
            tutorial.beginOnStart = true;
            tutorial.waitBeforeStart = 1f;
            var steps = tutorial.actionEvents = Add<Tutorial.WaitForActionEvents>("Steps", r);
            steps.getEventsFromParent = true;
            steps.eventsParentTransform = steps.transform;
            tutorial.onStart.AddListener(steps.Begin);
            steps.onFinished.AddListener(tutorial.Finished);
            tutorial.onFinished.AddListener(Add<SceneNavigation>("Navigation", r).GoToTitle);

            var calibrate = Add<Tutorial.TutorialActionEvent>("Calibrate", steps.transform);
            var controls = calibrate.gameObject.AddComponent<CheckAirplaneControls>();
            controls.adjustAccel = rig.adjustAccel;
            calibrate.onSetup.AddListener(controls.CheckIsAccelerometer);
            controls.onTrue.AddListener(controls.CalibrateAccel);
            controls.onFalse.AddListener(calibrate.InstantFinish);
            controls.onCalibrated.AddListener(calibrate.Finish);
            calibrate.onEnd.AddListener(steps.FinishedEvent);

            var shoot = Add<Tutorial.TutorialActionEvent>("ShootDown", steps.transform);
            shoot.waitToFinish = true;
            shoot.waitingTime = 1f;
            var drones = shoot.gameObject.AddComponent<EnemyInstancerTut>();
            drones.prefabsToInstance = new[]
            {
                new EnemyInstancerTut.InstancePos
                {
                    origimRef = Child("DroneSpot", rig.mover.transform, new Vector3(0f, 0f, 400f)).transform,
                    pref = Bunker(Assets, "Drone", Vector3.zero).gameObject,
                },
            };
            shoot.onSetup.AddListener(drones.InstanceAll);
            drones.onKilledAll.AddListener(shoot.Finish);
            shoot.onEnd.AddListener(steps.FinishedEvent);
        });
    }

    // The compass arrow that turns the radar's compass towards the target. It reads the compass the ScreenInput makes
    // at its Start, so it starts after it: at the scene's end, still at the origin (all that follows the plane starts
    // before the ScreenInput).
    public static ArrowPointerController Compass(MissionRig rig)
    {
        return Add<ArrowPointerController>("CompassArrow", rig.root.transform);
    }

    // A free-flight course: its gates (children of one object, in the order they are to be flown), the course timer and
    // gate counter on the HUD, the compass; the mission is a free flight with the given top time.
    public static FreeFlightManager FreeFlightCourse(MissionRig rig, float topTime, params Vector3[] gates)
    {
        rig.mission.type = MissionType.FREEFLIGHT;
        rig.mission.topTime = topTime;
        Compass(rig);
        var ff = Add<FreeFlightManager>("FreeFlight", rig.root.transform);
        ff.getChildTransfs = true;
        ff.parentWaypointTransf = Course(rig, gates);
        ff.timer = ff.gameObject.AddComponent<Timer>();
        ff.timerPanel = Child("TimerPanel", ff.transform);
        ff.timerText = Add<Text>("Time", ff.timerPanel.transform);
        ff.wptPanel = Child("GatesPanel", ff.transform);
        ff.wptCounterText = Add<Text>("Gates", ff.wptPanel.transform);
        return ff;
    }

    // A landing approach: its gates down to the runway (children of one object, laid from the first, or with
    // invertOrder from the runway back) and the compass.
    public static LandingManager LandingCourse(MissionRig rig, bool invertOrder, params Vector3[] gates)
    {
        Compass(rig);
        var landing = Add<LandingManager>("Landing", rig.root.transform);
        landing.getChildTransfs = true;
        landing.invertOrder = invertOrder;
        landing.parentWaypointTransf = Course(rig, gates);
        return landing;
    }

    // The gates: trigger boxes across the flight path that the player's hull flies through.
    static Transform Course(MissionRig rig, Vector3[] gates)
    {
        Transform course = Child("Course", rig.root.transform).transform;
        for (int i = 0; i < gates.Length; i++)
        {
            var gate = Child("Gate" + (i + 1), course);
            gate.transform.position = gates[i];
            gate.transform.localScale = new Vector3(80f, 80f, 10f);
            gate.AddComponent<Collider>().isTrigger = true;
            gate.AddComponent<WaypointFreeFlight>().tagColliderName = "DestructiveCollider";
        }
        return course;
    }

    // The end of the mission: the stage music, the results screen (EndMission) with its stats, rank badges and
    // touch-to-go-on prompt, the chase camera's end animations, and the new-content window it opens (NewContent with no
    // missions; call NewContent after it for others). Stats: 6 rows for campaign and survival, 3 for free flight
    // (score, time, best time); 5 ranks.
    public static EndMission Results(MissionRig rig)
    {
        Transform r = rig.root.transform;
        rig.follow.cams[0].gameObject.AddComponent<Animation>();
        var music = Add<AudioSource>("Music", r).gameObject.AddComponent<MusicController>();
        music.playStageMusic = false;
        var pack = music.gameObject.AddComponent<MusicPackSelector>();
        pack.music = music;
        pack.specialMisisons = music.gameObject.AddComponent<MusicContainer>();
        pack.specialMisisons.inGameMusics = new[] { new AudioClip() };
        rig.game.music = music;

        var end = Add<EndMission>("EndMission", r);
        end.ejectedPilot = Child("EjectedPilot", end.transform);
        end.canvas = Child("ResultsCanvas", end.transform);
        Transform c = end.canvas.transform;
        end.missionNameText = Add<Text>("MissionName", c);
        end.missionClearText = Add<Text>("MissionClear", c);
        end.campaignTags = new[] { "ING_TOT_KILL", "ING_SCORE", "ING_KILLSTREAK", "ING_REM_ARMOUR", "ING_REWARD", "ING_TOTAL" };
        end.survivalTags = end.campaignTags;
        end.freeflightTags = new[] { "ING_SCORE", "ING_TIME", "ING_BEST_TIME" };
        end.statsNamesTexts = Texts("Stat", 6, c);
        end.statsScoresTexts = Texts("Value", 6, c);
        end.ffStatsNamesTexts = Texts("FreeFlightStat", 3, c);
        end.ffStatsScoresTexts = Texts("FreeFlightValue", 3, c);
        end.statsElements = end.statsScoresTexts.Select(t => t.gameObject.AddComponent<ShowHideUIElement>()).ToArray();
        end.freeFlightElements = end.ffStatsScoresTexts.Select(t => t.gameObject.AddComponent<ShowHideUIElement>()).ToArray();
        end.rankPanel = Child("RankPanel", c);
        end.rankText = Add<Text>("Rank", end.rankPanel.transform);
        end.rankPanelElements = end.rankPanel.AddComponent<ShowHideUIElement>();
        end.badgeTags = new[] { "RANK_0", "RANK_1", "RANK_2", "RANK_3", "RANK_4" };
        end.badgesImages = Enumerable.Range(0, 5).Select(i => Add<Image>("Badge" + i, end.rankPanel.transform)).ToArray();
        foreach (Image badge in end.badgesImages)
            badge.color = new Color(1f, 1f, 1f, 0.1f);      // dimmed until won
        end.missionCompletedElements = Add<ShowHideUIElement>("MissionCompleted", c);
        end.touchToProceedElements = Add<ShowHideUIElement>("TouchToProceed", c);
        end.missionFailed = Add<ShowHideUIElement>("MissionFailed", c);
        end.showStatsInterval = 0.2f;
        foreach (var hidden in new[] { end.canvas, end.rankPanel, end.missionCompletedElements.gameObject,
                                       end.touchToProceedElements.gameObject, end.missionFailed.gameObject })
            hidden.SetActive(false);

        NewContent();
        return end;
    }

    static Text[] Texts(string name, int count, Transform parent)
    {
        return Enumerable.Range(0, count).Select(i => Add<Text>(name + i, parent)).ToArray();
    }

    // The pause menu and its quit confirmation, as the mission scene's canvas holds them.
    public static void PauseMenu(MissionRig rig)
    {
        var menu = rig.game.inGameMenu = Add<InGameMenu>("InGameMenu", rig.root.transform);
        menu.canvasMenu = Child("MenuCanvas", menu.transform);
        menu.evtSystem = rig.game.eventSystem;
        var confirm = rig.game.confirmDial = Add<ConfirmDialog>("ConfirmDialog", rig.root.transform);
        confirm.msgTxt = Add<Text>("Message", confirm.transform);
    }

    // ---------------------------------------------------------------- death, pause, failure, results, survival

    // Where a mission leads: the loading screen (the Resources prefab LoadingCanvas) and the scenes it loads, the
    // mission screen and the title (empty: the tests look only at which one is loaded).
    public static void Exits()
    {
        LoadingCanvasPrefab();
        Host.RegisterScene("MissionScreen", () => { });
        Host.RegisterScene("TitleScreen", () => { });
    }

    // The options page of the pause menu, its toggles and slider wired as the inspector wires them, and the UI sounds.
    public static InGameOptions PauseOptions(MissionRig rig)
    {
        Add<AudioSource>("UISounds", rig.root.transform).gameObject.AddComponent<AudioHolder>();
        var o = rig.game.inOptions = Add<InGameOptions>("InGameOptions", rig.root.transform);
        o.optionsCanvas = Child("OptionsCanvas", o.transform);
        o.adjustAccel = rig.adjustAccel;
        o.tchTgl = Add<Toggle>("Touch", o.optionsCanvas.transform);
        o.accTgl = Add<Toggle>("Tilt", o.optionsCanvas.transform);
        o.advTgl = Add<Toggle>("Expert", o.optionsCanvas.transform);
        o.invTgl = Add<Toggle>("Invert", o.optionsCanvas.transform);
        o.accelTxt = Add<Text>("TiltLabel", o.accTgl.transform);
        o.sensSlider = Add<Slider>("Sensitivity", o.optionsCanvas.transform);
        o.stdPos = new float[3];
        o.tchTgl.onValueChanged.AddListener(o.ToggleTouch);
        o.accTgl.onValueChanged.AddListener(o.ToggleAccel);
        o.advTgl.onValueChanged.AddListener(o.ToggleAdv);
        o.invTgl.onValueChanged.AddListener(o.ToggleInvert);
        o.sensSlider.onValueChanged.AddListener(o.SetSensitivity);
        return o;
    }

    // The last mission of a campaign: its end shows the ending (slides, then the closing lines typed out) first.
    public static EndingSequence Ending(MissionRig rig, EndMission end)
    {
        end.endGame = true;
        end.showEnding = true;
        rig.mission.localizedStrings = new TextAsset(rig.mission.localizedStrings.text + "M_END1,The war is over.\nM_END2,Welcome home.\n");
        var ending = Add<EndingSequence>("Ending", rig.root.transform);
        ending.textures = new Texture[] { new Texture2D(4, 4), new Texture2D(4, 4) };
        ending.waitingTime = new[] { 2f, 2f };
        ending.tags = new[] { "M_END1", "M_END2" };
        ending.typingInterval = 0.05f;
        ending.betweenMessagesInterval = 1f;
        ending.audioSrc = ending.gameObject.AddComponent<AudioSource>();
        ending.cam = Add<Camera>("EndingCamera", ending.transform);
        ending.cam.gameObject.SetActive(false);
        ending.panel = Child("Slides", ending.transform);
        ending.panel.SetActive(false);
        ending.panelRenderer = ending.panel.AddComponent<MeshRenderer>();
        ending.canvas = Child("EndingCanvas", ending.transform);
        ending.canvas.SetActive(false);
        ending.texts = ending.tags.Select(t => Add<Text>(t, ending.canvas.transform)).ToArray();
        ending.touchText = Add<Text>("Touch", ending.canvas.transform);
        return ending;
    }

    // A mission of the game's content (a prefab the campaign lists), unlocked by the missions it requires.
    public static Mission ContentMission(int id, string name, params int[] requires)
    {
        var m = Add<Mission>("Mission" + id, Assets);
        m.missionID = id;
        m.localizedStrings = new TextAsset("KEY,en-US\nM_NAME," + name + "\n");
        m.prerequisite = requires.ToList();
        return m;
    }

    // The window the results open on content the mission unlocked (the Resources prefab NewContentController), over the
    // game's content: one campaign holding the given missions.
    public static void NewContent(params Mission[] missions)
    {
        var ncc = Add<NewContentController>("NewContentController", Assets);
        var campaign = Add<Campaign>("Camp_Basic", ncc.transform);
        campaign.id = campaign.english_name = "Camp_Basic";
        campaign.missions = missions.ToList();
        ncc.contentController = ncc.gameObject.AddComponent<GameContentController>();
        ncc.contentController.specialMissionFree = new Content { campaigns = new[] { campaign }, survivals = new Campaign[0], freeFlights = new Campaign[0] };

        var mission = ncc.missionWindow = Add<NewMission>("NewMission", ncc.transform);
        ContentWindow(mission);
        mission.missionObj = Add<MeshRenderer>("Thumbnail", mission.contentObj.transform).gameObject;
        mission.earth = Child("Earth", mission.contentObj.transform).transform;
        mission.animationDuration = 0.5f;
        var airplane = ncc.airplaneWindow = Add<NewAirplane>("NewAirplane", ncc.transform);
        ContentWindow(airplane);
        airplane.airplaneObj = Add<Animation>("Airplane", airplane.contentObj.transform).gameObject;
        Host.RegisterPrefab("NewContentController", ncc.gameObject);
    }

    static void ContentWindow(NewContentWindow window)
    {
        window.ignoreOldUI = true;
        window.contentObj = Child("Content", window.transform);
        window.titleTxt = Add<Text>("Title", window.contentObj.transform);
        window.messageTxt = Add<Text>("Message", window.contentObj.transform);
        window.waitToActivate = 1f;
    }

    // The mission's clock, counting down from the given time.
    public static TimeCountDown Clock(MissionRig rig, int minutes, int seconds)
    {
        var clock = Add<TimeCountDown>("Clock", rig.root.transform);
        clock.minutes = minutes;
        clock.seconds = seconds;
        clock.mission = rig.mission;
        return clock;
    }

    // The airplane's own body collider, tagged Player, that mission triggers look for.
    public static Collider PlayerBody(MissionRig rig)
    {
        return rig.motion.gameObject.AddComponent<Collider>();
    }

    // The trigger box around the mission's area: a player outside it hears each alert, timeToAlert seconds apart,
    // then the mission aborts.
    public static MissionArea Area(MissionRig rig, int alerts, int timeToAlert)
    {
        var go = Child("MissionArea", rig.root.transform);
        go.transform.localScale = new Vector3(4000f, 2000f, 4000f);
        go.AddComponent<Collider>().isTrigger = true;
        go.AddComponent<AudioSource>();
        var area = go.AddComponent<MissionArea>();
        area.alerts = Enumerable.Range(0, alerts).Select(i => new AvtMessage { tag = "ING_WARNING", duration = 1f, warningMsg = true }).ToArray();
        area.missionAborted = new AvtMessage { tag = "ING_M_FAIL", duration = 1f };
        area.timeToAlert = timeToAlert;
        return area;
    }

    // An ally the player defends (tagged DefendTarget) with the given life: its name on the HUD bar, a message as its
    // life drops and one when it is lost.
    public static DeffendTarget Ally(MissionRig rig, string name, int life)
    {
        var go = Child(name, rig.root.transform, new Vector3(0f, 0f, 300f));
        go.tag = "DefendTarget";
        go.transform.localScale = new Vector3(40f, 20f, 40f);
        go.AddComponent<Collider>();
        var ally = go.AddComponent<DeffendTarget>();
        ally.defendName = name;
        ally.ignoreL8n = true;
        ally.life = life;
        ally.showMessage = true;
        ally.messages = new[] { new AvtMessage { tag = "M_DEF_HIT", duration = 1f } };
        ally.deathMessage = new AvtMessage { tag = "M_DEF_LOST", duration = 1f };
        ally.particles = new DamageParticles[0];
        return ally;
    }

    // An enemy bomber's bomb (a prefab): it hurts the defended target when it hits it.
    public static EnemieBomb EnemyBomb(int damage)
    {
        var bomb = Add<EnemieBomb>("EnemyBomb", Assets);
        bomb.targetTag = "DefendTarget";
        bomb.damage = damage;
        bomb.gameObject.AddComponent<Collider>();
        return bomb;
    }

    // A survival mission in place of the rig's mission: its waves, the spawner and its points, the wave counters of the
    // HUD and the "wave cleared" window. The survival manager starts before the mission's controller (which begins the
    // mission, last).
    public static SurvivalManager Waves(MissionRig rig, params Wave[] waves)
    {
        GameObject missionObj = rig.mission.gameObject;
        TextAsset strings = rig.mission.localizedStrings;
        Object.DestroyImmediate(rig.mission);
        var mission = missionObj.AddComponent<SurvivalMission>();
        mission.missionID = 1;
        mission.type = MissionType.SURVIVAL;
        mission.scene = Name;
        mission.localizedStrings = strings;
        mission.restoreCost = 2;
        mission.skipCost = 4;
        rig.manager.currentMission = rig.mission = mission;

        var go = Child("Survival", rig.root.transform);
        go.transform.SetSiblingIndex(rig.game.transform.GetSiblingIndex());
        var container = go.AddComponent<WaveContainer>();
        container.waves = waves;
        var group = go.AddComponent<WaveGroup>();
        group.waveContainers = new[] { container };
        var spawner = Add<Spawner>("Spawner", go.transform);
        spawner.airSpawnPoints = new[] { Child("Air", spawner.transform, new Vector3(0f, 300f, 1500f)).transform };
        spawner.lowAltitudeSpawnPoints = new[] { Child("Low", spawner.transform, new Vector3(500f, 100f, 1200f)).transform };
        spawner.growndSpawnPoints = new[] { Child("Ground0", spawner.transform, new Vector3(-300f, 15f, 800f)).transform, Child("Ground1", spawner.transform, new Vector3(300f, 15f, 800f)).transform };
        spawner.randomRate = 50f;

        var manager = go.AddComponent<SurvivalManager>();
        manager.waveGroup = group;
        manager.airSpawner = spawner;
        manager.scoreObj = Child("KillCount", go.transform);
        manager.currentEnemiesText = Add<Text>("Kills", manager.scoreObj.transform);
        manager.waveProgressObj = Child("WaveCount", go.transform);
        manager.currentWaveText = Add<Text>("Wave", manager.waveProgressObj.transform);
        var window = manager.scoreWnd = Add<ScoreWindow>("WaveCleared", go.transform);
        window.title = Add<Text>("Title", window.transform);
        window.leftBlock = Add<Text>("Left", window.transform);
        window.rightBlock = Add<Text>("Right", window.transform);
        window.animator = window.gameObject.AddComponent<Animator>();
        window.btnObj = Child("Close", window.transform);
        return manager;
    }

    // A wave of enemies of one kind on the ground spawn points, count of them, timeToSpawn seconds after it begins.
    public static Wave SurvivalWave(float timeToSpawn, GameObject prefab, int count)
    {
        var pref = new Wave.WavePref { prefab = prefab, spawnPosition = Wave.SpawnPosition.GROUND, min = count, max = count + 1 };
        return new Wave { timeToSpawn = timeToSpawn, wavePrefs = new[] { pref } };
    }

    // ---------------------------------------------------------------- the physics engine's part

    // Layer pairs the project's collision matrix keeps apart: shots never touch their own side or each other.
    static readonly HashSet<long> ignoredPairs = new HashSet<long>
    {
        Pair(PlayerShotLayer, PlayerLayer), Pair(EnemyShotLayer, EnemyLayer),
        Pair(PlayerShotLayer, PlayerShotLayer), Pair(EnemyShotLayer, EnemyShotLayer), Pair(PlayerShotLayer, EnemyShotLayer),
    };

    static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

    static long Pair(int a, int b) { return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a; }

    static bool Solid(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

    static IEnumerable<Collider> Colliders(int mask)
    {
        return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (mask & (1 << c.gameObject.layer)) != 0);
    }

    static void UsePhysics()
    {
        touching.Clear();
        Host.Raycaster = (ray, maxDistance, mask) =>
        {
            RaycastHit? best = null;
            foreach (Collider c in Colliders(mask))
            {
                float d;
                if (!c.isTrigger && RayHitsBox(ray, c.bounds, out d) && d <= maxDistance && (best == null || d < best.Value.distance))
                    best = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d, normal = -ray.direction };
            }
            return best;
        };
        Host.Overlap = (center, radius, mask) =>
            Colliders(mask).Where(c => DistanceToBox(center, c.bounds) <= radius).ToArray();
    }

    // Free bodies move (and fall), then overlapping triggers get OnTriggerEnter/Exit, as Unity's physics step does.
    static void Simulate(float dt)
    {
        if (dt <= 0f) return;
        foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
        {
            if (body.isKinematic) continue;
            if (body.useGravity) body.velocity += Physics.gravity * dt;
            body.transform.position += body.velocity * dt;
        }

        Collider[] all = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
        var now = new HashSet<Tuple<Collider, Collider>>();
        foreach (Collider trigger in all.Where(c => c.isTrigger))
            foreach (Collider other in all)
            {
                if (other == trigger || (other.isTrigger && other.GetInstanceID() < trigger.GetInstanceID())) continue;
                if (trigger.attachedRigidbody != null && other.attachedRigidbody == trigger.attachedRigidbody) continue;
                if (ignoredPairs.Contains(Pair(trigger.gameObject.layer, other.gameObject.layer))) continue;
                if (Overlaps(trigger.bounds, other.bounds)) now.Add(Tuple.Create(trigger, other));
            }
        foreach (var pair in now.Where(p => !touching.Contains(p)).ToArray())
            Contact("OnTriggerEnter", pair);
        foreach (var pair in touching.Where(p => !now.Contains(p) && Solid(p.Item1) && Solid(p.Item2)).ToArray())
            Contact("OnTriggerExit", pair);
        touching.Clear();
        touching.UnionWith(now);
    }

    static void Contact(string message, Tuple<Collider, Collider> pair)
    {
        Send(pair.Item1, message, pair.Item2);
        if (Solid(pair.Item1) && Solid(pair.Item2)) Send(pair.Item2, message, pair.Item1);
    }

    static void Send(Collider to, string message, Collider other)
    {
        if (!Solid(to)) return;
        to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        Rigidbody body = to.attachedRigidbody;
        if (body != null && body.gameObject != to.gameObject && body.gameObject.activeInHierarchy)
            body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
    }

    static bool Overlaps(Bounds a, Bounds b)
    {
        Vector3 d = a.center - b.center, s = (a.size + b.size) * 0.5f;
        return Math.Abs(d.x) <= s.x && Math.Abs(d.y) <= s.y && Math.Abs(d.z) <= s.z;
    }

    static float DistanceToBox(Vector3 p, Bounds b)
    {
        Vector3 e = b.size * 0.5f, d = p - b.center;
        var outside = new Vector3(Math.Max(Math.Abs(d.x) - e.x, 0f), Math.Max(Math.Abs(d.y) - e.y, 0f), Math.Max(Math.Abs(d.z) - e.z, 0f));
        return outside.magnitude;
    }

    static bool RayHitsBox(Ray ray, Bounds b, out float distance)
    {
        float near = 0f, far = float.MaxValue;
        Vector3 min = b.center - b.size * 0.5f, max = b.center + b.size * 0.5f;
        float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, dir = { ray.direction.x, ray.direction.y, ray.direction.z };
        float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
        for (int axis = 0; axis < 3; axis++)
        {
            if (Math.Abs(dir[axis]) < 1e-6f)
            {
                if (o[axis] < lo[axis] || o[axis] > hi[axis]) { distance = 0f; return false; }
                continue;
            }
            float t1 = (lo[axis] - o[axis]) / dir[axis], t2 = (hi[axis] - o[axis]) / dir[axis];
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
        }
        distance = near;
        return near <= far;
    }
}
