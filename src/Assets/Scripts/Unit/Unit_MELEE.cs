/*
 * Deals melee damage directly, with no bullet, once IsTargetIsNull(false) reports false. Dragons,
 * and after them Flameheart or world map dungeon bosses, hit every enemy that
 * GetInRangeEnemyTeamUnit returns around the unit's position; every other unit hits only
 * GetTarget(). The attack sound and base.ProcessAttack follow in every branch, even when no enemy
 * is in range.
 */
using System;
using System.Collections.Generic;
using Sysanex;
using UnityEngine;

// Melee Units
// The Fighter, the Berserker, Knight and others.
public class Melee : Unit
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
        if (IsTargetIsNull(false) == true)
            return;

        // The Dragon and others.
        if (unitID == eUnitID.Ancientdragon ||
            unitID == eUnitID.Youngdragon || 
            unitID == eUnitID.Golddragon)
        {
            // The Dragon attacks enemies in range.
            float range = 1.5f;
            // Until the prologue has been shown, dragons reach 3 instead of 1.5.
            if(Singleton<DataManager>.Instance.userData.IsFinishedShowPrologue() == false)
            {
                range = 3;
            }
            List<Unit> enemyList = UnitManager.Instance.GetInRangeEnemyTeamUnit(this, GetCurPos(), range);

            eDamageType dt = eDamageType.PhysicsDamage;
            // Range(0, 2) yields 0 or 1, so each swing is magic damage half the time, and that
            // single roll applies to every enemy hit.
            if (UnityEngine.Random.Range(0, 2) == 0)
                dt = eDamageType.MagicDamage;

            for (int i = 0; i < enemyList.Count; i++)
            {
                enemyList[i].SetDamage(this, dt, GetAttack(), eSkillEffectType.None, 0, 1f, 0);
            }
        }
        else if(unitID == eUnitID.Flameheart || unitLevelType == eUnitLevelType.WorldMapDungeonBoss)
        {
            // The FlameHeart attacks enemies in range.
            // The WorldMapBoss also act the same way
            float range = 1.5f;
            List<Unit> enemyList = UnitManager.Instance.GetInRangeEnemyTeamUnit(this, GetCurPos(), range);
            eDamageType dt = eDamageType.PhysicsDamage;

            for (int i = 0; i < enemyList.Count; i++)
            {
                enemyList[i].SetDamage(this, dt, GetAttack(), eSkillEffectType.None, 0, 1f, 0);
            }
        }
        else
        {
            // Only this branch depends on GetTarget(); the area branches above ignore the current
            // target.
            GetTarget().SetDamage(this, eDamageType.PhysicsDamage, GetAttack(), eSkillEffectType.None, 0, 1f, 0);
        }

        SoundManager.Instance.PlayAttackSound(this);

        base.ProcessAttack();
    }
}
