/*
 * Shared enums for targets, ammo, missions, health, difficulty, input and hits. RTAxis and RTKeys
 * give explicit values starting at 1, so their zero value names no member; the other enums number
 * from 0 in declaration order.
 */
using UnityEngine;

[System.Serializable]
public enum TargetType
{
    ALL,
    AIR,
    GROUND
}

[System.Serializable]
public enum AmmoType
{
    BOMB,UNGUIDED_MISSILE,GUIDED_MISSILE,ASLROC
}

public enum MissionType
{
    DEFEND,DESTROY,FREEFLIGHT,SURVIVAL,FOLLOWALN
}

public enum LifeStatus
{
    OK,MEDIUM,CRITICAL,DEAD
}

public enum Difficult
{
    EASY,MEDIUM,HARD,EXTREME
}

public enum RTAxis {
    Yaw=1,
    Speed=2,
    Horizontal=3,
    Vertical=4
}

public enum RTKeys {
    PitchUp=1,
    PitchDown=2,
    RollLeft=3,
    RollRight=4,
    SpeedUp=5,
    SpeedDown=6,
    YawLeft=7,
    YawRight=8,
    LandingGear=9,
    FireMissile=10,
    SelectTarget=11,
    ChangeCamera=12,
    FireBullet=13,
    ShowMap=14,
    ChangeAmmo=15,
    Boost=16
}

public enum HitNames{
    GROUND, WATER, ENEMY
}

public enum BulletType {
    Enemy,Player
}

public enum MovementControl {
    Accelerometer,
    TouchPad,
    GamePad
}
