/*
 * Picks and fires the magic attack for mage-type units. ProcessAttack stops early when
 * IsTargetIsNull(true) reports true; otherwise it chooses a Fire* method, first by specific boss
 * unitID and then by the job Util.GetUnitJob returns. Each Fire* method fills a BulletInfo, passes
 * it to BulletManager.Instance.CreateBullet and plays a sound, and only after that does
 * base.ProcessAttack run. FireMagicBall gets its template from GetBulletInfo, which builds one by
 * unitID, or at random through GetRandomBullet, and stores it in bi for later calls. In every
 * Fire* method, a unit of level type WorldMapDungeonBoss gets a splash range of 1.5 at damage
 * factor 1.
 */
using System;
using Sysanex;
using UnityEngine;

// The Mage, Redmage, Silvermage and their upgraded versions.
public class Mage : Unit
{
    /// <summary>
    /// The finish-attack and skill overrides here only call the base implementation, so that
    /// behaviour comes from Unit.
    /// </summary>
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

        // The boss unitIDs are tested before the job lookup, so SeaserpentBoss and DragonBoss
        // never reach the job switch, whatever job they map to.
        switch (unitID)
        {
            case eUnitID.SeaserpentBoss:
                // The Mage boss. Poisonous elemental.
                FirePoisonMissile();
                break;
            case eUnitID.DragonBoss:
                // The Mage boss. fire elemental.
                FireBigFireBall();
                break;
            default:
                switch (Util.GetUnitJob(unitID))
                {
                    case eUnitJob.Healer:
                        FireHealBall();
                        break;
                    case eUnitJob.DarkMage:
                        FireDarkBall();
                        break;
                    case eUnitJob.Buffer:
                        FireWaterBall();
                        break;
                    // Any job other than Healer, DarkMage or Buffer falls through to
                    // FireMagicBall, the only path that uses the per-unit template from
                    // GetBulletInfo.
                    default:
                        FireMagicBall();
                        break;
                }
                break;
        }
        // This runs only after a bullet has been handed to BulletManager; when the target check
        // returns early, base.ProcessAttack is skipped as well.
        base.ProcessAttack();
    }

    // The Mage boss. fire attack
    void FireBigFireBall()
    {
        Effect effect = EffectManager.GetEffect(eEffectType.BigFireBall);
        BulletInfo bulletInfo = effect.GetBulletInfo();
        bulletInfo.velocity = 10;
        bulletInfo.initPos = GetFirePos();
        bulletInfo.attacker = this;
        // Unlike the other Fire* methods, this one aims at GetRandomTarget() rather than
        // GetTarget().
        bulletInfo.target = GetRandomTarget();
        bulletInfo.damage = GetAttack();
        bulletInfo.affectRange = 1;
        bulletInfo.affectRangeDamageFactor = 0.4f;
        bulletInfo.damageType = eDamageType.MagicDamage;
        bulletInfo.finishEffect = EffectManager.GetEffect(eEffectType.BigFireBallExplosion);

        //if isWorldMap boss fire
        if (unitLevelType == eUnitLevelType.WorldMapDungeonBoss)
        {
            // These are assigned after the defaults above, so a world map dungeon boss ends with
            // range 1.5 and factor 1 instead of 1 and 0.4.
            bulletInfo.affectRange = 1.5f;
            bulletInfo.affectRangeDamageFactor = 1f;
        }

        BulletManager.Instance.CreateBullet(bulletInfo);

        // This plays the fixed "fire" clip instead of calling PlayAttackSound(this).
        SoundManager.Instance.PlaySound("fire");
    }

    // The Mage boss. poisonous attack
    void FirePoisonMissile()
    {
        Effect effect = EffectManager.GetEffect(eEffectType.PoisonMissile);
        BulletInfo bulletInfo = effect.GetBulletInfo();
        bulletInfo.velocity = 10;

        bulletInfo.initPos = GetFirePos();
        bulletInfo.attacker = this;
        bulletInfo.target = GetTarget();
        bulletInfo.damage = GetAttack();

        // No affectRange is set here outside the boss case, so the splash values are whatever the
        // PoisonMissile effect's bullet info already carries.
        bulletInfo.damageType = eDamageType.MagicDamage;
        bulletInfo.finishEffect = EffectManager.GetEffect(eEffectType.PoisonExplosion);

        //if isWorldMap boss poision
        if (unitLevelType == eUnitLevelType.WorldMapDungeonBoss)
        {
            bulletInfo.affectRange = 1.5f;
            bulletInfo.affectRangeDamageFactor = 1f;
        }

        BulletManager.Instance.CreateBullet(bulletInfo);

        SoundManager.Instance.PlayAttackSound(this);
    }

    // General magic attack.
    void FireMagicBall()
    {
        // Create bullet
        BulletInfo bi = GetBulletInfo();
        // GetBulletInfo set initPos to GetCurPos(); this replaces it with the fire position, and
        // attacker, target and damage are filled in fresh for each shot.
        bi.initPos = GetFirePos();
        bi.attacker = this;
        bi.target = GetTarget();
        bi.damage = GetAttack();

        //if isWorldMap boss attack
        if (unitLevelType == eUnitLevelType.WorldMapDungeonBoss)
        {
            bi.affectRange = 1.5f;
            bi.affectRangeDamageFactor = 1f;
        }

        BulletManager.Instance.CreateBullet(bi);

        // attackSound is checked only after GetBulletInfo has run, because that call may set it to
        // a clip for the chosen missile; while it is still empty, PlayAttackSound(this) is used
        // instead.
        if (attackSound == string.Empty)
        {
            SoundManager.Instance.PlayAttackSound(this);
        }
        else
        {
            SoundManager.Instance.PlaySound(attackSound);
        }
    }

    // The Priest, the Healer and others.
    void FireHealBall()
    {
        Effect effect = EffectManager.GetEffect(eEffectType.CFX3_LightBall_A);
        BulletInfo bulletInfo = effect.GetBulletInfo();
        // Velocity 6 is shared with FireDarkBall; FireWaterBall uses 8, and the other Fire* paths
        // use 10.
        bulletInfo.velocity = 6;
        bulletInfo.initPos = GetFirePos();
        bulletInfo.attacker = this;
        bulletInfo.target = GetTarget();
        bulletInfo.damage = GetAttack();
        bulletInfo.damageType = eDamageType.MagicDamage;
        bulletInfo.finishEffect = EffectManager.GetEffect(eEffectType.HolyFlash);

        //if isWorldMap boss attack
        if (unitLevelType == eUnitLevelType.WorldMapDungeonBoss)
        {
            bulletInfo.affectRange = 1.5f;
            bulletInfo.affectRangeDamageFactor = 1f;
        }

        BulletManager.Instance.CreateBullet(bulletInfo);
        SoundManager.Instance.PlayAttackSound(this);
    }

    // The Shaman, the Warlock and others.

    void FireDarkBall()
    {
        //DarkBall -> Arcane flash (Super awesome flash)
        Effect effect = EffectManager.GetEffect(eEffectType.ArcaneFlash2);
        // This uses the ArcaneFlash2 projectile, as Silvermagef does in GetBulletInfo and case 4
        // of GetRandomBullet, but here it finishes with ArcaneFlashExplosion.
        BulletInfo bulletInfo = effect.GetBulletInfo();
        bulletInfo.velocity = 6;
        bulletInfo.initPos = GetFirePos();
        bulletInfo.attacker = this;
        bulletInfo.target = GetTarget();
        bulletInfo.damage = GetAttack();
        bulletInfo.damageType = eDamageType.MagicDamage;
        bulletInfo.finishEffect = EffectManager.GetEffect(eEffectType.ArcaneFlashExplosion);

        //if isWorldMap boss attack
        if (unitLevelType == eUnitLevelType.WorldMapDungeonBoss)
        {
            bulletInfo.affectRange = 1.5f;
            bulletInfo.affectRangeDamageFactor = 1f;
        }

        BulletManager.Instance.CreateBullet(bulletInfo);
        SoundManager.Instance.PlayAttackSound(this);
    }

    // The Druid and others.
    void FireWaterBall()
    {
        Effect effect = EffectManager.GetEffect(eEffectType.WaterMissle);
        BulletInfo bulletInfo = effect.GetBulletInfo();
        bulletInfo.velocity = 8;
        bulletInfo.initPos = GetFirePos();
        bulletInfo.attacker = this;
        bulletInfo.target = GetTarget();
        bulletInfo.damage = GetAttack();

        // As in the other effect-based Fire* methods, the damage type is set to MagicDamage here,
        // whatever the effect's bullet info held.
        bulletInfo.damageType = eDamageType.MagicDamage;
        bulletInfo.finishEffect = EffectManager.GetEffect(eEffectType.WaterMissleExplosion);

        //if isWorldMap boss attack
        if (unitLevelType == eUnitLevelType.WorldMapDungeonBoss)
        {
            bulletInfo.affectRange = 1.5f;
            bulletInfo.affectRangeDamageFactor = 1f;
        }

        BulletManager.Instance.CreateBullet(bulletInfo);
        SoundManager.Instance.PlayAttackSound(this);
    }


    /// <summary>
    /// Builds the missile template for FireMagicBall. When bi is already set, it returns bi.Copy()
    /// and nothing below runs, so the unitID switch, any random pick and any attackSound assignment
    /// happen only on the call that finds bi null. That first call returns bi itself.
    /// </summary>
    BulletInfo GetBulletInfo()
    {
        if (bi != null)
            return bi.Copy();
        
        // Only the Mage case keeps this new object; every other case replaces it with an effect's
        // bullet info or with the result of GetRandomBullet.
        bi = new BulletInfo();

        switch (unitID)
        {
            // Green fire missile
            case eUnitID.Archmage:
                bi = EffectManager.GetEffect(eEffectType.GreenfireFlash).GetBulletInfo();
                bi.finishEffect = EffectManager.GetEffect(eEffectType.GreenFireExplosion);
                attackSound = "flame-big-miss";
                break;
            // Rainbow fire missile
            case eUnitID.Eldermage:
                bi = EffectManager.GetEffect(eEffectType.RainbowBall).GetBulletInfo();
                bi.finishEffect = EffectManager.GetEffect(eEffectType.RainbowExplosion);
                attackSound = "flame-big-miss";
                break;
            case eUnitID.Greatmage:
                bi = EffectManager.GetEffect(eEffectType.RainbowBall).GetBulletInfo();
                bi.finishEffect = EffectManager.GetEffect(eEffectType.RainbowExplosion);
                attackSound = "flame-big-miss";
                break;
            // Purple circle
            case eUnitID.Mage:
                // The Mage uses a sprite bullet chosen by animation name instead of an effect, and
                // leaves attackSound untouched, as the Initiate and Silvermage cases also do.
                bi.gpt = eGamePrefabType.Bullet;
                bi.ani = "Magicball2";
                bi.finishAni = "MagicballEnd";
                break;
            case eUnitID.Redmagef:
                bi = EffectManager.GetEffect(eEffectType.FireballFlash).GetBulletInfo();
                bi.finishEffect = EffectManager.GetEffect(eEffectType.FireballExplosion);
                attackSound = "flame-big-miss";
                break;
            // Ice diamond
            case eUnitID.Initiate:
                bi = EffectManager.GetEffect(eEffectType.CFX3_IceBall_A).GetBulletInfo();
                bi.finishEffect = EffectManager.GetEffect(eEffectType.IceExplosion);
                break;
            case eUnitID.Silvermage:
                bi = EffectManager.GetEffect(eEffectType.CFX3_IceBall_A).GetBulletInfo();
                bi.finishEffect = EffectManager.GetEffect(eEffectType.IceExplosion);
                break;
            case eUnitID.Silvermagef:
                bi = EffectManager.GetEffect(eEffectType.ArcaneFlash2).GetBulletInfo();
                bi.finishEffect = EffectManager.GetEffect(eEffectType.IceExplosion);
                break;
            case eUnitID.Greatmagef:
                bi = EffectManager.GetEffect(eEffectType.FireballFlash).GetBulletInfo();
                bi.finishEffect = EffectManager.GetEffect(eEffectType.FireballExplosion);
                attackSound = "flame-big-miss";
                break;
            case eUnitID.Enchantress:
                bi = EffectManager.GetEffect(eEffectType.FireballFlash).GetBulletInfo();
                bi.finishEffect = EffectManager.GetEffect(eEffectType.FireballExplosion);
                attackSound = "flame-big-miss";
                break;
            default:
                // Units with no case here get one of eight random looks; because the result is
                // stored in bi, later calls return bi.Copy() instead of rolling again.
                bi = GetRandomBullet();
                break;
        }
        // These settings come after the switch, so they override the damage type, rotation flags,
        // velocity and start position from whichever template was chosen.
        bi.damageType = eDamageType.MagicDamage;
        bi.canRotate = true;
        bi.realTimeRotate = true;
        bi.velocity = 10;
        bi.initPos = GetCurPos();

        //if isWorldMap boss attack
        if (unitLevelType == eUnitLevelType.WorldMapDungeonBoss)
        {
            // This is the same world map boss splash the Fire* methods use, set here on the
            // template; FireMagicBall sets it again for each shot.
            bi.affectRange = 1.5f;
            bi.affectRangeDamageFactor = 1f;
        }


        return bi;
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so i runs from 0 to 7 and every
    /// value has a case, which means ret is never left null. Cases 2 and 5 build the same fireball,
    /// so that look comes up 2 times in 8.
    /// </summary>
    BulletInfo GetRandomBullet()
    {
        BulletInfo ret = null;

        int i = UnityEngine.Random.Range(0, 8);

        switch (i)
        {
            // Green fire missile
            case 0:
                ret = EffectManager.GetEffect(eEffectType.GreenfireFlash).GetBulletInfo();
                ret.finishEffect = EffectManager.GetEffect(eEffectType.GreenFireExplosion);
                attackSound = "flame-big-miss";
                break;
            // Rainbow fire missile
            case 1:
                ret = EffectManager.GetEffect(eEffectType.RainbowBall).GetBulletInfo();
                ret.finishEffect = EffectManager.GetEffect(eEffectType.RainbowExplosion);
                attackSound = "flame-big-miss";
                break;
            case 2:
                ret = EffectManager.GetEffect(eEffectType.FireballFlash).GetBulletInfo();
                ret.finishEffect = EffectManager.GetEffect(eEffectType.FireballExplosion);
                attackSound = "flame-big-miss";
                break;
            // Ice diamond
            case 3:
                ret = EffectManager.GetEffect(eEffectType.CFX3_IceBall_A).GetBulletInfo();
                ret.finishEffect = EffectManager.GetEffect(eEffectType.IceExplosion);
                break;
            // Purple dark ball
            case 4:
                ret = EffectManager.GetEffect(eEffectType.ArcaneFlash2).GetBulletInfo();
                ret.finishEffect = EffectManager.GetEffect(eEffectType.ArcaneFlashExplosion);
                // Only this case picks the magic-missile clip; cases 3, 6 and 7 leave attackSound
                // as it was before the call.
                attackSound = "magic-missile-2-miss";
                break;
            case 5:
                ret = EffectManager.GetEffect(eEffectType.FireballFlash).GetBulletInfo();
                ret.finishEffect = EffectManager.GetEffect(eEffectType.FireballExplosion);
                attackSound = "flame-big-miss";
                break;
            case 6:
                ret = new BulletInfo();
                ret.gpt = eGamePrefabType.Bullet;
                ret.ani = "Magicball2";
                ret.finishAni = "MagicballEnd";
                break;
            case 7:
                ret = new BulletInfo();
                ret.gpt = eGamePrefabType.Bullet;
                ret.ani = "Fireball";
                // i is reused for a second roll from 0 to 2, so each finish animation has a 1 in 3
                // chance within this case, or 1 in 24 overall.
                i = UnityEngine.Random.Range(0, 3);
                if (i == 0)
                    ret.finishAni = "FireballEnd";
                else if (i == 1)
                    ret.finishAni = "Firebreath";
                else
                    ret.finishAni = "Fireburst";
                break;
        }

        return ret;
    }
}
