/*
 * Holds the settings for one projectile or effect shot: who fires it at whom, its damage and
 * damage type, timing, start and goal positions, motion, visuals, sound, and skill effects applied
 * on hit or on finish. Unset fields keep the defaults written here, for example one bullet that
 * reaches its goal in 2 seconds. Nested BulletInfo fields let one shot describe follow-up shots.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletInfo 
{
    public eEffectContainerType containerType;
    public eBulletType bulletType = eBulletType.FlyToGoal;
    public eSkillType skillType;
    public int bulletCount= 1;
    public float timeToGoal = 2f;
    public float delayPerBullet;
    public bool justEffect;
    public bool destroyAfterEffect;

    public float curveHeight = 2f;
    public eGamePrefabType gpt = eGamePrefabType.Bullet;
    public string ani = string.Empty;


    public float ignoreArmorRate = 1f;

    public Unit attacker;
    public long damage;
    public eDamageType damageType;
    public Unit target;
    public float tickTimeToDamage;
    public bool isFissureEffect;
    public bool canRotate;
	public float finishTime;
	public float affectRange;
    public float fixedDamage;
    public Transform parentTranform;
    public float affectRangeDamageFactor;
    public bool realTimeRotate;
    public bool destroyWhenTargetDead;
    public float startDelayTime;
    public float sumTimeForStartDelay;
    public Vector2 initPos = Vector2.zero;
    public float initAngleY;
    public Vector3 initRotate = Vector3.zero;
    public Vector2 goalPos = Vector2.zero;
    public Vector3 goalDirection = Vector3.zero;
    public string finishAni = string.Empty;
    public Effect finishEffect;
    /// <summary>
    /// multiBulletInfo and finishBulletInfo are further BulletInfo objects, so a configuration can
    /// chain into another configuration of the same shape.
    /// </summary>
    public BulletInfo multiBulletInfo;
    public BulletInfo finishBulletInfo;

    public bool isPiercing;
    public float initZ;
    public int expandCount;
    public List<Vector2> posList;
    public Vector2 targetPos;
    public float velocity=1f;
    public float initAngle=90f;
    public float maxFlyDistance=20f;
    public Vector2 flyDirection = Vector2.zero;
    public bool rotationOnFire;
    public eEffectType effectType=eEffectType.Bullet;
    public bool isSciFiEffect;
    public Vector3 initScale = Vector3.zero;
    public Vector3 scale = Vector3.one;
    public float autoDestroyDelay=3f;

    public bool addLayerOrder=true;
    public int orgSortOrder;
    public bool showTrail;
    public float bulletScale=1f;
    public string hitSound = string.Empty;
    
    public float delayDamageTime;

    public float delayDestroyTime = 0.2f;

    public bool forceStun;
    public eBuffType buffType;
    public eSkillEffectType skillEffectType;
    public float skillEffectValue;
    public eSkillEffectType skillEffectType2;
    public float skillEffectValue2;
    public eSkillEffectType finishSkillEffectType;
    public float finishSkillEffectValue;
    public bool canKnockback = true;

    public AfterDamageEffectInfo afterDamageEffect;

    /// <summary>
    /// MemberwiseClone makes a shallow copy. Numbers, enums, structs such as Vector2 and Vector3,
    /// and strings get their own values, while reference fields such as attacker, target, posList,
    /// finishEffect, the nested BulletInfo objects and afterDamageEffect still point to the same
    /// objects as the original.
    /// </summary>
    public BulletInfo Copy()
    {
        return (BulletInfo)MemberwiseClone();
    }
}

/// <summary>
/// Describes a skill effect, with its value and duration, that is tied to a bullet through
/// BulletInfo.afterDamageEffect.
/// </summary>
public class AfterDamageEffectInfo
{
	public eEffectType effectType;
	public eSkillType skillType;
	public eSkillEffectType skillEffectType;
	public float skillEffectValue;
	public float skillEffectDurationTime;
}
