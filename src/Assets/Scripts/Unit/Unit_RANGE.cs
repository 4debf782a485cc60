/*
 * Fires one arrow per attack at the current target, with bullet scale taken from the unit's x
 * scale, then plays the attack sound and runs base.ProcessAttack.
 */
using System;
using UnityEngine;
using Sysanex;

// Range Units
// The Archer and his brothers.
public class Range : Unit
{
    protected override void OnFinishAttack()
    {
        base.OnFinishAttack();
    }
    
    protected override void ProcessSkill1()
    {
        base.ProcessSkill1();
    }

    protected override void ProcessSkill2()
    {
        base.ProcessSkill2();
    }

    protected override void ProcessSkill3()
    {
        base.ProcessSkill3();
    }

    protected override void ProcessAttack()
    {
        if (IsTargetIsNull(true) == true)
            return;

        BulletInfo bi = new BulletInfo();
        bi.velocity = 13;
        bi.ani = "ArrowN";
        bi.canRotate = true;
        bi.initPos = GetFirePos();
        bi.attacker = this;
        bi.target = GetTarget();
        bi.damage = GetAttack();
        bi.showTrail = true;
        bi.damageType = eDamageType.PhysicsDamage;
        bi.bulletScale = GetScale().x;

        //if boss archer attack (Multi fire :O)
        if (unitLevelType == eUnitLevelType.DungeonBoss || unitLevelType == eUnitLevelType.WorldMapDungeonBoss)
        {
            // DungeonBoss and WorldMapDungeonBoss arrows fly toward the target's hit position as
            // taken at fire time, pierce, and splash within 0.5 at damage factor 0.5.
            bi.bulletType = eBulletType.FlyToDirection;
            bi.targetPos = GetTarget().GetHitPos();
            bi.isPiercing = true;
            bi.affectRange = 0.5f;
            bi.affectRangeDamageFactor = 0.5f;
        }

        BulletManager.Instance.CreateBullet(bi);

        SoundManager.Instance.PlayAttackSound(this);

        base.ProcessAttack();
    }
}
