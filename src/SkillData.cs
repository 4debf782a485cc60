/*
 * Configures and fires one unit skill, and tracks its cooldown, level scaling, upgrade cost and
 * description text. SetAndUseSkill picks a handler from the skill's bullet type. Each handler case
 * first writes the skill's stats and level-up rules into fields. Only when a caster is passed does
 * it fill BulletInfo records and hand them to BulletManager to spawn effects and damage.
 * BattleUpdate adds frame time until the caster-adjusted cooldown from GetCoolTime is reached;
 * SetReadySkill then raises skillReadyEvent, and SetUseSkill restarts the wait after a cast. The
 * level getters and localized description builders all read the fields configuration wrote, so
 * SetAndUseSkill must run before them, while the auto-cast choice lives in PlayerPrefs under a
 * unit, skill and slot key.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;
using Sysanex;

/// <summary>
/// Signature for skillReadyEvent; SetReadySkill passes the skill whose cooldown has just completed.
/// </summary>
public delegate void SkillReadyEventHandler(SkillData skill);

/// <summary>
/// Runtime skill object built on SkillDataClass, which supplies the skillID and level fields that
/// every calculation here reads.
/// </summary>
public class SkillData : SkillDataClass
{
	#region UI
	/// <summary>
	/// JsonIgnoreAttribute keeps the UI atlas and icon name out of JsonFx serialization; both are
	/// assigned by the per-skill configuration cases and read back through GetAtlas and GetIcon.
	/// </summary>
	[JsonIgnoreAttribute]
	public UIAtlas			atlas;
	[JsonIgnoreAttribute]
	public string			icon = string.Empty;
	#endregion

	#region DB Table
	/// <summary>
	/// The stats below are written by the per-skill cases of the SetAndUseSkill handlers. Until one
	/// of them runs they keep their field defaults, so the getters and description helpers would
	/// report a zero cooldown, zero duration and no level-up rules.
	/// </summary>
	private eSkillType	skillType;
	/// <summary>
	/// Base cooldown in seconds as configured per skill; GetCoolTime derives the caster-adjusted
	/// value from it.
	/// </summary>
	private float				coolTime;
	/// <summary>
	/// Cached result of GetCoolTime or GetJustCoolTime, returned as long as needToUpdateCoolTime is
	/// false so the caster stats are not re-read every frame.
	/// </summary>
	private float				lastCoolTime;
	/// <summary>
	/// Radius in meters passed to each bullet together with affectRangeDamageFactor;
	/// GetAffectRangeString prints the radius and GetDamageInRangeString prints the factor as a
	/// percentage of the hit's damage.
	/// </summary>
	private float				affectRange;
	private float				affectRangeDamageFactor;
	/// <summary>
	/// Base effect duration in seconds; GetDurationTime lengthens it with level when the skill
	/// lists a SkillDurationTimeIncrease rule.
	/// </summary>
	private float				durationTime;
	/// <summary>
	/// Set only by the piercing FlyToDirection cases and read only by GetPenetrationDamageString,
	/// where the default 0 hides the penetration line.
	/// </summary>
	private float				penetrationDamageFactor;
	private eDamageType	damageType;
	/// <summary>
	/// Primary effect and its base value. GetSkillEffectValue turns the value into a level-scaled
	/// one for most types. Its unit depends on the type: a whole percentage such as 30 for Smoke, a
	/// fraction such as 0.05 for HPSteel, or seconds such as 3 for the ShieldHit stun.
	/// </summary>
	private eSkillEffectType	skillEffectType;
	private float			skillEffectValue;
	private float			skillEffectDurationTime;
	/// <summary>
	/// Second effect, assigned only by the Blind case; GetSkillEffectValue returns the raw
	/// skillEffectValue2 for it because its type has no scaling case.
	/// </summary>
	private eSkillEffectType	skillEffectType2;
	private float			skillEffectValue2;
	private eSkillEffectType	finishSkillEffectType;
	private float			finishSkillEffectValue;
	/// <summary>
	/// Buff or Debuff classification that the description helpers use to hide damage and range
	/// lines; cases that do not assign it keep the field default.
	/// </summary>
	private eBuffType		buffType;
	/// <summary>
	/// Number of projectiles per cast, assigned only by RapidShot and copied onto its BulletInfo.
	/// </summary>
	private int					bulletCount;
	/// <summary>
	/// Level cap. A value of 0 means no cap in CanLevelUp and GetMaxLevelString, lets SetLevel go
	/// up to 600, and switches GetLevelUpIncreaseTypeValue and GetTargetCount to their per-level
	/// formulas instead of interpolation over the cap.
	/// </summary>
	private int					limitLevel;
	/// <summary>
	/// Public mirror set to twice the level by the hero constructor, DoIncreaseLevel and Reset;
	/// SetLevel leaves it unchanged.
	/// </summary>
	public int					prevSkillLevel;
	#endregion
	
	/// <summary>
	/// Gate checked by CanUseSkill: None and BelowValue both reduce to the ready flag, and any
	/// other value blocks use.
	/// </summary>
	private eConditionToUse	conditionToUse;
	/// <summary>
	/// BulletInfo most recently built by a configuration case. It is replaced on every
	/// SetAndUseSkill call, and in several multi-target cases one instance is rewritten for each
	/// target before each CreateBullet call.
	/// </summary>
	private BulletInfo			bi;
	/// <summary>
	/// Multiplier in GetCost, so a skill with costFactor 2 costs twice as much per level as one
	/// with costFactor 1.
	/// </summary>
	private float				costFactor = 1;
	/// <summary>
	/// GetDamageFactor starts from baseDamageFactor and, for skills listing DamageIncrease or
	/// HealAmountIncrease, adds increaseValueFactor for each level above 1.
	/// </summary>
	private float				baseDamageFactor = 1.5f;
	/// <summary>
	/// Base number of targets; GetTargetCount raises it with level, never past the
	/// TargetCountIncrease cap.
	/// </summary>
	private int						targetCount = 1;
	/// <summary>
	/// Per-hit multiplier applied after the damage factor, for example 0.8 on each RapidShot arrow
	/// and each MultiShot missile.
	/// </summary>
	private float				damagePerTarget = 1f;
	private float				increaseValueFactor = 0.005f;
	/// <summary>
	/// Side named in the target text; None hides the target line and Self shows no count.
	/// </summary>
	private eTargetType		targetType = eTargetType.Enemy;
	/// <summary>
	/// Level-up rules of the configured skill: which stat grows and its cap. Lookups return the
	/// first matching entry, so SetAndUseSkill clears the list before the selected case appends its
	/// entries.
	/// </summary>
	private List<LevelUpIncreaseInfo>	levelUpIncreaseInfoList = new List<LevelUpIncreaseInfo>();
	
	/// <summary>
	/// Stored by SetCaster. GetCoolTime, GetDamage and SetAuto read this field, not the caster
	/// argument passed to SetAndUseSkill and its handlers.
	/// </summary>
	private Unit				caster;
	private eUnitID			unitID;
	/// <summary>
	/// Seconds accumulated toward the cooldown by BattleUpdate; pinned to the full cooldown when
	/// ready and set back to 0 on use or reset.
	/// </summary>
	private float				sumTime;
	/// <summary>
	/// True from SetReadySkill until SetUseSkill or ResetSkill; while it is set, BattleUpdate does
	/// nothing and GetCoolTimeRatio returns 1.
	/// </summary>
	private bool				readySkill;
	/// <summary>
	/// Skill slot: 0 and 1 select their own SKILL and CASTING_SKILL states, any other value the
	/// third ones; it is also part of the PlayerPrefs key.
	/// </summary>
	private int					skillIndex;
	/// <summary>
	/// Flag set from outside through SetQueueingSkillToUse and cleared whenever the skill is used
	/// or reset.
	/// </summary>
	private bool				queueingSkillToUse;

	/// <summary>
	/// Refresh flag for GetCoolTime. While false, the cached lastCoolTime is returned. BattleUpdate
	/// sets it true again after 0.5 seconds of accumulated time, and DoIncreaseLevel sets it on
	/// level-up.
	/// </summary>
	private bool				needToUpdateCoolTime = true;
	private float				sumTimeForUpdateCoolTime;
	
	/// <summary>
	/// Scratch strings shared by the description helpers; each helper overwrites them, so their
	/// contents only matter inside the call that wrote them.
	/// </summary>
	private string str = string.Empty, str2 = string.Empty;
	/// <summary>
	/// Cache for GetKey; filled on first use and never rebuilt afterwards.
	/// </summary>
	private string key = string.Empty;

	/// <summary>
	/// Set only by the hero constructor; GetDamageString reads its unitID for Active and
	/// ActiveStand skills, so that path needs an instance built with a hero.
	/// </summary>
	private UserCharacterInfo hero;

	/// <summary>
	/// Leaves every stat at its field default; nothing is configured until SetAndUseSkill runs.
	/// </summary>
	public SkillData()
	{
	}
	
	/// <summary>
	/// Builds a skill for a character record outside battle. It stores the hero and seeds
	/// prevSkillLevel from the inherited level. It then runs SetAndUseSkill with no caster, so the
	/// stats, icon and level-up rules are filled in and nothing is spawned.
	/// </summary>
	public SkillData(UserCharacterInfo hero, eSkillID skillID, int skillIndex)
	{
		this.hero = hero;
		this.skillID = skillID;
		this.skillIndex = skillIndex;
		this.prevSkillLevel = this.level * 2;

		SetAndUseSkill();
	}
	
	/// <summary>
	/// Builds a skill for a unit in battle. skillID and skillIndex are assigned before SetCaster
	/// because SetCaster calls GetKey, which caches the key from those values on its first call.
	/// </summary>
	public SkillData(eSkillID skillID, Unit caster, int skillIndex)
	{
		this.skillID = skillID;
		this.skillIndex = skillIndex;
		SetCaster(caster);

		// No caster argument is passed, so this call only configures the stats; firing happens in
		// later SetAndUseSkill calls that pass a caster.
		SetAndUseSkill();

		// Seeds the cooldown cache with the base value just configured; with a caster, the first
		// GetCoolTime call still recomputes because needToUpdateCoolTime starts true.
		lastCoolTime = coolTime;
	}
	
	/// <summary>
	/// Configures the skill and, when a caster is given, fires it at that caster's targets. The
	/// level-up list is cleared first because every case appends to it; without the clear, a second
	/// call would leave the old entries ahead of the new ones.
	/// </summary>
	public void SetAndUseSkill(Unit caster = null)
	{
		this.levelUpIncreaseInfoList.Clear();

		// A caster with no target is put back to IDLE and the method returns before configuration,
		// firing or cooldown restart; the level-up list has already been cleared and stays empty
		// until the next call.
		if(caster != null && caster.IsTargetIsNull(true))
		{
			caster.SetCurState(eUnitState.IDLE);
			return;
		}
		
		// Routes by GetSkillBulletType. CurveToGoal and Bullet share one handler. Skills not
		// mapped there go to the Direct handler, whose switch has no default, so an unknown ID
		// configures and fires nothing.
		switch(GetSkillBulletType())
		{
			case eBulletType.Direct:
				SetAndUseSkillDirect(caster);
				break;
				
			case eBulletType.FlyToGoal:
				SetAndUseSkillFlyToGoal(caster);
				break;

			case eBulletType.FlyToDirection:
				SetAndUseSkillFlyToDirection(caster);
				break;

			case eBulletType.DelayDamage:
				SetAndUseSkillDelayDirect(caster);
				break;

			case eBulletType.CurveToGoal:
			case eBulletType.Bullet:
				SetAndUseSkillBullet(caster);
				break;
		}

	    // After a cast with a caster, the cooldown restarts (sumTime 0, not ready), the caster is
	    // told a skill was used, and the mapped sound plays if the skill has one.
	    if (caster != null)
	    {
	        SetUseSkill();
	        caster.SetUseSkill();
	        PlaySkillSound();
	    }
	}
	
	public event SkillReadyEventHandler skillReadyEvent; 
	/// <summary>
	/// Per-frame cooldown tick. A ready skill is skipped entirely. The half-second timer lets
	/// GetCoolTime recompute the caster-adjusted cooldown at most about twice a second, since it
	/// reads caster stats such as the BloodLust effect value.
	/// </summary>
	public void BattleUpdate()
	{
		if(readySkill == true) return;
		
		if(needToUpdateCoolTime == false)
		{
			if(sumTimeForUpdateCoolTime < 0.5f)
			{
				sumTimeForUpdateCoolTime += GameManager.Instance.GetDeltaTime(true);
			}
			else
			{
				needToUpdateCoolTime = true;
				sumTimeForUpdateCoolTime = 0f;
			}
		}

		// Time is added until it reaches the current cooldown. For a 22.4 second cooldown at 60
		// frames per second this takes about 1344 ticks. After that, SetReadySkill pins sumTime to
		// the cooldown and raises the event.
		if(sumTime < GetCoolTime())
		{
			sumTime += GameManager.Instance.GetDeltaTime(true);
		}
		else
		{
			SetReadySkill();
		}
	}

	#region SetAndUseSkill
	/// <summary>
	/// Handler for skills that act at once on a unit, an area or allies. Each case writes the
	/// skill's stats and level-up rules unconditionally and fetches a BulletInfo template from its
	/// effect; only with a non-null caster does it point the bullet at targets and pass it to
	/// BulletManager.
	/// </summary>
	private void SetAndUseSkillDirect(Unit caster = null)
	{
		switch(skillID)
		{
			case eSkillID.Blow:
				// The local e is declared in this first case and reused by the later cases, since
				// all sections of one switch share a scope. Blow is a single-target physical hit
				// whose only rule is an uncapped DamageIncrease: 1 + 0.01 per level above 1, so
				// 1.5 times attack at level 51.
				Effect e = EffectManager.GetEffect(eEffectType.BloodEffect1Flash);
				bi = e.GetBulletInfo();

				skillType = eSkillType.Active;
				atlas = UIManager.Instance.spellIcon1;
				icon = "0045_swordstrike_64";
		        coolTime = 17;
				costFactor = 1;
				baseDamageFactor = 1;
				targetCount = 1;
				damagePerTarget = 1;
				affectRangeDamageFactor = 0;
				affectRange = 0;
		        increaseValueFactor = 0.01f;
				durationTime = 0;
				damageType = eDamageType.PhysicsDamage;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});
				
				if(caster != null)
				{
					bi.finishTime = 2f;
					bi.attacker = caster;
					bi.target = caster.GetTarget();
					bi.addLayerOrder = true;
					// GetDamage reads the stored caster field, not this method's parameter, and
					// returns attack × damage factor × damagePerTarget.
					bi.damage = GetDamage();
					bi.affectRange = affectRange;
					bi.affectRangeDamageFactor = affectRangeDamageFactor;
					bi.damageType = damageType;
					bi.skillType = skillType;
					BulletManager.Instance.CreateBullet(bi);
				}
		        break;

			// HPSteel: since limitLevel stays 0, the drain rate grows from 0.05 by 0.001 per level
			// and is capped at the 40 percent rule as 0.4; level 101 gives 0.15, which is also
			// what goes onto the bullet.
			case eSkillID.HPSteel:
				skillType = eSkillType.Active;
				atlas = UIManager.Instance.spellIcon2;
				icon = "s_020";
				coolTime = 32;
				costFactor = 1;
				baseDamageFactor = 1;
				targetCount = 1;
				damagePerTarget = 1;
				affectRangeDamageFactor = 0;
				affectRange = 0;
		        increaseValueFactor = 0.01f;
				durationTime = 0;
				skillEffectType = eSkillEffectType.HPSteel;
				skillEffectValue = 0.05f;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.HPSteelRate, maxValue = 40});
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});
				
				e = EffectManager.GetEffect(eEffectType.BloodEffect1Flash);
				bi = e.GetBulletInfo();
				bi.skillEffectType = skillEffectType;
				bi.skillEffectValue = GetSkillEffectValue();

				if(caster != null)
				{
					bi.finishTime = 2f;
					bi.attacker = caster;
					bi.target = caster.GetTarget();
					bi.addLayerOrder = true;
					bi.damage = GetDamage();
					bi.affectRange = affectRange;
					bi.affectRangeDamageFactor = affectRangeDamageFactor;
					bi.damageType = damageType;
					bi.skillType = skillType;
					BulletManager.Instance.CreateBullet(bi);
				}
		        break;

			// LastHit: its 0.5 value reaches the bullet unscaled, and GetSkillEffectValue also
			// returns it unchanged because LastHit has no scaling case; the description shows it
			// as the HP percentage below which the hit doubles.
			case eSkillID.LastHit:
				skillType = eSkillType.Active;
				atlas = UIManager.Instance.spellIcon2;
				icon = "sk_n09";
				coolTime = 21;
				costFactor = 1;
				baseDamageFactor = 1;
				targetCount = 1;
				damagePerTarget = 1;
				affectRangeDamageFactor = 0;
				affectRange = 0;
		        increaseValueFactor = 0.01f;
				durationTime = 0;
				skillEffectType = eSkillEffectType.LastHit;
				skillEffectValue = 0.5f;
				damageType = eDamageType.PhysicsDamage;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 80});
				
				e = EffectManager.GetEffect(eEffectType.BloodEffect1Flash);
				bi = e.GetBulletInfo();
				bi.skillEffectType = skillEffectType;
				bi.skillEffectValue = skillEffectValue;

				if(caster != null)
				{
					bi.finishTime = 2f;
					bi.attacker = caster;
					bi.target = caster.GetTarget();
					bi.addLayerOrder = true;
					bi.damage = GetDamage();
					bi.affectRange = affectRange;
					bi.affectRangeDamageFactor = affectRangeDamageFactor;
					bi.damageType = damageType;
					bi.skillType = skillType;
					BulletManager.Instance.CreateBullet(bi);
				}
		        break;

			// HeroSmash: physical hit with a 1 meter splash at 30 percent of the damage;
			// costFactor 2 makes each level cost twice what Blow's does.
			case eSkillID.HeroSmash:
				skillType = eSkillType.Active;
				atlas = UIManager.Instance.spellIcon1;
				icon = "icon_64x64_45";
		        coolTime = 32;
				costFactor = 2;
				baseDamageFactor = 1;
				targetCount = 1;
				damagePerTarget = 1;
				affectRange = 1;
				affectRangeDamageFactor = 0.3f;
		        increaseValueFactor = 0.01f;
				durationTime = 0;
				damageType = eDamageType.PhysicsDamage;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});
				
				e = EffectManager.GetEffect(eEffectType.HitEffect1);
				bi = e.GetBulletInfo();

				if(caster != null)
				{
					bi.finishTime = 2f;
					bi.attacker = caster;
					bi.target = caster.GetTarget();
					bi.addLayerOrder = true;
					bi.damage = GetDamage();
					bi.affectRange = affectRange;
					bi.affectRangeDamageFactor = affectRangeDamageFactor;
					bi.damageType = damageType;
					bi.skillType = skillType;
					BulletManager.Instance.CreateBullet(bi);
				}
		        break;
				
			// SunderArmor: same shape as HeroSmash with a 1.5 meter splash; its 0.5 value is
			// copied straight into ignoreArmorRate without level scaling, since IgnoreArmor has no
			// case in GetSkillEffectValue.
			case eSkillID.SunderArmor:
				skillType = eSkillType.Active;
				atlas = UIManager.Instance.spellIcon1;
				icon = "Cleave";
		        coolTime = 32;
				costFactor = 2;
				baseDamageFactor = 1;
				targetCount = 1;
				damagePerTarget = 1;
				affectRange = 1.5f;
				affectRangeDamageFactor = 0.3f;
		        increaseValueFactor = 0.01f;
				durationTime = 0;
				skillEffectType = eSkillEffectType.IgnoreArmor;
		        skillEffectValue = 0.5f;
				damageType = eDamageType.PhysicsDamage;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});
				
				e = EffectManager.GetEffect(eEffectType.HitEffect1);
				bi = e.GetBulletInfo();
				
				if(caster != null)
				{
					bi.finishTime = 2f;
					bi.attacker = caster;
					bi.target = caster.GetTarget();
					bi.addLayerOrder = true;
					bi.damage = GetDamage();
					bi.affectRange = affectRange;
					bi.affectRangeDamageFactor = affectRangeDamageFactor;
					bi.damageType = damageType;
					bi.skillType = skillType;
					bi.ignoreArmorRate = skillEffectValue;
					BulletManager.Instance.CreateBullet(bi);
				}
		        break;

			// Slaughter: the gore effect is placed at the target's current position and lasts
			// durationTime, 3 seconds, with a 1.5 meter splash at half damage.
			case eSkillID.Slaughter:
				skillType = eSkillType.Active;
				atlas = UIManager.Instance.spellIcon2;
				icon = "s_018";
		        coolTime = 43;
				costFactor = 2;
				baseDamageFactor = 1;
				targetCount = 1;
				damagePerTarget = 1;
				affectRange = 1.5f;
				affectRangeDamageFactor = 0.5f;
		        increaseValueFactor = 0.01f;
				durationTime = 3;
				damageType = eDamageType.PhysicsDamage;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});

				e = EffectManager.GetEffect(eEffectType.FX_Gore);
				bi = e.GetBulletInfo();

				if(caster != null)
				{
					bi.finishTime = durationTime;
					bi.addLayerOrder = true;
					bi.attacker = caster;
					bi.target = caster.GetTarget();
		            bi.initPos = caster.GetTarget().GetCurPos();
					bi.damage = GetDamage();
					bi.damageType = damageType;
					bi.affectRange = affectRange;
					bi.affectRangeDamageFactor = affectRangeDamageFactor;
					BulletManager.Instance.CreateBullet(bi);
				}
		        break;

			// ShieldHit: a hit plus a stun carried as a second, effect-only BulletInfo in
			// multiBulletInfo. The stun length is the target's GetDebuffDuration of the unscaled 3
			// second skillEffectValue, and the stun is parented to the target's effect container.
			case eSkillID.ShieldHit:
		        skillType = eSkillType.Active;

				atlas = UIManager.Instance.spellIcon1;
				icon = "0056_shieldbash_64";
		        coolTime = 24;
				costFactor = 1;
				baseDamageFactor = 1.5f;
				targetCount = 1;
				damagePerTarget = 1;
				affectRangeDamageFactor = 0;
				affectRange = 0;
		        increaseValueFactor = 0.01f;
				skillEffectType = eSkillEffectType.Stun;
				buffType = eBuffType.Debuff;
				skillEffectValue = 3f;
				damageType = eDamageType.PhysicsDamage;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});
				
				e = EffectManager.GetEffect(eEffectType.HitEffect1);
				bi = e.GetBulletInfo();
		        bi.multiBulletInfo = EffectManager.GetEffect(eEffectType.StunEffect).GetBulletInfo();
				bi.multiBulletInfo.buffType = buffType;
		        bi.multiBulletInfo.skillEffectType = skillEffectType;
		        bi.multiBulletInfo.justEffect = true;

		        if (caster != null)
		        {
		            bi.finishTime = 2;
		            bi.attacker = caster;
		            bi.target = caster.GetTarget();
		            bi.initPos = caster.GetTarget().GetCurPos();
		            bi.damage = GetDamage();
		            bi.damageType = damageType;
		            bi.skillType = skillType;

		            bi.multiBulletInfo.finishTime = caster.GetTarget().GetDebuffDuration(skillEffectValue);
		            bi.multiBulletInfo.parentTranform = caster.GetTarget().GetEffectContainer(bi.multiBulletInfo.containerType);
		            bi.multiBulletInfo.target = caster.GetTarget();
						
		            BulletManager.Instance.CreateBullet(bi);
		        }

		        break;

			// EarthQuake: magic damage on up to 9 nearest enemies. One BulletInfo is reused, with
			// target, damage and parent transform rewritten before each CreateBullet call; each
			// impact lasts 0.5 seconds. Damage grows 0.005 per level, so 1.495 times attack at
			// level 100.
			case eSkillID.EarthQuake:
				skillType = eSkillType.Active;
				atlas = UIManager.Instance.spellIcon1;
		        icon = "Seismic Slam 01";
				coolTime = 55;
				costFactor = 3;
				targetCount = 9;
				baseDamageFactor = 1;
                increaseValueFactor = 0.005f;
				affectRangeDamageFactor = 0;
				affectRange = 0;
				damageType = eDamageType.MagicDamage;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});
				
				e = EffectManager.GetEffect(eEffectType.GroundImpact);
				bi = e.GetBulletInfo();

				if(caster != null)
				{
					List<Unit> targetUserUnitList = UnitManager.Instance.GetNearestEnemy(caster, targetCount);
					for(int i = 0;i < targetUserUnitList.Count;i++)
					{
						Unit target = targetUserUnitList[i];
						bi.attacker = caster;
						bi.target = targetUserUnitList[i];
						bi.damage = GetDamage();
						bi.parentTranform = target.GetEffectContainer(bi.containerType);
						bi.finishTime = 0.5f;
						bi.damageType = damageType;
						bi.skillType = skillType;
						BulletManager.Instance.CreateBullet(bi);
					}
				}
		        break;

			// GroundRockHit, ThundClap and Extermination share the GroundRockHit effect at the
			// target's position with a 1.5 meter, 50 percent splash; they differ in what else
			// rides on the bullet: nothing, a stun finish effect, or a fixed-damage share.
			case eSkillID.GroundRockHit:
				skillType = eSkillType.Active;
				atlas = UIManager.Instance.spellIcon1;
				icon = "icon_64x64_120";
				coolTime = 45;
				costFactor = 2;
				targetCount = 1;
				baseDamageFactor = 1;
                increaseValueFactor = 0.01f;
				damageType = eDamageType.MagicDamage;
				affectRange = 1.5f;
				affectRangeDamageFactor = 0.5f;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});

				e = EffectManager.GetEffect(eEffectType.GroundRockHit);
				bi = e.GetBulletInfo();

		        if (caster != null)
		        {
		            bi.finishTime = 2;
		            bi.addLayerOrder = false;
		            bi.attacker = caster;
		            bi.target = caster.GetTarget();
		            bi.initPos = caster.GetTarget().GetCurPos();
		            // Computed from the caster parameter with the same formula that GetDamage
		            // applies to the stored caster.
		            bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
		            bi.damageType = damageType;
		            bi.skillType = skillType;
		            bi.affectRange = affectRange;
		            bi.affectRangeDamageFactor = affectRangeDamageFactor;
					bi.finishTime = durationTime;
						
		            BulletManager.Instance.CreateBullet(bi);
		        }

		        break;

			// ThundClap: the bullet applies a Stun with the 5 second base value through its finish
			// effect. GetDamageString and GetAffectRangeString make exceptions for ThundClap, so
			// its damage and radius are still described despite its Debuff buffType.
			case eSkillID.ThundClap:
		        skillType = eSkillType.Active;

		        atlas = UIManager.Instance.spellIcon1;
				icon = "Thunder Strike";
				coolTime = 45;
				costFactor = 2;
				targetCount = 1;
				baseDamageFactor = 1;
                increaseValueFactor = 0.01f;
				damageType = eDamageType.MagicDamage;
				affectRange = 1.5f;
				affectRangeDamageFactor = 0.5f;

				skillEffectType = eSkillEffectType.Stun;
				buffType = eBuffType.Debuff;
				skillEffectValue = 5f;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});

				e = EffectManager.GetEffect(eEffectType.GroundRockHit);
				bi = e.GetBulletInfo();

		        if (caster != null)
		        {
		            bi.finishTime = 2;
		            bi.addLayerOrder = false;
		            bi.attacker = caster;
		            bi.target = caster.GetTarget();
		            bi.initPos = caster.GetTarget().GetCurPos();
		            bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
		            bi.damageType = damageType;
		            bi.skillType = skillType;
		            bi.affectRange = affectRange;
		            bi.affectRangeDamageFactor = affectRangeDamageFactor;

		            bi.finishEffect = EffectManager.GetEffect(eEffectType.StunEffect);
		            bi.finishSkillEffectType = skillEffectType;
		            bi.finishSkillEffectValue = skillEffectValue;
					bi.finishTime = durationTime;
						
		            BulletManager.Instance.CreateBullet(bi);
		        }

		        break;

			// Extermination: fixedDamage is the level-scaled FixedDamage1 share, 0.03 plus 0.0001
			// per level above 1 and capped at 0.2, so 0.04 at level 101; the text describes it as
			// a share of the target's remaining HP.
			case eSkillID.Extermination:
				skillType = eSkillType.Active;
				atlas = UIManager.Instance.spellIcon1;
		        icon = "icon_64x64_52";
		        coolTime = 45;
				costFactor = 2;
				targetCount = 1;
				baseDamageFactor = 1;
                increaseValueFactor = 0.01f;
				damageType = eDamageType.MagicDamage;
				affectRange = 1.5f;
				affectRangeDamageFactor = 0.5f;
				
		        skillEffectType = eSkillEffectType.FixedDamage1;
		        skillEffectValue = 0.03f;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});
		        levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.FixedDamage1Increase, maxValue = 20});

		        e = EffectManager.GetEffect(eEffectType.GroundRockHit);
				bi = e.GetBulletInfo();

		        if (caster != null)
		        {
		            bi.finishTime = 2;
		            bi.addLayerOrder = false;
		            bi.attacker = caster;
		            bi.target = caster.GetTarget();
		            bi.initPos = caster.GetTarget().GetCurPos();
		            bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
		            bi.damageType = damageType;
		            bi.skillType = skillType;
		            bi.affectRange = affectRange;
		            bi.affectRangeDamageFactor = affectRangeDamageFactor;
		            bi.fixedDamage = GetSkillEffectValue();
						
		            BulletManager.Instance.CreateBullet(bi);
		        }

		        break;

			// Smoke: an effect-only cloud at the caster's own position for 8 seconds. Its hit-rate
			// reduction interpolates from 30 to 80 percent across the 500-level cap, so level 251
			// gives 55 percent, returned as 0.55.
			case eSkillID.Smoke:
				skillType = eSkillType.ActiveStand;

				atlas = UIManager.Instance.spellIcon2;
		        icon = "ff_02";
		        coolTime = 45;
				costFactor = 1.5f;
				baseDamageFactor = 1;
				targetCount = 1;
				limitLevel = 500;
				damageType = eDamageType.None;
		        durationTime = 8;
		        skillEffectType = eSkillEffectType.AllDamageHitRateReduce;
		        skillEffectValue = 30;
				buffType = eBuffType.Buff;
				targetType = eTargetType.None;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.EnemyHitRateReduce, maxValue = 80});

                e = EffectManager.GetEffect(eEffectType.Smoke);
				bi = e.GetBulletInfo();
				bi.justEffect = true;
				bi.skillType = skillType;
				bi.skillEffectType = skillEffectType;
				bi.skillEffectValue = GetSkillEffectValue();

				if(caster != null)
				{
					bi.finishTime = durationTime;
					bi.addLayerOrder = true;
					bi.attacker = caster;
					bi.initPos = caster.GetCurPos();
					bi.damageType = damageType;
					bi.justEffect = true;
					BulletManager.Instance.CreateBullet(bi);
				}
		        break;

			// PoisonCloud: an effect-only cloud on the target's position for 3 seconds with a 1.5
			// meter radius and a damage tick every second; its HP reduction rate interpolates from
			// 5 to 15 percent over 500 levels.
			case eSkillID.PoisonCloud:
		        skillType = eSkillType.ActiveDebuff;

				atlas = UIManager.Instance.spellIcon2;
		        icon = "s_016";
				coolTime = 70;
				costFactor = 3;
				baseDamageFactor = 1;
				targetCount = 1;
				limitLevel = 500;
				damageType = eDamageType.MagicDamage;
		        durationTime = 3;
		        affectRange = 1.5f;
		        skillEffectType = eSkillEffectType.PoisonCloud;
		        skillEffectValue = 5;
				buffType = eBuffType.Debuff;
				targetType = eTargetType.None;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.HPReduceRate, maxValue = 15});

                e = EffectManager.GetEffect(eEffectType.PoisonCloud);
				bi = e.GetBulletInfo();
				bi.justEffect = true;
				bi.skillType = skillType;
				bi.skillEffectType = skillEffectType;
				bi.skillEffectValue = GetSkillEffectValue();
				bi.tickTimeToDamage = 1f;
				bi.affectRange = affectRange;

				if(caster != null)
				{
					bi.finishTime = durationTime;
					bi.addLayerOrder = true;
					bi.attacker = caster;
					bi.initPos = caster.GetTarget().GetCurPos();
					bi.damageType = damageType;
					bi.justEffect = true;
					BulletManager.Instance.CreateBullet(bi);
				}

		        break;

			// AttackSpeedBuff: self buff whose duration grows 0.01 seconds per level from 5 up to
			// the 10 second cap, and whose attack-speed bonus interpolates from 30 to 60 percent
			// over 600 levels.
			case eSkillID.AttackSpeedBuff:
		        skillType = eSkillType.Buff;

				atlas = UIManager.Instance.spellIcon1;
				icon = "icon_64x64_87";
				coolTime = 28;
				costFactor = 1;
				baseDamageFactor = 1;
				durationTime = 5;
				skillEffectType = eSkillEffectType.AttackSpeedUp;
				buffType = eBuffType.Buff;
				targetType = eTargetType.Self;
				skillEffectValue = 30;
				limitLevel = 600;
				damageType = eDamageType.None;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.SkillDurationTimeIncrease, maxValue = 10});
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.AttackSpeedIncrease, maxValue = 60});

		        e = EffectManager.GetEffect(eEffectType.VisionBuff);
				bi = e.GetBulletInfo();
				bi.justEffect = true;
		        bi.buffType = buffType;
		        bi.skillEffectType = skillEffectType;
		        bi.skillEffectValue = GetSkillEffectValue();

		        if (caster != null)
		        {
		            bi.finishTime = GetDurationTime();
		            bi.attacker = caster;
		            bi.target = caster;
		            bi.justEffect = true;
		            bi.parentTranform = caster.GetEffectContainer(bi.containerType);
		            bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
		            bi.damageType = damageType;
		            bi.skillType = skillType;
		            BulletManager.Instance.CreateBullet(bi);
		        }
				
		        break;
				
			// Blind: up to 3 random enemies each get a fresh Blind BulletInfo with two effects.
			// The first interpolates from 20 to 80 percent over 500 levels; the second,
			// ToughRateReduce, is the raw skillEffectValue2 of 80. The duration is the target's
			// GetDebuffDuration of the level-scaled duration.
			case eSkillID.Blind:
				skillType = eSkillType.Debuff;

				atlas = UIManager.Instance.spellIcon1;
				icon = "0043_purpledebuff_64";
		        targetCount = 3;
		        coolTime = 36;
				costFactor = 1;
				baseDamageFactor = 1;
		        durationTime = 3;
		        skillEffectType = eSkillEffectType.AttackDamageReduce;
		        skillEffectValue = 20;
		        skillEffectType2 = eSkillEffectType.ToughRateReduce;
		        skillEffectValue2 = 80;
		        buffType = eBuffType.Debuff;
				limitLevel = 500;
				damageType = eDamageType.None;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.SkillDurationTimeIncrease, maxValue = 10});
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageDecrease, maxValue = 80});
				
				if(caster != null)
				{
					List<Unit> targetUserUnitList = null;
					targetUserUnitList = UnitManager.Instance.GetRandomEnemy(caster, targetCount);
					for(int i = 0;i < targetUserUnitList.Count;i++)
					{
						Unit target = targetUserUnitList[i];
						e = EffectManager.GetEffect(eEffectType.Blind);
						bi = e.GetBulletInfo();
						bi.justEffect = true;
						bi.buffType = buffType;
						bi.skillEffectType = skillEffectType;
						bi.skillEffectValue = GetSkillEffectValue();
						bi.skillEffectType2 = skillEffectType2;
						bi.skillEffectValue2 = GetSkillEffectValue(skillEffectType2);
						bi.parentTranform = target.GetEffectContainer(bi.containerType);
		                bi.finishTime = target.GetDebuffDuration(GetDurationTime());
						bi.attacker = caster;
						bi.target = target;
						bi.addLayerOrder = true;
						bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
						bi.damageType = damageType;
						bi.skillType = skillType;
						BulletManager.Instance.CreateBullet(bi);
					}
				}
		        break;

			// SpikyAura: self buff for 8 seconds; the reflect rate interpolates from 30 to 60
			// percent over the 700-level cap.
			case eSkillID.SpikyAura:
				skillType = eSkillType.Buff;
				
				atlas = UIManager.Instance.spellIcon2;
		        icon = "sk_f_09";
		        coolTime = 39;
				costFactor = 1;
				baseDamageFactor = 1;
				targetCount = 1;
				skillEffectType = eSkillEffectType.DamageReflect;
        		skillEffectValue = 30;
                buffType = eBuffType.Buff;
				targetType = eTargetType.Self;
				durationTime = 8;
				limitLevel = 700;
				damageType = eDamageType.MagicDamage;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageReflectRate, maxValue = 60});

				e = EffectManager.GetEffect(eEffectType.CFX_SpikyAura_Character);
				bi = e.GetBulletInfo();
				bi.justEffect = true;
		        bi.buffType = buffType;
		        bi.skillEffectType = skillEffectType;
		        bi.skillEffectValue = GetSkillEffectValue();
				
		        if (caster != null)
		        {
		            bi.finishTime = durationTime;
		            bi.attacker = caster;
		            bi.target = caster;
		            bi.justEffect = true;
		            bi.parentTranform = caster.GetEffectContainer(bi.containerType);
		            bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
		            bi.damageType = damageType;
		            bi.skillType = skillType;
		            BulletManager.Instance.CreateBullet(bi);
		        }

		        break;
				
			// Gigantic: self buff for 8 seconds whose value is looked up through the
			// DamageDecrease rule, interpolating from 30 to 80 percent over 500 levels.
			case eSkillID.Gigantic:
				skillType = eSkillType.Buff;
				
				atlas = UIManager.Instance.spellIcon2;
		        icon = "1";
				coolTime = 34;
				costFactor = 1;
				baseDamageFactor = 1;
				limitLevel = 500;
				targetCount = 1;
				skillEffectType = eSkillEffectType.Gigantic;
		        skillEffectValue = 30;
				buffType = eBuffType.Buff;
		        targetType = eTargetType.Self;
				durationTime = 8;
		        damageType = eDamageType.None;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageDecrease, maxValue = 80});
				
				e = EffectManager.GetEffect(eEffectType.Gigantic);
				bi = e.GetBulletInfo();
				bi.justEffect = true;
				bi.buffType = buffType;
				bi.skillEffectType = skillEffectType;
				bi.skillEffectValue = GetSkillEffectValue();

		        if (caster != null)
		        {
		            bi.finishTime = durationTime;
		            bi.attacker = caster;
		            bi.target = caster;
		            bi.justEffect = true;
		            bi.parentTranform = caster.GetEffectContainer(bi.containerType);
		            bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
		            bi.damageType = damageType;
		            bi.skillType = skillType;
					bi.addLayerOrder = false;
		            BulletManager.Instance.CreateBullet(bi);
		        }
		        break;
				
			// RageOfBlood: the duration rule is capped at GetMinCoolTime, 10 seconds; the bullet
			// carries the raw 0.3 because RageOfBlood has no case in GetSkillEffectValue.
			case eSkillID.RageOfBlood:
				skillType = eSkillType.Buff;
				
				atlas = UIManager.Instance.spellIcon2;
		        icon = "s_061";
				coolTime = 28;
				costFactor = 1;
				baseDamageFactor = 1;
				targetCount = 1;
				skillEffectType = eSkillEffectType.RageOfBlood;
		        skillEffectValue = 0.3f;
				buffType = eBuffType.Buff;
		        targetType = eTargetType.Self;
				durationTime = 5;
				damageType = eDamageType.None;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.SkillDurationTimeIncrease, maxValue = GetMinCoolTime()});
				
				e = EffectManager.GetEffect(eEffectType.RageOfBlood);
				bi = e.GetBulletInfo();
				bi.justEffect = true;
				bi.buffType = buffType;
				bi.skillEffectType = skillEffectType;
				bi.skillEffectValue = skillEffectValue;

		        if (caster != null)
		        {
		            bi.finishTime = GetDurationTime();
		            bi.attacker = caster;
		            bi.target = caster;
		            bi.justEffect = true;
		            bi.parentTranform = caster.GetEffectContainer(bi.containerType);
		            bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
		            bi.damageType = damageType;
		            bi.skillType = skillType;
					bi.addLayerOrder = false;
		            BulletManager.Instance.CreateBullet(bi);
		        }
		        break;

			// MagicShield: shields the lowest-HP allies on the caster's team, each with a fresh
			// BulletInfo. targetCount 3 equals the TargetCountIncrease cap of 3 and limitLevel is
			// 0, so GetTargetCount is 3 at every level.
			case eSkillID.MagicShield:
				skillType = eSkillType.Buff;

				atlas = UIManager.Instance.spellIcon1;
				icon = "icon_64x64_73";
				coolTime = 29;
				costFactor = 1;
				baseDamageFactor = 1;
				targetCount = 3;
				skillEffectType = eSkillEffectType.InvincibleMagic;
		        skillEffectValue = 8;
				buffType = eBuffType.Buff;
		        targetType = eTargetType.Ally;
		        damageType = eDamageType.None;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.TargetCountIncrease, maxValue = 3});
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.SkillDurationTimeIncrease, maxValue = 7});

		        if (caster != null)
		        {
					List<Unit> allyTargetUnitList = UnitManager.Instance.GetSortyMinHPSameTeamUnitList(caster.GetTeam(), GetTargetCount());
		            for (int i = 0; i < allyTargetUnitList.Count; i++)
		            {
						Unit target = allyTargetUnitList[i];
						e = EffectManager.GetEffect(eEffectType.BlueSparkleShield);
						bi = e.GetBulletInfo();
						bi.buffType = buffType;
						bi.justEffect = true;
						bi.attacker = caster;
						bi.target = target;
						bi.parentTranform = target.GetEffectContainer(bi.containerType);
		                bi.finishTime = GetDurationTime();
		                bi.damageType = damageType;
						bi.skillEffectType = skillEffectType;
						bi.skillEffectValue = skillEffectValue;
						bi.skillType = skillType;

						BulletManager.Instance.CreateBullet(bi);
					}
		        }
				
		        break;

			// PhysicsShield: like MagicShield but with a TargetCountIncrease cap of 9, so with
			// limitLevel 0 it gains one target per 100 levels: 5 targets at level 250.
			case eSkillID.PhysicsShield:
				skillType = eSkillType.Buff;

				atlas = UIManager.Instance.spellIcon1;
				icon = "Elemental Shield";
				coolTime = 28;
				costFactor = 1;
				baseDamageFactor = 1;
				targetCount = 3;
				skillEffectType = eSkillEffectType.InvinciblePhysics;
		        skillEffectValue = 8;
		        durationTime = skillEffectValue;
				buffType = eBuffType.Buff;
		        targetType = eTargetType.Ally;
				damageType = eDamageType.None;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.TargetCountIncrease, maxValue = 9});
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.SkillDurationTimeIncrease, maxValue = 7});

		        if (caster != null)
		        {
		            List<Unit> allyTargetUnitList = UnitManager.Instance.GetSortyMinHPSameTeamUnitList(caster.GetTeam(), GetTargetCount());
		            for (int i = 0; i < allyTargetUnitList.Count; i++)
		            {
						Unit target = allyTargetUnitList[i];
						e = EffectManager.GetEffect(eEffectType.RedSparkleShield);
						bi = e.GetBulletInfo();
						bi.buffType = buffType;
						bi.justEffect = true;
						bi.attacker = caster;
						bi.target = target;
						bi.parentTranform = target.GetEffectContainer(bi.containerType);
		                bi.finishTime = GetDurationTime();
		                bi.damageType = damageType;
						bi.skillEffectType = skillEffectType;
						bi.skillEffectValue = skillEffectValue;
						bi.skillType = skillType;
						
						BulletManager.Instance.CreateBullet(bi);
		            }
				}
				
		        break;

			// GodShield: the effect prefab follows the GamePerformance option (0 low, 1 mid, any
			// other value the default one). One BulletInfo is reused for all targets, and its
			// skillEffectValue is the level-scaled duration rather than a percentage.
			case eSkillID.GodShield:
				skillType = eSkillType.Buff;

				atlas = UIManager.Instance.spellIcon1;
				icon = "Divine Aura 01";
				coolTime = 65;
				costFactor = 4;
				baseDamageFactor = 1;
				targetCount = 1;
				durationTime = 4;
				skillEffectType = eSkillEffectType.InvincibleAll;
		        buffType = eBuffType.Buff;
		        targetType = eTargetType.Ally;
				limitLevel = 500;
				damageType = eDamageType.None;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.TargetCountIncrease, maxValue = 6});
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.SkillDurationTimeIncrease, maxValue = 10});

				e = EffectManager.GetEffect(eEffectType.GodShield);
				if(GameOption.GetOptionValue(eOptionType.GamePerformance) == 0) e = EffectManager.GetEffect(eEffectType.GodShieldLow);
				else if(GameOption.GetOptionValue(eOptionType.GamePerformance) == 1) e = EffectManager.GetEffect(eEffectType.GodShieldMid);
				bi = e.GetBulletInfo();

		        if (caster != null)
		        {
					List<Unit> allyTargetUnitList = UnitManager.Instance.GetSortyMinHPSameTeamUnitList(caster.GetTeam(), GetTargetCount());
		            for (int i = 0; i < allyTargetUnitList.Count; i++)
		            {
						Unit target = allyTargetUnitList[i];
		                bi.justEffect = true;
		                bi.buffType = buffType;
		                bi.attacker = caster;
		                bi.target = target;
						bi.parentTranform = target.GetEffectContainer(bi.containerType);
		                bi.finishTime = GetDurationTime();
		                bi.damageType = damageType;
		                bi.skillEffectType = skillEffectType;
		                bi.skillEffectValue = GetDurationTime();
		                bi.skillType = skillType;

		                BulletManager.Instance.CreateBullet(bi);
		            }
		        }

		        break;

			// HolyDefense: damage reduction interpolates from 30 to 80 percent over 500 levels.
			// Targets rise from 1 by one per 100 levels (500 / (6 − 1)), up to 6.
			case eSkillID.HolyDefense:
				skillType = eSkillType.Buff;

				atlas = UIManager.Instance.spellIcon1;
				icon = "Holy Shield";
				coolTime = 55;
				costFactor = 4;
				baseDamageFactor = 1;
				targetCount = 1;				
		        durationTime = 8;
		        skillEffectType = eSkillEffectType.ReduceDamage;
		        skillEffectValue = 30;
		        buffType = eBuffType.Buff;
		        targetType = eTargetType.Ally;
				limitLevel = 500;
				damageType = eDamageType.None;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.TargetCountIncrease, maxValue = 6});
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageDecrease, maxValue = 80});

				e = EffectManager.GetEffect(eEffectType.HolyDefense);
				bi = e.GetBulletInfo();
				bi.justEffect = true;
				bi.buffType = buffType;
				bi.skillEffectType = skillEffectType;
				bi.skillEffectValue = GetSkillEffectValue();

		        if (caster != null)
		        {
					List<Unit> allyTargetUnitList = UnitManager.Instance.GetSortyMinHPSameTeamUnitList(caster.GetTeam(), GetTargetCount());
		            for (int i = 0; i < allyTargetUnitList.Count; i++)
		            {
						Unit target = allyTargetUnitList[i];
		                bi.justEffect = true;
		                bi.attacker = caster;
		                bi.target = target;
						bi.parentTranform = target.GetEffectContainer(bi.containerType);
		                bi.finishTime = GetDurationTime();
		                bi.damageType = damageType;
		                bi.skillEffectType = skillEffectType;
		                bi.skillEffectValue = skillEffectValue;
		                bi.skillType = skillType;

		                BulletManager.Instance.CreateBullet(bi);
		            }
		        }

		        break;

		    // MinorHeal: heals the lowest-HP allies for attack × (0.5 + 0.001 per level above 1)
		    // through its HealAmountIncrease rule. Targets start at 1 and, with limitLevel 0, rise
		    // one per 100 levels up to 9.
		    case eSkillID.MinorHeal:
				skillType = eSkillType.Buff;

				atlas = UIManager.Instance.spellIcon1;
				icon = "0044_holyhand_64";
				coolTime = 22;
				costFactor = 3;
				baseDamageFactor = 0.5f;
                increaseValueFactor = 0.001f;
				durationTime = 1;
		        targetCount = 1;
				damageType = eDamageType.Heal;
		        targetType = eTargetType.Ally;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.HealAmountIncrease, maxValue = 0});
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.TargetCountIncrease, maxValue = 9});

				e = EffectManager.GetEffect(eEffectType.HealEffect1);
				bi = e.GetBulletInfo();

				if(caster != null)
				{
					List<Unit> targetUserUnitList = UnitManager.Instance.GetSortyMinHPSameTeamUnitList(caster.GetTeam(), GetTargetCount());
		            for (int i = 0; i < targetUserUnitList.Count; i++)
		            {
						Unit target = targetUserUnitList[i];
						bi.attacker = caster;
						bi.target = target;
						bi.addLayerOrder = false;
						bi.parentTranform = target.GetEffectContainer(bi.containerType);
						bi.finishTime = durationTime;
						bi.skillEffectType = skillEffectType;
						bi.skillEffectValue = skillEffectValue;
						bi.damageType = damageType;
						bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
						bi.skillType = skillType;
						BulletManager.Instance.CreateBullet(bi);
					}
				}

		        break;

			// LightningBolt and the explosion cases after it are single-target magic hits placed
			// on the target; they differ mainly in effect, cooldown and splash values.
			case eSkillID.LightningBolt:
				skillType = eSkillType.ActiveStand;

				atlas = UIManager.Instance.spellIcon2;
				icon = "sk_n05";
				coolTime = 39;
				costFactor = 1.5f;
				baseDamageFactor = 1;
				targetCount = 1;
				damagePerTarget = 1;
				affectRange = 1;
				affectRangeDamageFactor = 0.3f;
                increaseValueFactor = 0.005f;
				durationTime = 2;
				damageType = eDamageType.MagicDamage;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});
				
				e = EffectManager.GetEffect(eEffectType.LightningBolt);
				bi = e.GetBulletInfo();

				if(caster != null)
				{
					bi.attacker = caster;
		            bi.target = caster.GetTarget();
		            bi.initPos = caster.GetTarget().GetCurPos();
		            bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
					bi.affectRange = affectRange;
					bi.affectRangeDamageFactor = affectRangeDamageFactor;
					bi.damageType = damageType;
					bi.skillType = skillType;
		            bi.finishTime = 2f;
					BulletManager.Instance.CreateBullet(bi);
				}
		        break;
				

			case eSkillID.DarkExplosion:
				skillType = eSkillType.ActiveStand;
				atlas = UIManager.Instance.spellIcon1;
				icon = "icon_64x64_81";
				
				
				coolTime = 28;
				costFactor = 1.5f;
				baseDamageFactor = 1;
				targetCount = 1;
				damagePerTarget = 1;
				affectRangeDamageFactor = 0;
				affectRange = 0;
		        increaseValueFactor = 0.005f;
				durationTime = 2;
				damageType = eDamageType.MagicDamage;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});

				e = EffectManager.GetEffect(eEffectType.DarkExplosion);
				bi = e.GetBulletInfo();

				if(caster != null)
				{
					bi.parentTranform = caster.GetTarget().GetEffectContainer(bi.containerType);
					bi.finishTime = durationTime;
					bi.attacker = caster;
					bi.target = caster.GetTarget();
					bi.addLayerOrder = true;
					bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
					bi.affectRange = affectRange;
					bi.affectRangeDamageFactor = affectRangeDamageFactor;
					bi.damageType = damageType;
					bi.skillType = skillType;
					BulletManager.Instance.CreateBullet(bi);
				}
		        break;

			// BlackHole: the template's 1.2 second finishTime is replaced by durationTime, 2
			// seconds, when cast. On finish it explodes with a Stun at the 5 second base value,
			// and its 2 meter splash deals 80 percent damage.
			case eSkillID.BlackHole:
				skillType = eSkillType.ActiveStand;

				atlas = UIManager.Instance.spellIcon1;
		        icon = "Force Push 02";
				coolTime = 32;
				costFactor = 1;
				baseDamageFactor = 1;
				targetCount = 1;
				damagePerTarget = 1;
				affectRange = 2;
				affectRangeDamageFactor = 0.8f;
                increaseValueFactor = 0.01f;
				durationTime = 2;
				damageType = eDamageType.MagicDamage;

				skillEffectType = eSkillEffectType.Stun;
				buffType = eBuffType.Debuff;
				skillEffectValue = 5f;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});

				e = EffectManager.GetEffect(eEffectType.BlackHole);
				bi = e.GetBulletInfo();
		        bi.destroyAfterEffect = true;
		        bi.finishTime = 1.2f;

		        bi.hitSound = "boom_explosion";
		        bi.finishEffect = EffectManager.GetEffect(eEffectType.BlackHoleExplosion);
		        bi.finishSkillEffectType = skillEffectType;
		        bi.finishSkillEffectValue = skillEffectValue;

				if(caster != null)
				{
					bi.parentTranform = caster.GetTarget().GetEffectContainer(bi.containerType);
					bi.finishTime = durationTime;
					bi.attacker = caster;
					bi.target = caster.GetTarget();
					bi.addLayerOrder = true;
					bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
					bi.affectRange = affectRange;
					bi.affectRangeDamageFactor = affectRangeDamageFactor;
					bi.damageType = damageType;
					bi.skillType = skillType;
					BulletManager.Instance.CreateBullet(bi);
				}

		        break;

			// IceExplosion: carries an unscaled Chilling value of 0.5; its effect text appears in
			// the additional-effect section of the description instead of the usual effect line.
			case eSkillID.IceExplosion:
				skillType = eSkillType.ActiveStand;

				atlas = UIManager.Instance.spellIcon1;
				icon = "icon_64x64_2";
				coolTime = 21;
				costFactor = 1.5f;
				baseDamageFactor = 1;
				targetCount = 1;
				damagePerTarget = 1;
				affectRangeDamageFactor = 0;
				affectRange = 0;
                increaseValueFactor = 0.01f;
				durationTime = 3;
				damageType = eDamageType.MagicDamage;

				skillEffectType = eSkillEffectType.Chilling;
                skillEffectValue = 0.5f;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});

				e = EffectManager.GetEffect(eEffectType.IceExplosion);
				bi = e.GetBulletInfo();
		        bi.skillEffectType = skillEffectType;
		        bi.skillEffectValue = skillEffectValue;
		        bi.finishTime = durationTime;

				if(caster != null)
				{
					bi.parentTranform = caster.GetTarget().GetEffectContainer(bi.containerType);
					bi.finishTime = durationTime;
					bi.attacker = caster;
					bi.target = caster.GetTarget();
					bi.addLayerOrder = true;
					bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
					bi.affectRange = affectRange;
					bi.affectRangeDamageFactor = affectRangeDamageFactor;
					bi.damageType = damageType;
					bi.skillType = skillType;
					BulletManager.Instance.CreateBullet(bi);
				}
		        break;

			case eSkillID.DeathExplosion:
				skillType = eSkillType.ActiveStand;

				atlas = UIManager.Instance.spellIcon1;
		        icon = "Raise Undead";
				coolTime = 39;
				costFactor = 1.5f;
				baseDamageFactor = 1;
				targetCount = 1;
				damagePerTarget = 1;
				affectRangeDamageFactor = 0.3f;
				affectRange = 1f;
                increaseValueFactor = 0.01f;
				durationTime = 2;
				damageType = eDamageType.MagicDamage;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});

				e = EffectManager.GetEffect(eEffectType.DeathExplosion);
				bi = e.GetBulletInfo();

				if(caster != null)
				{
					bi.parentTranform = caster.GetTarget().GetEffectContainer(bi.containerType);
					bi.finishTime = durationTime;
					bi.attacker = caster;
					bi.target = caster.GetTarget();
					bi.addLayerOrder = true;
					bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
					bi.affectRange = affectRange;
					bi.affectRangeDamageFactor = affectRangeDamageFactor;
					bi.damageType = damageType;
					bi.skillType = skillType;
					BulletManager.Instance.CreateBullet(bi);
				}
		        break;

			// ElectricExplosion has the shortest cooldown among the single-target explosions here,
			// 8 seconds, and no splash.
			case eSkillID.ElectricExplosion:
				skillType = eSkillType.ActiveStand;

				atlas = UIManager.Instance.spellIcon2;
		        icon = "s_025";
		        coolTime = 8;
				costFactor = 1.5f;
				baseDamageFactor = 1;
				targetCount = 1;
				damagePerTarget = 1;
				affectRangeDamageFactor = 0;
				affectRange = 0;
                increaseValueFactor = 0.01f;
				durationTime = 2;
				damageType = eDamageType.MagicDamage;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});

		        e = EffectManager.GetEffect(eEffectType.ElectricExplosion);
				bi = e.GetBulletInfo();

				if(caster != null)
				{
					bi.parentTranform = caster.GetTarget().GetEffectContainer(bi.containerType);
					bi.finishTime = durationTime;
					bi.attacker = caster;
					bi.target = caster.GetTarget();
					bi.addLayerOrder = true;
					bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
					bi.affectRange = affectRange;
					bi.affectRangeDamageFactor = affectRangeDamageFactor;
					bi.damageType = damageType;
					bi.skillType = skillType;
					BulletManager.Instance.CreateBullet(bi);
				}
		        break;
				
			// LightExplosion: uses the MegaFire effect on the target's position, with damage
			// applied 0.6 seconds after spawn and a 1.5 meter splash at 30 percent.
			case eSkillID.LightExplosion:
				skillType = eSkillType.ActiveStand;
				atlas = UIManager.Instance.spellIcon2;
		        icon = "10";

		        coolTime = 18;
				costFactor = 1.5f;
				baseDamageFactor = 1;
				targetCount = 1;
				damagePerTarget = 1;
				affectRange = 1.5f;
				affectRangeDamageFactor = 0.3f;
		        increaseValueFactor = 0.01f;
				durationTime = 2;
				damageType = eDamageType.MagicDamage;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});
				
				e = EffectManager.GetEffect(eEffectType.MegaFire);
				bi = e.GetBulletInfo();

				if(caster != null)
				{
					bi.finishTime = durationTime;
					bi.addLayerOrder = true;
					bi.attacker = caster;
					bi.target = caster.GetTarget();
		            bi.initPos = caster.GetTarget().GetCurPos();
					bi.damageType = damageType;
					bi.affectRange = affectRange;
					bi.affectRangeDamageFactor = affectRangeDamageFactor;
		            bi.delayDamageTime = 0.6f;
		            bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
					bi.skillType = skillType;
		            bi.finishTime = 2f;
					BulletManager.Instance.CreateBullet(bi);
				}

		        break;

			// Sleep: up to GetTargetCount random enemies. The stun interpolates from 3 seconds
			// toward the 10 second GetMinCoolTime cap over 500 levels, giving 6.5 seconds at level
			// 251. Targets rise from 3 by one per 125 levels (500 / (7 − 3)), up to 7.
			case eSkillID.Sleep:
				skillType = eSkillType.Debuff;

				atlas = UIManager.Instance.spellIcon2;
				icon = "p_sk_06";
				coolTime = 45;
				costFactor = 3;
				baseDamageFactor = 1;
				targetCount = 3;
				damagePerTarget = 1;
				affectRangeDamageFactor = 0;
				affectRange = 0;
				limitLevel = 500;
		        increaseValueFactor = 0.05f;
				durationTime = GetSkillEffectValue();
				skillEffectType = eSkillEffectType.Stun;
				skillEffectValue = 3f;
				damageType = eDamageType.None;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.StunDurationTimeIncrease, maxValue = GetMinCoolTime()});
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.TargetCountIncrease, maxValue = 7});

		        e = EffectManager.GetEffect(eEffectType.SleepyEffect);
				bi = e.GetBulletInfo();

				if(caster != null)
				{
					List<Unit> targetUserUnitList = UnitManager.Instance.GetRandomEnemy(caster, GetTargetCount());
					for(int i = 0;i < targetUserUnitList.Count;i++)
					{
						Unit target = targetUserUnitList[i];

						// 힐러는 제외
						if(target.GetJob() == eUnitJob.Buffer) continue;

						// The bullet deals no damage; it carries the stun in multiBulletInfo,
						// whose length is further adjusted by the target's GetDebuffDuration.
						bi.attacker = caster;
						bi.target = target;
						bi.damage = 0;
						bi.parentTranform = target.GetEffectContainer(bi.containerType);
						bi.finishTime = GetSkillEffectValue();
						bi.damageType = damageType;
						bi.multiBulletInfo = EffectManager.GetEffect(eEffectType.StunEffect).GetBulletInfo();
						bi.multiBulletInfo.justEffect = true;
						bi.multiBulletInfo.skillType = skillType;
						bi.multiBulletInfo.target = target;
						bi.multiBulletInfo.parentTranform = target.GetEffectContainer(bi.multiBulletInfo.containerType);
						bi.multiBulletInfo.finishTime = target.GetDebuffDuration(GetSkillEffectValue());
						bi.multiBulletInfo.skillEffectType = eSkillEffectType.Stun;
						BulletManager.Instance.CreateBullet(bi);
					}
				}
				break;

			// Clean: hit and critical rate buff on random allies. The value interpolates from 0.1
			// toward 50 percent over 600 levels, so level 301 gives 25.05 percent, returned as
			// 0.2505. Targets rise from 3 by one per 100 levels (600 / (9 − 3)).
			case eSkillID.Clean:
				skillType = eSkillType.Buff;
				
				atlas = UIManager.Instance.spellIcon2;
				icon = "y_01";
				coolTime = 38;
				costFactor = 3;
				baseDamageFactor = 1;
                skillEffectValue = 0.1f;
				targetCount = 3;
				limitLevel = 600;
		        skillEffectType = eSkillEffectType.HitCritical;
		        buffType = eBuffType.Buff;
				durationTime = 10;
				damageType = eDamageType.None;
				targetType = eTargetType.Ally;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.HitCriticalRateIncrease, maxValue = 50});
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.TargetCountIncrease, maxValue = 9});
				
		        e = EffectManager.GetEffect(eEffectType.HitCritical);
				bi = e.GetBulletInfo();
				bi.justEffect = true;
		        bi.buffType = buffType;
		        bi.skillEffectType = skillEffectType;

		        if (caster != null)
		        {
					// Unlike the shield and heal cases, Clean picks allies at random instead of
					// sorting by lowest HP.
					List<Unit> allyTargetUnitList = UnitManager.Instance.GetAllyRandom(caster.GetTeam(), GetTargetCount());
		            for (int i = 0; i < allyTargetUnitList.Count; i++)
		            {
		                Unit target = allyTargetUnitList[i];

		                bi.justEffect = true;
		                bi.attacker = caster;
		                bi.target = target;
						bi.parentTranform = target.GetEffectContainer(bi.containerType);
		                bi.finishTime = durationTime;
		                bi.skillEffectType = skillEffectType;
		                bi.skillEffectValue = GetSkillEffectValue();
		                bi.damageType = damageType;
		                bi.skillType = skillType;
						bi.addLayerOrder = false;
		                BulletManager.Instance.CreateBullet(bi);
		            }
		        }

				break;

			// BloodLust: buffs the lowest-HP allies. Per target, finishTime comes from
			// GetDurationTime: 6 seconds plus 0.01 per level, capped at 12. GetCoolTime adds the
			// caster's BloodLust effect value to its cooldown-reduction stat.
			case eSkillID.BloodLust:
				skillType = eSkillType.Buff;
				
				atlas = UIManager.Instance.spellIcon2;
				icon = "s_135";
				coolTime = 35;
				costFactor = 1;
				baseDamageFactor = 1;
				targetCount = 3;
		        skillEffectType = eSkillEffectType.BloodLust;
		        buffType = eBuffType.Buff;
		        skillEffectValue = 0.2f;
		        durationTime = 6;
				limitLevel = 600;
				targetType = eTargetType.Ally;
				damageType = eDamageType.None;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.SkillDurationTimeIncrease, maxValue = 12});
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.TargetCountIncrease, maxValue = 9});
				
		        e = EffectManager.GetEffect(eEffectType.BloodLust);
				bi = e.GetBulletInfo();
				bi.justEffect = true;
		        bi.buffType = buffType;
		        bi.skillEffectType = skillEffectType;
		        bi.finishTime = skillEffectValue;

		        if (caster != null)
		        {
					List<Unit> allyTargetUnitList = UnitManager.Instance.GetSortyMinHPSameTeamUnitList(caster.GetTeam(), GetTargetCount());
		            for (int i = 0; i < allyTargetUnitList.Count; i++)
		            {
		                Unit target = allyTargetUnitList[i];

		                bi.justEffect = true;
		                bi.attacker = caster;
		                bi.target = target;
						bi.parentTranform = target.GetEffectContainer(bi.containerType);
		                bi.finishTime = GetDurationTime();
		                bi.damageType = damageType;
		                bi.skillEffectType = skillEffectType;
		                bi.skillEffectValue = skillEffectValue;
		                bi.skillType = skillType;

		                BulletManager.Instance.CreateBullet(bi);
		            }
		        }

				break;

			// MindControl: same buff as Clean, with one base target and a 500-level cap, so one
			// target is added every 62.5 levels (500 / 8): 3 targets at level 125.
			case eSkillID.MindControl:
				skillType = eSkillType.Buff;
				
				atlas = UIManager.Instance.spellIcon2;
				icon = "s_100";
				coolTime = 38;
				costFactor = 3;
				baseDamageFactor = 1;
				targetCount = 1;
				limitLevel = 500;
		        skillEffectType = eSkillEffectType.HitCritical;
		        buffType = eBuffType.Buff;
				durationTime = 8;
				damageType = eDamageType.None;
				targetType = eTargetType.Ally;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.HitCriticalRateIncrease, maxValue = 50});
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.TargetCountIncrease, maxValue = 9});
				
		        e = EffectManager.GetEffect(eEffectType.HitCritical);
				bi = e.GetBulletInfo();
				bi.justEffect = true;
		        bi.buffType = buffType;
		        bi.skillEffectType = skillEffectType;

		        if (caster != null)
		        {
					List<Unit> allyTargetUnitList = UnitManager.Instance.GetAllyRandom(caster.GetTeam(), GetTargetCount());
		            for (int i = 0; i < allyTargetUnitList.Count; i++)
		            {
		                Unit target = allyTargetUnitList[i];

		                bi.justEffect = true;
		                bi.attacker = caster;
		                bi.target = target;
						bi.parentTranform = target.GetEffectContainer(bi.containerType);
		                bi.finishTime = durationTime;
		                bi.skillEffectType = skillEffectType;
		                bi.skillEffectValue = GetSkillEffectValue();
		                bi.damageType = damageType;
		                bi.skillType = skillType;

		                BulletManager.Instance.CreateBullet(bi);
		            }
		        }

				break;

			// DotHeal: the heal percentage interpolates from 10 to 50 over 500 levels, and targets
			// are the lowest-HP allies.
			case eSkillID.DotHeal:
				skillType = eSkillType.Buff;
				
				atlas = UIManager.Instance.spellIcon2;
				icon = "s_100";
				coolTime = 52;
				costFactor = 3;
				baseDamageFactor = 1;
				targetCount = 1;
				limitLevel = 500;
		        skillEffectType = eSkillEffectType.DotHeal;
		        buffType = eBuffType.Buff;
		        skillEffectValue = 10;
		        durationTime = 3;
				damageType = eDamageType.Heal;
				targetType = eTargetType.Ally;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.HealAmountPercentIncrease, maxValue = 50});
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.TargetCountIncrease, maxValue = 9});
				
				e = EffectManager.GetEffect(eEffectType.DotHeal);
				bi = e.GetBulletInfo();
				bi.justEffect = true;
		        bi.buffType = buffType;
		        bi.skillEffectType = skillEffectType;

		        if (caster != null)
		        {
					List<Unit> allyTargetUnitList = UnitManager.Instance.GetSortyMinHPSameTeamUnitList(caster.GetTeam(), GetTargetCount());
		            for (int i = 0; i < allyTargetUnitList.Count; i++)
		            {
		                Unit target = allyTargetUnitList[i];

		                bi.justEffect = true;
		                bi.attacker = caster;
		                bi.target = target;
						bi.parentTranform = target.GetEffectContainer(bi.containerType);
		                bi.finishTime = durationTime;
		                bi.skillEffectType = skillEffectType;
						// In world-map dungeons an enemy caster's DotHeal is clamped to at most
						// 0.1, so a scaled 0.3 becomes 0.1; ally casters and other game types get
						// the full value.
						if(GameManager.Instance.GetCurrentGameType() == eGameType.WorldMapDungeon)
						{
							if(caster.IsEnemy())
							{
								bi.skillEffectValue = Mathf.Clamp(GetSkillEffectValue(), 0, 0.1f);
							}
							else
							{
								bi.skillEffectValue = GetSkillEffectValue();
							}
						}
						else
						{
			                bi.skillEffectValue = GetSkillEffectValue();
						}
		                bi.damageType = damageType;
		                bi.skillType = skillType;

		                BulletManager.Instance.CreateBullet(bi);
		            }
		        }

				break;

			// Blessing: the effect is centered on each chosen ally's position with a 1.5 meter
			// radius. Its effect value is the 0.03 range factor, returned unscaled. It selects
			// allies with the plain targetCount of 1 instead of GetTargetCount.
			case eSkillID.Blessing:
				skillType = eSkillType.Buff;
				atlas = UIManager.Instance.spellIcon2;
				icon = "s_071";
				
				coolTime = 62;
				costFactor = 3;
				baseDamageFactor = 1;
				targetCount = 1;
				affectRange	= 1.5f;
				affectRangeDamageFactor = 0.03f;
				limitLevel = 500;
		        skillEffectType = eSkillEffectType.Blessing;
		        buffType = eBuffType.Buff;
		        skillEffectValue = affectRangeDamageFactor;
				damageType = eDamageType.Heal;
				targetType = eTargetType.Ally;
				durationTime = 3;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.SkillDurationTimeIncrease, maxValue = 10});

		        e = EffectManager.GetEffect(eEffectType.Blessing);
				bi = e.GetBulletInfo();
				bi.justEffect = true;
		        bi.buffType = buffType;
		        bi.skillEffectType = skillEffectType;

				if(caster != null)
				{
		            List<Unit> allyTargetUnitList = UnitManager.Instance.GetSortyMinHPSameTeamUnitList(caster.GetTeam(), targetCount);
		            for (int i = 0; i < allyTargetUnitList.Count; i++)
		            {
		                Unit target = allyTargetUnitList[i];
		                
						bi.justEffect = true;
						bi.attacker = caster;
						bi.initPos = target.GetCurPos();
						bi.finishTime = GetDurationTime();
						bi.affectRange = affectRange;
						bi.skillEffectType = skillEffectType;
						bi.skillEffectValue = GetSkillEffectValue();
						bi.damageType = damageType;
						bi.skillType = skillType;
						bi.addLayerOrder = false;
						BulletManager.Instance.CreateBullet(bi);
					}
				}

				break;
		}
	}

	/// <summary>
	/// Handler for projectiles that fly to a goal. Configuration is unconditional and the
	/// projectile is launched only with a caster.
	/// </summary>
	private void SetAndUseSkillFlyToGoal(Unit caster)
	{
		switch(skillID)
		{
			case eSkillID.Meteo:
				skillType = eSkillType.ActiveStand;

				atlas = UIManager.Instance.spellIcon2;
				icon = "s_039";
				coolTime = 55;
				costFactor = 2;
				baseDamageFactor = 1;
				targetCount = 1;
				damageType = eDamageType.MagicDamage;
				durationTime = 5;
				affectRange = 1.5f;
				affectRangeDamageFactor = 0.2f;
				skillEffectType = eSkillEffectType.None;
				buffType = eBuffType.None;
				targetType	= eTargetType.Enemy;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});
				
				Effect e = EffectManager.GetEffect(eEffectType.Meteo);
				bi = e.GetBulletInfo();
				bi.skillType = skillType;
				bi.skillEffectType = skillEffectType;
				bi.skillEffectValue = skillEffectValue;

				if(caster != null)
				{
					bi.attacker = caster;
					// The meteor starts 5 units above the target's hit point, shifted +1 on x for
					// allied casters and −1 otherwise, then flies at speed 9 to that hit point and
					// explodes with a 1.5 meter, 20 percent splash.
					if(caster.IsAlly()) bi.initPos = new Vector2(caster.GetTarget().GetHitPos().x+1, caster.GetTarget().GetHitPos().y+5);
					else bi.initPos = new Vector2(caster.GetTarget().GetHitPos().x-1, caster.GetTarget().GetHitPos().y+5);
					bi.velocity = 9;
					bi.goalPos = caster.GetTarget().GetHitPos();
					bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
					bi.affectRange = affectRange;
					bi.affectRangeDamageFactor = affectRangeDamageFactor;
					bi.damageType = damageType;
					bi.skillType = skillType;
					bi.hitSound = "boom_explosion";
					bi.finishEffect = EffectManager.GetEffect(eEffectType.MeteoExplosion);
					BulletManager.Instance.CreateBullet(bi);

					// A second, purely visual MagicRing marks the target's hit point for 1 second;
					// from here on bi refers to the ring, not the meteor.
					e = EffectManager.GetEffect(eEffectType.MagicRing);
					bi = e.GetBulletInfo();
					bi.attacker = caster;
					bi.initPos = caster.GetTarget().GetHitPos();
					bi.justEffect = true;
					bi.finishTime = 1;
					BulletManager.Instance.CreateBullet(bi);
				}
				break;

			// BigFireBall: launched from the caster's ATTACK fire position at speed 7.5 toward the
			// current target, exploding with a 1 meter splash at 10 percent.
			case eSkillID.BigFireBall:
				skillType = eSkillType.ActiveStand;

				atlas = UIManager.Instance.spellIcon2;
				icon = "s_034";
		        coolTime = 34;
				costFactor = 2;
				baseDamageFactor = 1;
				targetCount = 1;
				damageType = eDamageType.MagicDamage;
				durationTime = 5;
				affectRange = 1;
				affectRangeDamageFactor = 0.1f;
		        skillEffectType = eSkillEffectType.None;
				buffType = eBuffType.None;
		        targetType	= eTargetType.Enemy;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});

				e = EffectManager.GetEffect(eEffectType.BigFireBall);
				bi = e.GetBulletInfo();
				bi.skillType = skillType;
				bi.skillEffectType = skillEffectType;
				bi.skillEffectValue = skillEffectValue;

				if(caster != null)
				{
					bi.initPos = caster.GetFirePos(eUnitState.ATTACK);
					bi.attacker = caster;
					bi.velocity = 7.5f;
					bi.target = caster.GetTarget();
					bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
					bi.affectRange = affectRange;
					bi.affectRangeDamageFactor = affectRangeDamageFactor;
					bi.damageType = damageType;
					bi.skillType = skillType;
					bi.hitSound = "boom_explosion";
		        	bi.finishEffect = EffectManager.GetEffect(eEffectType.BigFireBallExplosion);
					BulletManager.Instance.CreateBullet(bi);
				}
				break;

			// DarknessArrow: same launch as BigFireBall but without splash, on a 21 second
			// cooldown.
			case eSkillID.DarknessArrow:
				skillType = eSkillType.ActiveStand;

				atlas = UIManager.Instance.spellIcon2;
				icon = "s_024";
		        coolTime = 21;
				costFactor = 1;
				baseDamageFactor = 1;
				targetCount = 1;
				damageType = eDamageType.MagicDamage;
				durationTime = 5;
				affectRange = 0;
				affectRangeDamageFactor = 0;
				skillEffectType = eSkillEffectType.None;
				buffType = eBuffType.None;
		        targetType	= eTargetType.Enemy;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});
				
				e = EffectManager.GetEffect(eEffectType.DarknessArrow);
				bi = e.GetBulletInfo();
				bi.skillType = skillType;
				bi.skillEffectType = skillEffectType;
				bi.skillEffectValue = skillEffectValue;

		        if (caster != null)
		        {
		            bi.initPos = caster.GetFirePos(eUnitState.ATTACK);
		            bi.attacker = caster;
		            bi.velocity = 7.5f;
		            bi.target = caster.GetTarget();
		            bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
		            bi.damageType = damageType;
		            bi.skillType = skillType;
		            bi.finishEffect = EffectManager.GetEffect(eEffectType.DarknessArrowExplosion);
		            BulletManager.Instance.CreateBullet(bi);
		        }
		        break;

			// SkullMissile: after damage, the target gets a HitReduce debuff lowering its healing
			// by the raw 50 for 30 seconds; HealEffectRateReduce has no case in
			// GetSkillEffectValue, so the value does not scale with level. Enemy casters turn the
			// model −90 degrees around y.
			case eSkillID.SkullMissile:
				skillType = eSkillType.ActiveStand;

				atlas = UIManager.Instance.spellIcon2;
		        icon = "ff_07";
				coolTime = 38;
				costFactor = 2;
				baseDamageFactor = 1;
				targetCount = 1;
				damageType = eDamageType.MagicDamage;
				durationTime = 5;
				affectRange = 1.5f;
				affectRangeDamageFactor = 0.1f;
				skillEffectType = eSkillEffectType.HealEffectRateReduce;
				skillEffectValue = 50;
		        skillEffectDurationTime = 30;
				buffType = eBuffType.None;
				targetType	= eTargetType.Enemy;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});

				e = EffectManager.GetEffect(eEffectType.SkullMissile);
				bi = e.GetBulletInfo();
				bi.skillType = skillType;
				bi.skillEffectType = skillEffectType;
		        bi.skillEffectValue = GetSkillEffectValue();

		        bi.afterDamageEffect = new AfterDamageEffectInfo()
		        {
		            effectType = eEffectType.HitReduce,
		            skillType = eSkillType.Debuff,
		            skillEffectType = skillEffectType,
		            skillEffectValue = GetSkillEffectValue(),
		            skillEffectDurationTime = skillEffectDurationTime
		        };

		        if (caster != null)
		        {
		            bi.initPos = caster.GetFirePos(eUnitState.ATTACK);
		            bi.attacker = caster;
		            bi.velocity = 7.5f;
		            bi.target = caster.GetTarget();
		            bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
		            bi.affectRange = affectRange;
		            bi.affectRangeDamageFactor = affectRangeDamageFactor;
		            bi.damageType = damageType;
		            bi.skillType = skillType;
		            bi.finishEffect = EffectManager.GetEffect(eEffectType.SkullMissileExplosion);
		            if(caster.IsAlly()) bi.initRotate = new Vector3(0, 90f, 0);
		            else bi.initRotate = new Vector3(0, -90f, 0);
		            BulletManager.Instance.CreateBullet(bi);
		        }

		        break;

			// MultiPoisonMissile: one missile per nearest enemy, up to 6, on a 7 second cooldown;
			// the same BulletInfo is updated before each launch.
			case eSkillID.MultiPoisonMissile:
				skillType = eSkillType.ActiveStand;

				atlas = UIManager.Instance.spellIcon2;
				icon = "s_116";
		        coolTime = 7f;
				costFactor = 1;
				baseDamageFactor = 1;
				targetCount = 6;
				damageType = eDamageType.MagicDamage;
				durationTime = 0;
				affectRange = 0;
				affectRangeDamageFactor = 0;
				skillEffectType = eSkillEffectType.None;
				buffType = eBuffType.None;
		        targetType	= eTargetType.Enemy;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});

		        e = EffectManager.GetEffect(eEffectType.PoisonMissile);
		        bi = e.GetBulletInfo();
				bi.skillType = skillType;
				bi.skillEffectType = skillEffectType;
				bi.skillEffectValue = skillEffectValue;

		        if (caster != null)
		        {
					List<Unit> targetUserUnitList = UnitManager.Instance.GetNearestEnemy(caster, targetCount);
					for(int i = 0;i < targetUserUnitList.Count;i++)
					{
			            bi.initPos = caster.GetFirePos(eUnitState.ATTACK);
			            bi.attacker = caster;
			            bi.velocity = 10;
			            bi.target = targetUserUnitList[i];
			            bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
						bi.affectRange = affectRange;
						bi.affectRangeDamageFactor = affectRangeDamageFactor;
			            bi.damageType = damageType;
			            bi.skillType = skillType;
			            bi.finishEffect = EffectManager.GetEffect(eEffectType.PoisonExplosion);
			            BulletManager.Instance.CreateBullet(bi);
					}
		        }
				break;
		}
	}

	/// <summary>
	/// Handler for piercing projectiles fired in a line. targetPos records the target's hit
	/// position at cast time, and IsPenetrationSkill treats every skill routed here as piercing in
	/// the text.
	/// </summary>
	private void SetAndUseSkillFlyToDirection(Unit caster)
	{
		switch(skillID)
		{
			// MagicArrow: rotating projectile with a trail at speed 6; penetrationDamageFactor 0.6
			// only feeds the description.
			case eSkillID.MagicArrow:
				skillType = eSkillType.ActiveStand;

				atlas = UIManager.Instance.spellIcon1;
				icon = "icon_64x64_63";
		        coolTime = 19;
				costFactor = 1;
				baseDamageFactor = 1;
				targetCount = 1;
				affectRange = 0.5f;
				affectRangeDamageFactor = 0.3f;
                increaseValueFactor = 0.01f;
				durationTime = 2;
				damageType = eDamageType.MagicDamage;
				penetrationDamageFactor = 0.6f;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});
				
				Effect e = EffectManager.GetEffect(eEffectType.MagicArrow);
				bi = e.GetBulletInfo();
				bi.canRotate = true;
				bi.velocity = 6f;
				bi.showTrail = true;
				bi.isPiercing = true;

		        if (caster != null)
				{
					bi.initPos = caster.GetFirePos(eUnitState.ATTACK);
		            bi.attacker = caster;
		            bi.target = caster.GetTarget();
					bi.targetPos = caster.GetTarget().GetHitPos();
					bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
					bi.affectRange = affectRange;
					bi.affectRangeDamageFactor = affectRangeDamageFactor;
					bi.damageType = damageType;
					bi.skillType = skillType;
					BulletManager.Instance.CreateBullet(bi);
				}
		        break;

			// WaterHorse and FireHorse differ only in effect, icon and cooldown; non-allied
			// casters get a fixed initial rotation for the model, while allied casters get zero
			// rotation.
			case eSkillID.WaterHorse:
				skillType = eSkillType.ActiveStand;

				atlas = UIManager.Instance.spellIcon2;
				icon = "sk_n10";
		        coolTime = 28;
				costFactor = 1;
				baseDamageFactor = 1;
				targetCount = 1;
				affectRange = 0.5f;
				affectRangeDamageFactor = 0.3f;
                increaseValueFactor = 0.01f;
				durationTime = 2;
				damageType = eDamageType.MagicDamage;
				penetrationDamageFactor = 0.6f;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});
				
				e = EffectManager.GetEffect(eEffectType.WaterHorseMassive);
				bi = e.GetBulletInfo();
				bi.canRotate = false;
				bi.velocity = 5f;
				bi.showTrail = false;
				bi.isPiercing = true;

		        if (caster != null)
		        {
					bi.initPos = caster.GetFirePos(eUnitState.ATTACK);
		            bi.attacker = caster;
		            bi.target = caster.GetTarget();
					bi.targetPos = caster.GetTarget().GetHitPos();
					bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
					bi.affectRange = affectRange;
					bi.affectRangeDamageFactor = affectRangeDamageFactor;
					bi.damageType = damageType;
					bi.skillType = skillType;
					if(caster.IsAlly()) bi.initRotate = new Vector3(0, 0, 0);
					else bi.initRotate = new Vector3(61.30044f, 31.3f, -144.6901f);
					BulletManager.Instance.CreateBullet(bi);
				}
		        break;

			case eSkillID.FireHorse:
				skillType = eSkillType.ActiveStand;

				atlas = UIManager.Instance.spellIcon2;
				icon = "s_083";
		        coolTime = 35;
				costFactor = 1;
				baseDamageFactor = 1;
				targetCount = 1;
				affectRange = 0.5f;
				affectRangeDamageFactor = 0.3f;
                increaseValueFactor = 0.01f;
				durationTime = 2;
				damageType = eDamageType.MagicDamage;
				penetrationDamageFactor = 0.6f;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});
				
				e = EffectManager.GetEffect(eEffectType.FireHorseMassive);
				bi = e.GetBulletInfo();
				bi.canRotate = false;
				bi.velocity = 5f;
				bi.showTrail = false;
				bi.isPiercing = true;

		        if (caster != null)
		        {
					bi.initPos = caster.GetFirePos(eUnitState.ATTACK);
		            bi.attacker = caster;
		            bi.target = caster.GetTarget();
					bi.targetPos = caster.GetTarget().GetHitPos();
					bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
					bi.affectRange = affectRange;
					bi.affectRangeDamageFactor = affectRangeDamageFactor;
					bi.damageType = damageType;
					bi.skillType = skillType;
					if(caster.IsAlly()) bi.initRotate = new Vector3(0, 0, 0);
					else bi.initRotate = new Vector3(61.30044f, 31.3f, -144.6901f);
					BulletManager.Instance.CreateBullet(bi);
				}
		        break;
		}
	}

	/// <summary>
	/// Handler for skills that build their own BulletInfo from scratch instead of taking one from
	/// an effect template.
	/// </summary>
	private void SetAndUseSkillBullet(Unit caster)
	{
		switch(skillID)
		{
			// RapidShot: a CurveToGoal volley of 5 bullets released 0.07 seconds apart. Each
			// bullet takes 0.5 seconds to land and deals 0.8 of the scaled damage. Bullets are
			// scaled by the caster's x scale.
			case eSkillID.RapidShot:
				skillType = eSkillType.ActiveStand;

				atlas = UIManager.Instance.spellIcon2;
				icon = "s_002";
				coolTime = 31;
				costFactor = 2;
				baseDamageFactor = 1;
				targetCount = 1;
                bulletCount = 5;
                damagePerTarget = 0.8f;
				affectRangeDamageFactor = 0;
				affectRange = 0;
                increaseValueFactor = 0.01f;
				durationTime = 4;
				damageType = eDamageType.PhysicsDamage;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});

		        bi = new BulletInfo();

                bi.bulletType = eBulletType.CurveToGoal;
                bi.bulletCount = bulletCount;
                bi.delayPerBullet = 0.07f;
                bi.timeToGoal = 0.5f;
                bi.ani = "MissileN";
                bi.canRotate = true;
                bi.showTrail = true;
				
		        if (caster != null)
		        {
					bi.finishTime = durationTime;
		            bi.initPos = caster.GetFirePos(eUnitState.ATTACK);
		            bi.attacker = caster;
		            bi.target = caster.GetTarget();
		            bi.addLayerOrder = true;
		            bi.bulletScale = caster.GetScale().x;
		            bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
		            bi.affectRange = affectRange;
		            bi.affectRangeDamageFactor = affectRangeDamageFactor;
		            bi.damageType = damageType;
		            bi.skillType = skillType;
		            BulletManager.Instance.CreateBullet(bi);
		        }

		        break;
				
			// MultiShot: one straight missile per nearest enemy at speed 10. The count starts at 3
			// and, with limitLevel 0, rises one per 100 levels up to 9.
			case eSkillID.MultiShot:
				skillType = eSkillType.ActiveStand;

				atlas = UIManager.Instance.spellIcon1;
				icon = "Multishot";
				coolTime = 22;
				costFactor = 2;
				baseDamageFactor = 1;
				targetCount = 3;
                damagePerTarget = 0.8f;
				affectRangeDamageFactor = 0;
				affectRange = 0;
                increaseValueFactor = 0.01f;
				durationTime = 4;
				damageType = eDamageType.PhysicsDamage;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.TargetCountIncrease, maxValue = 9});

				bi = new BulletInfo();
				bi.bulletType = eBulletType.FlyToGoal;
				bi.ani = "MissileFireN";
				bi.canRotate = true;
				bi.velocity = 10;
                bi.damageType = eDamageType.PhysicsDamage;
				bi.showTrail = true;
				
				if(caster != null)
				{
					List<Unit> targetUserUnitList = UnitManager.Instance.GetNearestEnemy(caster, GetTargetCount());
					for(int i = 0;i < targetUserUnitList.Count;i++)
					{
						bi.initPos = caster.GetFirePos(eUnitState.ATTACK);
						bi.attacker = caster;
						bi.bulletScale = caster.GetScale().x;
						bi.target = targetUserUnitList[i];
						bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
						bi.damageType = damageType;
						bi.skillType = skillType;
						BulletManager.Instance.CreateBullet(bi);
					}
				}

		        break;
		}
	}
	
	/// <summary>
	/// Handler for DelayDamage skills, whose damage lands some time after the effect appears.
	/// </summary>
	private void SetAndUseSkillDelayDirect(Unit caster)
	{
		switch(skillID)
		{
			// ArrowRain: the FireRain effect on the target's position for 5 seconds, dealing
			// damage 0.6 seconds after spawn with a 1.5 meter splash at 10 percent.
			case eSkillID.ArrowRain:
				skillType = eSkillType.ActiveStand;

				atlas = UIManager.Instance.spellIcon1;
				icon = "icon_64x64_62";
				coolTime = 50;
				costFactor = 2;
				baseDamageFactor = 1;
				targetCount = 1;
                affectRange = 1.5f;
                affectRangeDamageFactor = 0.1f;
                increaseValueFactor = 0.01f;
				damageType = eDamageType.PhysicsDamage;
				levelUpIncreaseInfoList.Add(new LevelUpIncreaseInfo(){increaseType = eLevelUpIncreaseType.DamageIncrease, maxValue = 0});
				
				Effect e = EffectManager.GetEffect(eEffectType.FireRain);
				bi = e.GetBulletInfo();

		        if (caster != null)
		        {
		            bi.finishTime = 5;
		            bi.addLayerOrder = false;
		            bi.attacker = caster;
		            bi.target = caster.GetTarget();
		            bi.initPos = caster.GetTarget().GetCurPos();
		            bi.affectRange = affectRange;
		            bi.affectRangeDamageFactor = affectRangeDamageFactor;
		            bi.delayDamageTime = 0.6f;
		            bi.damage = Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
		            bi.damageType = damageType;
		            bi.skillType = skillType;
		            BulletManager.Instance.CreateBullet(bi);
		        }
		        break;
		}
	}
	#endregion
	
	/// <summary>
	/// Binds the casting unit. The first time a unit, skill and slot key is seen, a marker entry is
	/// written and auto-cast is switched on, so new skills default to auto; later calls leave the
	/// stored choice alone.
	/// </summary>
	public void SetCaster(Unit caster)
	{
		this.caster = caster;
		unitID = caster.unitID;

		if(PlayerPrefs.GetInt(GetKey()+"Set") == 0)
		{
			PlayerPrefs.SetInt(GetKey()+"Set", 1);
			PlayerPrefs.SetInt(GetKey(), 1);
		}
	}

	public Unit GetCaster()
	{
		return caster;
	}

	/// <summary>
	/// Damage for one hit: attack × GetDamageFactor × damagePerTarget, e.g. attack 200 with factor
	/// 1.5 and per-target 1 gives 300. It reads the caster field, so SetCaster must have run.
	/// </summary>
	private long GetDamage()
	{
		return Util.ToLong(caster.GetAttack() * GetDamageFactor() * damagePerTarget);
	}

	/// <summary>
	/// Sound cue for the cast; skills without a case play nothing, and the three shield skills
	/// share one sound.
	/// </summary>
	private void PlaySkillSound()
	{
		switch(skillID)
		{
			case eSkillID.Blow: SoundManager.Instance.PlaySound("explosion"); break;
			case eSkillID.HeroSmash: SoundManager.Instance.PlaySound("sword-ring"); break;
			case eSkillID.Sleep: SoundManager.Instance.PlaySound("poison"); break;
			case eSkillID.IceExplosion: SoundManager.Instance.PlaySound("frozen"); break;
			case eSkillID.DeathExplosion: SoundManager.Instance.PlaySound("boom_explosion"); break;
			case eSkillID.ShieldHit: SoundManager.Instance.PlaySound("ShieldHit"); break;
			case eSkillID.LightningBolt: SoundManager.Instance.PlaySound("lightning"); break;
			case eSkillID.ElectricExplosion: SoundManager.Instance.PlaySound("electric shock"); break;
			case eSkillID.MinorHeal: SoundManager.Instance.PlaySound("magic-holy-2"); break;
			case eSkillID.RapidShot: SoundManager.Instance.PlaySound("bow-puny-miss"); break;
			case eSkillID.ArrowRain: SoundManager.Instance.PlaySound("crossbow-fire"); break;
			case eSkillID.MultiShot: SoundManager.Instance.PlaySound("bow-puny-miss"); break;
			case eSkillID.HolyDefense: SoundManager.Instance.PlaySound("magic-holy-1"); break;
			case eSkillID.PhysicsShield:
			case eSkillID.MagicShield:
			case eSkillID.GodShield: 
				SoundManager.Instance.PlaySound("magic-holy-3"); break;
		}
	}

	/// <summary>
	/// Cooldown progress for the UI: 1 when ready, otherwise elapsed over total, so 5 seconds into
	/// a 20 second cooldown gives 0.25.
	/// </summary>
	public float GetCoolTimeRatio()
	{
		if(readySkill == true) return 1;
		return Mathf.Clamp(sumTime/GetCoolTime(), 0, coolTime);
	}

	/// <summary>
	/// Passive skills are never usable, and nothing is usable without a living target; otherwise
	/// the None and BelowValue conditions return the ready flag.
	/// </summary>
	public bool CanUseSkill(Unit caster)
	{
		if(skillType == eSkillType.Passive) return false;

		if(caster.GetTarget() == null) return false;
		if(caster.GetTarget().IsDead() == true) return false;

		switch(conditionToUse)
		{
			case eConditionToUse.None: 									return readySkill;
			case eConditionToUse.BelowValue:							return readySkill;
			default:														return false;
		}
	}
	
	/// <summary>
	/// Restarts the cooldown after a cast and drops any queued request; SetAndUseSkill calls it for
	/// every cast that has a caster.
	/// </summary>
	public void SetUseSkill()
	{
		sumTime = 0f;
		readySkill = false;
		queueingSkillToUse = false;
	}

    /// <summary>
    /// Marks the skill ready, pinning sumTime to the current cooldown so the UI ratio and remaining
    /// time read as complete, then notifies subscribers with this skill.
    /// </summary>
    public void SetReadySkill()
    {
        sumTime = GetCoolTime();
		readySkill = true;

        if (skillReadyEvent != null)
        {
            skillReadyEvent(this);
        }

	}

	public bool IsReady()
	{
		return readySkill;
	}

	/// <summary>
	/// Whole seconds left, rounded up and kept in 0..999; a 22.4 second cooldown with 10 seconds
	/// elapsed gives 13.
	/// </summary>
	public int GetRemainTime()
	{
		return Mathf.Clamp(Mathf.CeilToInt(GetCoolTime()-sumTime), 0 ,999);
	}

	/// <summary>
	/// Damage factor as a whole percent for the text, e.g. a factor of 1.5 becomes 150.
	/// </summary>
	private int GetDamagePercent(int increaseLevel = 0)
	{
		return (GetDamageFactor()*100).ToInt();
	}

	/// <summary>
	/// Level 0, which Reset gives passive skills, yields 0. Otherwise a DamageIncrease or
	/// HealAmountIncrease rule adds increaseValueFactor per level above 1. EarthQuake at level 100
	/// gives 1 + 0.005 × 99 = 1.495. Skills with neither rule stay at baseDamageFactor.
	/// </summary>
	public float GetDamageFactor()
	{
	     if (level == 0)
	         return 0;

		if(IsExistLevelUpIncreaseType(eLevelUpIncreaseType.DamageIncrease) == true || IsExistLevelUpIncreaseType(eLevelUpIncreaseType.HealAmountIncrease) == true)
		{
        	return baseDamageFactor + increaseValueFactor * (level-1);
		}
        return baseDamageFactor;
	}
	
	/// <summary>
	/// limitLevel 0 means uncapped. Otherwise the resulting level may not exceed the cap: at level
	/// 498 with a cap of 500, +2 is allowed and +3 is refused.
	/// </summary>
	public bool CanLevelUp(int increaseLevel = 1)
	{
		if(limitLevel == 0) return true;
		if(level + increaseLevel > limitLevel) return false;
		return true;
	}

	/// <summary>
	/// A level of 0 is ignored rather than stored. Uncapped skills are clamped to 600 and others to
	/// their limitLevel; prevSkillLevel and the cooldown cache are not touched.
	/// </summary>
	public void SetLevel(int level)
	{
	    if (level == 0) return;

		if(limitLevel == 0)
		{
			this.level = Mathf.Clamp(level, 0, 600);
		}
		else
		{
			this.level = Mathf.Clamp(level, 0, limitLevel);
		}
		
	}

	/// <summary>
	/// Raises the level only if CanLevelUp allows it, keeps prevSkillLevel at twice the level, and
	/// forces the next GetCoolTime call to recompute.
	/// </summary>
	public void DoIncreaseLevel(int increaseLevel = 1)
	{
	    if (CanLevelUp(increaseLevel) == false)
	    {
	        return;
	    }

	    level += increaseLevel;
	    prevSkillLevel = level * 2;
	    needToUpdateCoolTime = true;
    }

	/// <summary>
	/// Without a caster this is the base coolTime. With one, the cached lastCoolTime is returned
	/// unless a refresh is flagged; a refresh clears the flag first, so the following calls use the
	/// cache.
	/// </summary>
	public float GetCoolTime()
	{
		if(caster == null) return coolTime;

		if(needToUpdateCoolTime == true)
		{
			needToUpdateCoolTime = false;
			// Reduction = coolTime × (Cooltime stat + BloodLust effect), with that sum clamped to
			// [0, DataManager's Cooltime limit]. With a 32 second base and 0.2 + 0.1 under the
			// limit, the result is 32 − 9.6 = 22.4 seconds.
			lastCoolTime =  (coolTime - Mathf.Clamp(coolTime*Mathf.Clamp(caster.GetStatFloatValue(eStatType.Cooltime) + caster.GetEffectValue(eSkillEffectType.BloodLust), 0, Singleton<DataManager>.Instance.GetLimitSkillValue(eStatType.Cooltime)), 0, 9999));
			// No case in this class adds a CoolTimeDecrease rule, so configured skills take the
			// else branch, which floors the result at DataManager's Haste limit value and caps it
			// at 999. The other branch subtracts 0.1 percent per level with a 10 second floor.
			if(IsExistLevelUpIncreaseType(eLevelUpIncreaseType.CoolTimeDecrease) == true)
			{
				lastCoolTime = Mathf.Clamp(lastCoolTime - lastCoolTime * level * 0.001f, 10, 999);
			}
			else
			{
				lastCoolTime = Mathf.Clamp(lastCoolTime, Singleton<DataManager>.Instance.GetLimitValue(eStatType.Haste), 999);
			}
			return lastCoolTime;
		}
		return lastCoolTime;
		
	}

	/// <summary>
	/// Display variant used by GetCoolTimeString. It applies only the caster's Cooltime stat,
	/// without the BloodLust term or the limit clamps. It also writes lastCoolTime and clears the
	/// refresh flag, so building a description replaces the cached battle cooldown until
	/// BattleUpdate's next half-second refresh.
	/// </summary>
	private float GetJustCoolTime()
	{
		if(caster == null) return coolTime;
		needToUpdateCoolTime = false;
		lastCoolTime =  (coolTime - coolTime*caster.GetStatFloatValue(eStatType.Cooltime));
		if(IsExistLevelUpIncreaseType(eLevelUpIncreaseType.CoolTimeDecrease) == true)
		{
			lastCoolTime = Mathf.Clamp(lastCoolTime - lastCoolTime * level * 0.001f, 10, 999);
		}
		return lastCoolTime;
	}

	/// <summary>
	/// Linear search of the level-up rules for a type; every case in this class adds one or two
	/// rules.
	/// </summary>
	private bool IsExistLevelUpIncreaseType(eLevelUpIncreaseType increaseType)
	{
		for(int i = 0;i < levelUpIncreaseInfoList.Count;i++)
		{
			LevelUpIncreaseInfo info = levelUpIncreaseInfoList[i];
			if(info.increaseType == increaseType) return true;
		}
		return false;
	}

	/// <summary>
	/// Cap of the first rule with the given type, or 0 when the type is absent, which the per-level
	/// default branch treats as uncapped.
	/// </summary>
	private float GetLevelUpIncreaseTypeMaxValue(eLevelUpIncreaseType increaseType)
	{
		for(int i = 0;i < levelUpIncreaseInfoList.Count;i++)
		{
			LevelUpIncreaseInfo info = levelUpIncreaseInfoList[i];
			if(info.increaseType == increaseType) return info.maxValue;
		}
		return 0;
	}

	/// <summary>
	/// Level-scaled value for a rule type. The percentage types interpolate from skillEffectValue
	/// at level 1 toward the rule's cap at limitLevel and return a fraction. Smoke, going from 30
	/// to 80 over 500 levels, gives 30 + 250/500 × 50 = 55 at level 251, returned as 0.55.
	/// </summary>
	private float GetLevelUpIncreaseTypeValue(eLevelUpIncreaseType increaseType)
	{
		switch(increaseType)
		{
			case eLevelUpIncreaseType.AttackSpeedIncrease:
			case eLevelUpIncreaseType.DamageDecrease:
			case eLevelUpIncreaseType.HealAmountPercentIncrease:
			case eLevelUpIncreaseType.EnemyHitRateReduce:
			case eLevelUpIncreaseType.HPReduceRate:
			case eLevelUpIncreaseType.DamageReflectRate:
			case eLevelUpIncreaseType.HitCriticalRateIncrease:
                return Mathf.Clamp(skillEffectValue + (level - 1) * 1f / limitLevel * (GetLevelUpIncreaseTypeMaxValue(increaseType) - skillEffectValue), 0, GetLevelUpIncreaseTypeMaxValue(increaseType)) * 0.01f;
				
			// Same interpolation, starting from durationTime instead of the effect value;
			// GetDurationTime applies its own per-level formula rather than this one.
			case eLevelUpIncreaseType.SkillDurationTimeIncrease:
                return Mathf.Clamp(durationTime + (level - 1) * 1f / limitLevel * (GetLevelUpIncreaseTypeMaxValue(increaseType) - durationTime), 0, GetLevelUpIncreaseTypeMaxValue(increaseType)) * 0.01f;
				

			// The fixed-damage share grows 0.0001 per level from skillEffectValue and is capped at
			// the rule's cap divided by 100; Extermination goes from 0.03 and reaches its 0.2 cap
			// at level 1701.
			case eLevelUpIncreaseType.FixedDamage1Increase:
				return Mathf.Clamp(skillEffectValue + ((level - 1) * 0.0001f), 0, GetLevelUpIncreaseTypeMaxValue(increaseType) * 0.01f);
				
			case eLevelUpIncreaseType.HPSteelRate:
			case eLevelUpIncreaseType.StunDurationTimeIncrease:
			case eLevelUpIncreaseType.HealAmountIncrease:
			case eLevelUpIncreaseType.DamageIncrease:
			case eLevelUpIncreaseType.CoolTimeDecrease:
			case eLevelUpIncreaseType.MaxHPIncrease:
			default:
				// With no level cap the value grows 0.001 per level. It is uncapped when the
				// rule's cap is 0: ShieldHit lists no stun rule, so its stun is 3 + 0.001 × 100 =
				// 3.1 seconds at level 101. Otherwise it is capped at the cap divided by 100, so
				// HPSteel stops at 0.4.
				if(limitLevel == 0)
		        {
		            if (GetLevelUpIncreaseTypeMaxValue(increaseType) == 0)
		            {
                        return skillEffectValue + (level - 1) * 0.001f;
		            }
		            return Mathf.Clamp(skillEffectValue + (level - 1) * 0.001f, 0, GetLevelUpIncreaseTypeMaxValue(increaseType) * 0.01f);
		        }
                // With a level cap it interpolates toward the rule's cap without dividing by 100,
                // so the result stays in the rule's own unit: Sleep's stun goes from 3 to 10
                // seconds and gives 6.5 at level 251.
                return Mathf.Clamp(skillEffectValue + (level - 1) * 1f / limitLevel * (GetLevelUpIncreaseTypeMaxValue(increaseType) - skillEffectValue), 0, GetLevelUpIncreaseTypeMaxValue(increaseType));
		}
	}
	
	/// <summary>
	/// Level-scaled value of the primary effect type.
	/// </summary>
	private float GetSkillEffectValue()
	{
		return GetSkillEffectValue(skillEffectType);
	}
	
	/// <summary>
	/// Maps effect types to their level-up rule. Types with no case return a raw value:
	/// skillEffectValue when the type is the primary one, otherwise skillEffectValue2. Gigantic and
	/// ReduceDamage share DamageDecrease, and Stun goes through StunDurationTimeIncrease even for
	/// skills that do not list that rule.
	/// </summary>
	private float GetSkillEffectValue(eSkillEffectType skillEffectType)
	{
		switch(skillEffectType)
		{
			case eSkillEffectType.HPSteel:
				return GetLevelUpIncreaseTypeValue(eLevelUpIncreaseType.HPSteelRate);
			case eSkillEffectType.AllDamageHitRateReduce:
				return GetLevelUpIncreaseTypeValue(eLevelUpIncreaseType.EnemyHitRateReduce);
			case eSkillEffectType.PoisonCloud:
				return GetLevelUpIncreaseTypeValue(eLevelUpIncreaseType.HPReduceRate);
			case eSkillEffectType.AttackSpeedUp:
				return GetLevelUpIncreaseTypeValue(eLevelUpIncreaseType.AttackSpeedIncrease);
			case eSkillEffectType.AttackDamageReduce:
				return GetLevelUpIncreaseTypeValue(eLevelUpIncreaseType.DamageDecrease);
			case eSkillEffectType.DamageReflect:
				return GetLevelUpIncreaseTypeValue(eLevelUpIncreaseType.DamageReflectRate);
			case eSkillEffectType.DotHeal:
				return GetLevelUpIncreaseTypeValue(eLevelUpIncreaseType.HealAmountPercentIncrease);
			case eSkillEffectType.HitCritical:
				return GetLevelUpIncreaseTypeValue(eLevelUpIncreaseType.HitCriticalRateIncrease);
			case eSkillEffectType.ReduceDamage:
			case eSkillEffectType.Gigantic:
				return GetLevelUpIncreaseTypeValue(eLevelUpIncreaseType.DamageDecrease);
			case eSkillEffectType.Stun:
				return GetLevelUpIncreaseTypeValue(eLevelUpIncreaseType.StunDurationTimeIncrease);
				
			case eSkillEffectType.FixedDamage1:
				return GetLevelUpIncreaseTypeValue(eLevelUpIncreaseType.FixedDamage1Increase);

		}
		
		if(skillEffectType == this.skillEffectType) return skillEffectValue;
		return skillEffectValue2;
	}

	/// <summary>
	/// Cost of raising the level by increaseLevel: the sum of GetCost for level + 1 through level +
	/// increaseLevel, and 0 when increaseLevel is below 1.
	/// </summary>
	public long GetLevelUpCost(int increaseLevel = 1)
	{
        long cost = 0;
	    for (int i = 1; i <= increaseLevel; i++)
	    {
	        cost += GetCost(level + i);
	    }

		return cost;
	}

	/// <summary>
	/// Same reset as SetUseSkill, for callers outside the cast path.
	/// </summary>
	public void ResetSkill()
	{
		sumTime = 0f;
		readySkill = false;
		queueingSkillToUse = false;
	}
	
	/// <summary>
	/// Returns to the starting level: 0 for passive skills, 1 otherwise; skillType must already be
	/// configured for the check to see the right type.
	/// </summary>
	public void Reset()
	{
		if(skillType == eSkillType.Passive) level = 0;
		else level = 1;
		prevSkillLevel = level * 2;
	}
	
	/// <summary>
	/// Sum of GetCost(1) through GetCost(level − 1); 0 at level 1 or below.
	/// </summary>
	public long GetTotalCost()
	{
		long totalCost = 0;
		for(int i = level;i > 1;--i)
		{
		    totalCost += GetCost(i-1);
		}
		return totalCost;
	}

    /// <summary>
    /// Sum of GetCost(level) through GetCost(level + increaseLevel − 1); 0 when increaseLevel is
    /// below 1.
    /// </summary>
    public long GetTotalCost(int increaseLevel)
    {
        long totalCost = 0;
        for (int i = level + increaseLevel; i > level; --i)
        {
            totalCost += GetCost(i - 1);
        }
        return totalCost;
    }

    /// <summary>
    /// Per-level price: (level × 10)^1.3 × costFactor × 2, converted by Util.ToLong; level 2 with
    /// costFactor 1 comes to about 98.
    /// </summary>
    private long GetCost(int level)
    {
        return Util.ToLong((Mathf.Pow(level * 10, 1.3f)) * costFactor * 2f);
	}

	public UIAtlas GetAtlas()
	{
		return atlas;
	}

	public string GetIcon()
	{
		return icon;
	}
	
	/// <summary>
	/// Slots 0 and 1 map to their own states; every other index, negatives included, maps to
	/// SKILL3.
	/// </summary>
	public eUnitState GetSkillState()
	{
		if(skillIndex == 0) return eUnitState.SKILL1;
		else if(skillIndex == 1) return eUnitState.SKILL2;
		else return eUnitState.SKILL3;
	}
	
	public eUnitState GetCastingSkillState()
	{
	    if (skillIndex == 0) return eUnitState.CASTING_SKILL1;
	    if (skillIndex == 1) return eUnitState.CASTING_SKILL2;
	    return eUnitState.CASTING_SKILL3;
	}
	
	/// <summary>
	/// Enum values format as their names, so the key is the unit name, skill name and slot number
	/// run together; it is cached on first call, so a later change of unitID does not change it.
	/// </summary>
	private string GetKey()
	{
		if(key == string.Empty) key = string.Format("{0}{1}{2}", unitID, skillID, skillIndex);
		return key;
	}
	
	/// <summary>
	/// Auto-cast choice read from PlayerPrefs; a key that was never written reads as 0.
	/// </summary>
	public bool IsAuto()
	{
		return PlayerPrefs.GetInt(GetKey()).ToBool();
	}

	/// <summary>
	/// Turning auto on while the skill is ready and the caster is alive casts it at once; the
	/// choice is then stored either way.
	/// </summary>
	public void SetAuto(bool auto)
	{
		if(this.caster != null && auto && IsReady() && this.caster.IsDead() == false) caster.CastSkill(this);
		PlayerPrefs.SetInt(GetKey(), auto.ToInt());
	}

	public void SetQueueingSkillToUse(bool queueing)
	{
		queueingSkillToUse = queueing;
	}

	public bool GetQueueingSkillToUse()
	{
		return queueingSkillToUse;
	}

	public eSkillType GetSkillType()
	{
		return skillType;
	}

	/// <summary>
	/// Cooldown text followed by the target text on a single line.
	/// </summary>
	public string GetShortSkillDescription()
	{
		str = GetTargetString();

		return string.Format("{0}    {1}", GetCoolTimeString(), str);
	}

	/// <summary>
	/// Full multi-line description: type, level and cooldown always, then each optional part only
	/// when its helper returns text, each followed by CRLF. The additional-effect and level-up
	/// parts get a blank line before them.
	/// </summary>
	public string GetSkillDescription(int increaseLevel = 0)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.Append(GetSkillTypeString());
		sb.Append("\r\n");
		sb.Append(GetLevelString());
		sb.Append("\r\n");
		sb.Append(GetCoolTimeString());
		sb.Append("\r\n");
		
		str = GetTargetString();
		if(str != string.Empty)
		{
			sb.Append(str);
			sb.Append("\r\n");
		}
		
		str = GetDamageString();
		if(str != string.Empty)
		{
			sb.Append(str);
			sb.Append("\r\n");
		}

		str = GetDurationTimeString();
		if(str != string.Empty)
		{
			sb.Append(str);
			sb.Append("\r\n");
		}

		str = GetPenetrationDamageString();
		if(str != string.Empty)
		{
			sb.Append(str);
			sb.Append("\r\n");
		}

		str = GetDamageTypeString();
		if(str != string.Empty)
		{
			sb.Append(str);
			sb.Append("\r\n");
		}

		str = GetMaxLevelString();
		if(str != string.Empty)
		{
			sb.Append(str);
			sb.Append("\r\n");
		}

		str = GetAffectRangeString();
		if(str != string.Empty)
		{
			sb.Append(str);
			sb.Append("\r\n");
		}

		str = GetDamageInRangeString();
		if(str != string.Empty)
		{
			sb.Append(str);
			sb.Append("\r\n");
		}
		
		str = GetSkillEffectString(skillEffectType);
		if(str != string.Empty)
		{
			sb.Append(str);
			sb.Append("\r\n");
		}

		str = GetSkillEffectString(skillEffectType2);
		if(str != string.Empty)
		{
			sb.Append(str);
			sb.Append("\r\n");
		}
		
		str = GetAdditionEffectString();
		if(str != string.Empty)
		{
			sb.Append("\r\n");
			sb.Append(str);
			sb.Append("\r\n");
		}
		

		str = GetWhenLevelUpString();
		if(str != string.Empty)
		{
			sb.Append("\r\n");
			sb.Append(str);
			sb.Append("\r\n");
		}

		return sb.ToString();
	}

	/// <summary>
	/// Tooltip variant: each optional part is prefixed with CRLF, so the text has no trailing line
	/// break. Unlike GetSkillDescription it uses GetSkillDurationTimeString, hides the range lines
	/// for piercing skills and leaves out the level-up section.
	/// </summary>
	public string GetToolTipSkillDescription(int increaseLevel = 0)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.Append(GetSkillTypeString());
		sb.Append("\r\n");
		sb.Append(GetLevelString());
		sb.Append("\r\n");
		sb.Append(GetCoolTimeString());
		
		str = GetTargetString();
		if(str != string.Empty)
		{
			sb.Append("\r\n");
			sb.Append(str);
		}
		
		str = GetDamageString();
		if(str != string.Empty)
		{
			sb.Append("\r\n");
			sb.Append(str);
		}

		str = GetPenetrationDamageString();
		if(str != string.Empty)
		{
			sb.Append("\r\n");
			sb.Append(str);
		}
		
		str = GetDamageTypeString();
		if(str != string.Empty)
		{
			sb.Append("\r\n");
			sb.Append(str);
		}
		
		str = GetMaxLevelString();
		if(str != string.Empty)
		{
			sb.Append("\r\n");
			sb.Append(str);
		}
		
		str = GetSkillDurationTimeString();
		if(str != string.Empty)
		{
			sb.Append("\r\n");
			sb.Append(str);
		}
		
		if(IsPenetrationSkill() == false)
		{
			str = GetAffectRangeString();
			if(str != string.Empty)
			{
				sb.Append("\r\n");
				sb.Append(str);
			}
			
			str = GetDamageInRangeString();
			if(str != string.Empty)
			{
				sb.Append("\r\n");
				sb.Append(str);
			}
		}
		
		str = GetSkillEffectString(skillEffectType);
		if(str != string.Empty)
		{
			sb.Append("\r\n");
			sb.Append(str);
		}
		
		str = GetSkillEffectString(skillEffectType2);
		if(str != string.Empty)
		{
			sb.Append("\r\n");
			sb.Append(str);
		}
		
		str = GetAdditionEffectString();
		if(str != string.Empty)
		{
			sb.Append("\r\n");
			sb.Append(str);
		}
		
		return sb.ToString();
	}
	
	/// <summary>
	/// Localized type line; Active and ActiveStand share one word, as do Debuff and ActiveDebuff.
	/// </summary>
	private string GetSkillTypeString()
	{
		str = Locale.Text("스킬 종류");
		switch (skillType)
		{
			case eSkillType.Active:
			case eSkillType.ActiveStand:
			    str2 = Locale.Text("액티브");
				break;

			case eSkillType.Passive:
				str2 = Locale.Text("패시브");
				break;

			case eSkillType.Buff:
			    str2 = Locale.Text("버프");
				break;

			case eSkillType.ActiveDebuff:
			case eSkillType.Debuff:
			    str2 = Locale.Text("디버프");
				break;
		}

		return string.Format("{0}: {1}", str, str2);
	}
	
	/// <summary>
	/// Level line; the same localized label is printed both before and after the number.
	/// </summary>
	private string GetLevelString()
	{
		return string.Format("{0}: {1} {2}", Locale.Text("레벨"), level, Locale.Text("레벨"));
	}
	
	/// <summary>
	/// Word for the target side; None and any other value give an empty string.
	/// </summary>
	private string GetTargetTypeString()
	{
		switch(targetType)
		{
			case eTargetType.Enemy: return Locale.Text("적");
			case eTargetType.Ally: return Locale.Text("아군");
			case eTargetType.Self: return Locale.Text("자신");
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Cap of the TargetCountIncrease rule truncated to an int, or 0 when the skill has no such
	/// rule.
	/// </summary>
	private int GetMaxTargetCount()
	{
		return (int)GetLevelUpIncreaseTypeMaxValue(eLevelUpIncreaseType.TargetCountIncrease);
	}
	
	/// <summary>
	/// With no level cap one target is added per 100 levels. Otherwise limitLevel is split evenly
	/// over the extra targets: Clean gets 600 / (9 − 3) = 100 levels per target, so level 250 gives
	/// 5. The result never exceeds the rule's cap.
	/// </summary>
	private int GetTargetCount()	// 늘어난 targetCount 값
	{
		if(IsExistLevelUpIncreaseType(eLevelUpIncreaseType.TargetCountIncrease) == true)
		{
			if(limitLevel == 0)
			{
				return Mathf.Clamp(targetCount + Mathf.FloorToInt(this.level / 100f), 0, (int)GetLevelUpIncreaseTypeMaxValue(eLevelUpIncreaseType.TargetCountIncrease));
			}
			
			float plusLevel = (float)limitLevel/(GetMaxTargetCount() - targetCount);
			return Mathf.Clamp(targetCount + Mathf.FloorToInt(this.level / plusLevel), 0, (int)GetLevelUpIncreaseTypeMaxValue(eLevelUpIncreaseType.TargetCountIncrease));
		}
		return targetCount;
	}

	/// <summary>
	/// Levels per extra target for the text; MindControl's 500 / 8 = 62.5 is shown as 62 because
	/// Mathf.RoundToInt rounds halves to the even number.
	/// </summary>
	public int GetLevelPerIncreaseTargetCount()
	{
		if(IsExistLevelUpIncreaseType(eLevelUpIncreaseType.TargetCountIncrease) == true)
		{
			if(limitLevel == 0) return 100;
			return Mathf.RoundToInt((float)limitLevel / (GetMaxTargetCount() - this.targetCount));
		}
		return 0;
	}

	/// <summary>
	/// Target line: empty for None; a fixed penetration wording for FlyToDirection skills, where
	/// the label fills both placeholders; the side alone for Self; otherwise the side plus
	/// GetTargetCount.
	/// </summary>
	private string GetTargetString()
	{
		if(targetType == eTargetType.None) return string.Empty;
		
		if(IsPenetrationSkill() == true)
		{
			return string.Format("{0}: {0} {1}", Locale.Text("타켓"), Locale.Text("관통"));
		}

		if(targetType == eTargetType.Self)
		{
			str = GetTargetTypeString();
		}
		else
		{
			str = string.Format("{0} {1}", GetTargetTypeString(), string.Format(Locale.Text("{0}인"), GetTargetCount()));
		}

		return string.Format("{0}: {1}", Locale.Text("타켓"), str);
	}
	
	/// <summary>
	/// Cooldown line with one decimal; the value comes from GetJustCoolTime, so it reflects the
	/// caster's cooldown stat but not BloodLust.
	/// </summary>
	private string GetCoolTimeString()
	{
		return string.Format("{0}: {1}{2}", Locale.Text("쿨타임"), GetJustCoolTime().ToDecimalPointFormat(1), Locale.Text("초"));
	}
	
	/// <summary>
	/// Damage line for Active and ActiveStand skills. ShieldHit always shows an attack percentage.
	/// Other skills whose buffType is not None show nothing, except BlackHole and ThundClap.
	/// Mage-class heroes get the spell-power wording. Among Buff skills only MinorHeal shows a heal
	/// percentage.
	/// </summary>
	private string GetDamageString()
	{
		if(skillType == eSkillType.Active || skillType == eSkillType.ActiveStand)
		{
			if(skillID == eSkillID.ShieldHit)
			{
				return string.Format("{0}: {1}", Locale.Text("데미지"), string.Format(Locale.Text("공격력의 {0}%"), GetDamagePercent()));
			}

			if(skillID != eSkillID.BlackHole && skillID != eSkillID.ThundClap && buffType != eBuffType.None)
			{
				return string.Empty;
			}

			if(Util.GetUnitClass(hero.unitID) == eUnitClass.Mage)
			{
				return string.Format("{0}: {1}", Locale.Text("데미지"), string.Format(Locale.Text("주문력의 {0}%"), GetDamagePercent()));
			}
			return string.Format("{0}: {1}", Locale.Text("데미지"), string.Format(Locale.Text("공격력의 {0}%"), GetDamagePercent()));
		}
		else if(skillType == eSkillType.Buff)
		{
			if(skillID == eSkillID.MinorHeal)
			{
				return string.Format("{0}: {1}", Locale.Text("힐량"), string.Format(Locale.Text("주문력의 {0}%"), GetDamagePercent()));
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Penetration share as a whole percent, 0.6 shown as 60; empty for skills that leave the
	/// factor at 0.
	/// </summary>
	private string GetPenetrationDamageString()
	{
		if(penetrationDamageFactor == 0) return string.Empty;
		return string.Format("{0}: {1}", Locale.Text("관통 데미지"), string.Format(Locale.Text("데미지의 {0}%"), (penetrationDamageFactor*100).ToDecimalPointFormat(0)));
	}
	
	/// <summary>
	/// Empty for None; otherwise the label with the physical, magic or heal word.
	/// </summary>
	private string GetDamageTypeString()
	{
		if(damageType == eDamageType.None) return string.Empty;
		
		str = Locale.Text("데미지 종류");
		switch(damageType)
		{
			case eDamageType.PhysicsDamage: str2 = Locale.Text("물리 데미지"); break;
			case eDamageType.MagicDamage: str2 = Locale.Text("마법 데미지"); break;
			case eDamageType.Heal: str2 = Locale.Text("힐"); break;
		}
		
		return string.Format("{0}: {1}", str, str2);
	}
	
	/// <summary>
	/// Max-level line; limitLevel 0 shows the unlimited wording instead of a number.
	/// </summary>
	private string GetMaxLevelString()
	{
		if(limitLevel == 0) return string.Format("{0}: {1}", Locale.Text("최대 레벨"), Locale.Text("무제한"));
		return string.Format("{0}: {1} {2}", Locale.Text("최대 레벨"), limitLevel, Locale.Text("레벨"));
	}
	
	/// <summary>
	/// Radius line. It is hidden for non-heal buffs. BlackHole shows its radius as an explosion
	/// radius. Other debuffs except ThundClap are hidden, and so is a zero radius.
	/// </summary>
	private string GetAffectRangeString()
	{
		if(buffType == eBuffType.Buff && damageType != eDamageType.Heal) return string.Empty;

		if(skillID == eSkillID.BlackHole) 
		{
			return string.Format("{0}: {1} {2}m", Locale.Text("데미지 반경"), Locale.Text("폭발 반경"), affectRange);
		}
		else if(skillID != eSkillID.ThundClap && buffType == eBuffType.Debuff)
		{
			return string.Empty;
		}

		if(affectRange == 0) return string.Empty;
		return string.Format("{0}: {1} {2}m", Locale.Text("데미지 반경"), Locale.Text("타겟 반경"), affectRange);
	}
	
	/// <summary>
	/// Splash-damage line, hidden for non-heal buffs, debuffs, a zero factor and Blessing, whose
	/// factor also serves as its effect value; a factor of 0.3 is shown as 30 percent.
	/// </summary>
	private string GetDamageInRangeString()
	{
		if(buffType == eBuffType.Buff && damageType != eDamageType.Heal) return string.Empty;
		if(buffType == eBuffType.Debuff) return string.Empty;
		if(affectRangeDamageFactor == 0) return string.Empty;
		if(skillID == eSkillID.Blessing) return string.Empty;

		return string.Format("{0}: {1}", Locale.Text("반경 내 데미지"), string.Format(Locale.Text("데미지의 {0}%"), (affectRangeDamageFactor*100).ToDecimalPointFormat(1)));
	}
	
	/// <summary>
	/// Effect section for one effect type. It is empty for None and for IceExplosion, which shows
	/// its effect in the additional-effect section instead. The listed support skills use the
	/// buff-effect label, and ShieldHit gets an extra leading line break.
	/// </summary>
	private string GetSkillEffectString(eSkillEffectType skillEffectType)
	{
		if(skillEffectType == eSkillEffectType.None) return string.Empty;
		
		if(skillID == eSkillID.IceExplosion) return string.Empty;

		if(skillID == eSkillID.DotHeal || skillID == eSkillID.BloodLust || skillID == eSkillID.HolyDefense || skillID == eSkillID.GodShield || skillID == eSkillID.Clean)
		{
			return string.Format("{0} {1}", Locale.Text("버프 효과"), GetSkillEffectTypeString(skillEffectType));
		}
		else if(skillID == eSkillID.ShieldHit)
		{
			return string.Format("\r\n{0} {1}", Locale.Text("스킬 효과"), GetSkillEffectTypeString(skillEffectType));
		}

		return string.Format("{0} {1}", Locale.Text("스킬 효과"), GetSkillEffectTypeString(skillEffectType));
	}

	/// <summary>
	/// Per-type effect text. Fraction values are multiplied by 100 for display, so 0.55 prints as
	/// 55. ToughRateReduce and HealEffectRateReduce print their stored whole-number values
	/// directly. Types without a case give an empty string.
	/// </summary>
	private string GetSkillEffectTypeString(eSkillEffectType skillEffectType)
	{
		if(skillEffectType == eSkillEffectType.None) return string.Empty;
		
		switch(skillEffectType)
		{
			case eSkillEffectType.Stun: return string.Format("{0} {1}", Locale.Text("\r\n - 스턴"), GetSkillEffectDurationTimeString());
			case eSkillEffectType.InvincibleAll: return Locale.Text("\r\n - 모든 데미지 무시");
			case eSkillEffectType.InvinciblePhysics: return Locale.Text("\r\n - 물리 데미지 무시");
			case eSkillEffectType.InvincibleMagic: return Locale.Text("\r\n - 마법 데미지 무시");
			case eSkillEffectType.ReduceDamage: return string.Format(Locale.Text("\r\n - 데미지 {0}% 감소"), (GetSkillEffectValue()*100).ToDecimalPointFormat(1));
			case eSkillEffectType.AttackSpeedUp: return string.Format(Locale.Text("\r\n - 공격 속도 {0}% 증가"), (GetSkillEffectValue()*100).ToDecimalPointFormat(1));
			case eSkillEffectType.AttackDamageReduce: return string.Format(Locale.Text("\r\n - 공격력 {0}% 감소"), (GetSkillEffectValue()*100).ToDecimalPointFormat(1));
			case eSkillEffectType.Chilling: return string.Format(Locale.Text("적 공격 속도 {0}% 감소"), (GetSkillEffectValue()*100).ToDecimalPointFormat(1));
			case eSkillEffectType.Clean: return string.Format(Locale.Text("\r\n - 적중, 크리티컬율 {0}% 증가"), (GetSkillEffectValue()*100).ToDecimalPointFormat(1));
			case eSkillEffectType.BloodLust: return string.Format(Locale.Text("\r\n - 공격 속도 {0}% 증가, 쿨타임 {0}% 감소"), (GetSkillEffectValue()*100).ToDecimalPointFormat(1));
			case eSkillEffectType.LastHit: return string.Format(Locale.Text("\r\n - 생명력 {0}% 이하인 적 공격 시 2배 데미지"), (GetSkillEffectValue()*100).ToDecimalPointFormat(1));
			case eSkillEffectType.HPSteel: return string.Format(Locale.Text("\r\n - 생명력 {0}% 착취"), (GetSkillEffectValue()*100).ToDecimalPointFormat(1));
			case eSkillEffectType.DotHeal: return string.Format(Locale.Text("\r\n - 3초에 걸쳐 체력의 {0}%를 회복"), (GetSkillEffectValue()*100).ToDecimalPointFormat(1));
			case eSkillEffectType.Blessing: return string.Format(Locale.Text("\r\n - {0} 반경 {1}m내 아군들을 {2}초에 걸쳐 \r\n    초당 체력의 {3}%를 회복"), GetSkillName(), affectRange, GetDurationTime().ToDecimalPointFormat(1), (GetSkillEffectValue()*100).ToDecimalPointFormat(1));
			case eSkillEffectType.AllDamageHitRateReduce: return string.Format(Locale.Text("\r\n - {0}초 동안 연막 활성화\r\n - 연막 안 아군 공격 시 적 적중도 {1}% 감소"), GetDurationTime().ToDecimalPointFormat(1), (GetSkillEffectValue()*100).ToDecimalPointFormat(1));
			case eSkillEffectType.PoisonCloud: return string.Format(Locale.Text("\r\n - {0}초 동안 독구름 활성화\r\n - 독구름 효과 반경 {1}m내 \r\n    적 초당 현재 HP {2}% 감소"), GetDurationTime().ToDecimalPointFormat(1), affectRange, (GetSkillEffectValue()*100).ToDecimalPointFormat(1));
			case eSkillEffectType.DamageReflect: return string.Format(Locale.Text("\r\n - {0}초 동안 {1} 활성화\r\n - 물리 피해 {2}% 감소 및 \r\n    물리 데미지 {2}% 반사"), GetDurationTime().ToDecimalPointFormat(1), GetSkillName(), (GetSkillEffectValue()*100).ToDecimalPointFormat(1));
			case eSkillEffectType.Gigantic: return string.Format(Locale.Text("\r\n - {0}초 동안 체력 및 강인함 {1}% 증가"), GetDurationTime().ToDecimalPointFormat(1), (GetSkillEffectValue()*100).ToDecimalPointFormat(1)) + "\r\n - " + Locale.Text("데미지 감소") + ": " + (GetSkillEffectValue()*100).ToDecimalPointFormat(1) + "%";
			case eSkillEffectType.RageOfBlood: return string.Format(Locale.Text("\r\n - {0}초 동안 체력 {1} 활성화\r\n - 크리티컬 확률 {2}% 증가\r\n - 단일 타켓 공격 시 데미지의 10%\r\n    생명력으로 회복"), GetDurationTime().ToDecimalPointFormat(1), GetSkillName(), (GetSkillEffectValue()*100).ToDecimalPointFormat(1));
			case eSkillEffectType.HitCritical: return string.Format(Locale.Text("\r\n - {0}초 동안 {1} 활성화\r\n - 적중, 크리티컬율 {2}% 증가"), GetDurationTime().ToDecimalPointFormat(1), GetSkillName(), (GetSkillEffectValue()*100).ToDecimalPointFormat(1));
			case eSkillEffectType.IgnoreArmor: return string.Format(Locale.Text("\r\n - 적의 방어력 {0}% 무시"), (GetSkillEffectValue()*100).ToDecimalPointFormat(1));
			case eSkillEffectType.FixedDamage1: return string.Format(Locale.Text("\r\n - 적의 남은 현재 HP의 {0}% 고정 피해"), (GetSkillEffectValue()*100).ToDecimalPointFormat(1));
			case eSkillEffectType.HitRateReduce: return string.Format(Locale.Text("\r\n - {0}초 동안 적 적중도 {1}% 감소"), GetDurationTime().ToDecimalPointFormat(1), GetSkillEffectValue(skillEffectType2).ToDecimalPointFormat(1));
			case eSkillEffectType.ToughRateReduce: return string.Format(Locale.Text("\r\n - {0}초 동안 적 강인함 {1}% 감소"), GetDurationTime().ToDecimalPointFormat(1), GetSkillEffectValue(skillEffectType2).ToDecimalPointFormat(1));
			case eSkillEffectType.HealEffectRateReduce: return string.Format(Locale.Text("\r\n - {0}초 동안 적 치유 효과 {1}% 감소"), skillEffectDurationTime.ToDecimalPointFormat(1), GetSkillEffectValue().ToDecimalPointFormat(1));
		}

		return string.Empty;
	}

	/// <summary>
	/// Duration line for the tooltip, only for Buff and Debuff skills with a nonzero duration and
	/// never for MinorHeal.
	/// </summary>
	private string GetSkillDurationTimeString()
	{
		if(GetDurationTime() == 0) return string.Empty;
		if(GetSkillType() != eSkillType.Buff && GetSkillType() != eSkillType.Debuff) return string.Empty;
		if(skillID == eSkillID.MinorHeal) return string.Empty;

		return string.Format("{0}: {1}{2}", Locale.Text("지속 시간"), GetDurationTime().ToDecimalPointFormat(1), Locale.Text("초"));
	}
	
	/// <summary>
	/// Duration text for the primary effect. AttackSpeedUp, Chilling and InvincibleAll use
	/// GetDurationTime; every other type prints the effect value itself as seconds, which fits
	/// Stun, whose value is a stun length. The text is empty when there is no effect or its value
	/// is 0.
	/// </summary>
	private string GetSkillEffectDurationTimeString()
	{
		if(skillEffectType == eSkillEffectType.None) return string.Empty;
		if(GetSkillEffectValue() == 0) return string.Empty;
		
		switch(skillEffectType)
		{
			case eSkillEffectType.AttackSpeedUp:
			case eSkillEffectType.Chilling:
			case eSkillEffectType.InvincibleAll:
				return string.Format("{0}: {1}{2}", Locale.Text("지속 시간"), GetDurationTime().ToDecimalPointFormat(1), Locale.Text("초"));
			default: 
				return string.Format("{0}: {1}{2}", Locale.Text("지속 시간"), GetSkillEffectValue().ToDecimalPointFormat(1), Locale.Text("초"));
		}
	}

	/// <summary>
	/// Level-scaled duration. With a SkillDurationTimeIncrease rule it adds 0.01 seconds per level
	/// above 1, up to the rule's cap: AttackSpeedBuff gives 5 + 0.01 × 200 = 7 seconds at level 201
	/// and stops at 10. Without the rule it returns the base durationTime.
	/// </summary>
	public float GetDurationTime()
	{
		if(IsExistLevelUpIncreaseType(eLevelUpIncreaseType.SkillDurationTimeIncrease) == true)
		{
			return Mathf.Clamp(durationTime + (level - 1) * 0.01f, 0, GetLevelUpIncreaseTypeMaxValue(eLevelUpIncreaseType.SkillDurationTimeIncrease));
		}
		return durationTime;
	}
	
	/// <summary>
	/// Duration line for the full description with two decimals, shown only for the listed effect
	/// types and a nonzero duration.
	/// </summary>
	private string GetDurationTimeString()
	{
		if(GetDurationTime() == 0) return string.Empty;

		switch(skillEffectType)
		{
			case eSkillEffectType.Stun: 
			case eSkillEffectType.InvincibleAll:
			case eSkillEffectType.ReduceDamage: 
			case eSkillEffectType.AttackSpeedUp:
			case eSkillEffectType.AttackDamageReduce:
			case eSkillEffectType.BloodLust:
			case eSkillEffectType.RageOfBlood:
				return string.Format("{0}: {1}{2}", Locale.Text("지속 시간"), GetDurationTime().ToDecimalPointFormat(2), Locale.Text("초"));
			default: 
				return string.Empty;
		}
	}

	/// <summary>
	/// Extra section built only for IceExplosion, listing its effect and the effect's duration
	/// under a title.
	/// </summary>
	private string GetAdditionEffectString()
	{
		switch(skillID)
		{
			case eSkillID.IceExplosion:
				string title = Locale.Text("추가 효과");
				str = string.Format("    - {0}", GetSkillEffectTypeString(skillEffectType));
				str2 = string.Format("    - {0}", GetSkillEffectDurationTimeString());
				return string.Format("{0}\r\n{1}\r\n{2}", title, str, str2);
		}
		return string.Empty;
	}

	/// <summary>
	/// Title plus one line per level-up rule, joined with CRLF and without a trailing break; an
	/// empty rule list still yields the title.
	/// </summary>
	private string GetWhenLevelUpString()
	{
		string title = Locale.Text("레벨업 시");
		string infoString = string.Empty;
		for(int i = 0;i < levelUpIncreaseInfoList.Count;i++)
		{
			LevelUpIncreaseInfo info = levelUpIncreaseInfoList[i];
			if(i < levelUpIncreaseInfoList.Count - 1) infoString += string.Format("- {0}\r\n", GetWhenLevelUpTypeString(info));
			else infoString += string.Format("- {0}", GetWhenLevelUpTypeString(info));
		}
		return string.Format("{0}\r\n{1}", title, infoString);
	}

	/// <summary>
	/// Text for one rule. Capped rules show their maxValue with seconds or a percent sign; the
	/// uncapped damage, heal and max-HP rules show only their label. Any other type gives an empty
	/// string.
	/// </summary>
	private string GetWhenLevelUpTypeString(LevelUpIncreaseInfo info)
	{
		switch(info.increaseType)
		{
			case eLevelUpIncreaseType.StunDurationTimeIncrease:
				return string.Format("{0}({1} {2}{3})", Locale.Text("스턴 지속 시간 증가"), Locale.Text("최대"), info.maxValue, Locale.Text("초"));
				
			case eLevelUpIncreaseType.DamageIncrease:
				return string.Format("{0}", Locale.Text("데미지 증가"));
				
			case eLevelUpIncreaseType.CoolTimeDecrease:
				return string.Format("{0}({1} {2}{3})", Locale.Text("쿨타임 감소"), Locale.Text("최대"), info.maxValue, Locale.Text("초"));
				
			case eLevelUpIncreaseType.TargetCountIncrease:
				return string.Format("{0}({1})\r\n    {2}", Locale.Text("타겟수 증가"), string.Format(Locale.Text("최대 {0}인"), info.maxValue), string.Format(Locale.Text("{0}레벨당 타켓 수 1 증가"), GetLevelPerIncreaseTargetCount()));
				
			case eLevelUpIncreaseType.SkillDurationTimeIncrease:
				return string.Format("{0}({1} {2}{3})", Locale.Text("지속 시간 증가"), Locale.Text("최대"), info.maxValue, Locale.Text("초"));
				
			case eLevelUpIncreaseType.AttackSpeedIncrease:
				return string.Format("{0}({1} {2}%)", Locale.Text("공격 속도 증가"), Locale.Text("최대"), info.maxValue);
				
			case eLevelUpIncreaseType.EnemyHitRateReduce:
				return string.Format("{0}({1} {2}%)", Locale.Text("적 적중도 감소"), Locale.Text("최대"), info.maxValue);
				
			case eLevelUpIncreaseType.DamageDecrease:
				return string.Format("{0}({1} {2}%)", Locale.Text("데미지 감소"), Locale.Text("최대"), info.maxValue);
				
			case eLevelUpIncreaseType.HealAmountIncrease:
				return string.Format("{0}", Locale.Text("힐량 증가"));
				
			case eLevelUpIncreaseType.MaxHPIncrease:
				return string.Format("{0}", Locale.Text("최대 HP 증가"));
				
			case eLevelUpIncreaseType.HealAmountPercentIncrease:
				return string.Format("{0}({1} {2}%)", Locale.Text("힐량 증가"), Locale.Text("최대"), info.maxValue);
				
			case eLevelUpIncreaseType.HitCriticalRateIncrease:
				return string.Format("{0}({1} {2}%)", Locale.Text("적중, 크리티컬 증가"), Locale.Text("최대"), info.maxValue);
				
			case eLevelUpIncreaseType.HPReduceRate:
				return string.Format("{0}({1} {2}%)", Locale.Text("HP 감소율"), Locale.Text("최대"), info.maxValue);
				
			case eLevelUpIncreaseType.HPSteelRate:
				return string.Format("{0}({1} {2}%)", Locale.Text("생명력 착취율"), Locale.Text("최대"), info.maxValue);
				
			case eLevelUpIncreaseType.DamageReflectRate:
				return string.Format("{0}({1} {2}%)", Locale.Text("데미지 감소 및 데미지 반사율"), Locale.Text("최대"), info.maxValue);
				
			case eLevelUpIncreaseType.FixedDamage1Increase:
				return string.Format("{0}({1} {2}%)", Locale.Text("적의 남은 현재 HP의 고정 피해"), Locale.Text("최대"), info.maxValue);
				
		}
		return string.Empty;
	}

	/// <summary>
	/// Localized display name by skill ID; IDs without a case return an empty string.
	/// </summary>
	public string GetSkillName()
	{
		switch(skillID)
		{
			case eSkillID.Blow: return Locale.Text("강타");
			case eSkillID.HeroSmash: return Locale.Text("영웅의 일격");
			case eSkillID.ShieldHit: return Locale.Text("방패 가격");
			case eSkillID.EarthQuake: return Locale.Text("지진");
			case eSkillID.GroundRockHit: return Locale.Text("지면 강타");
			case eSkillID.ThundClap: return Locale.Text("썬더 크랩");
			case eSkillID.FireHorse: return Locale.Text("화마 돌진");
			case eSkillID.WaterHorse: return Locale.Text("수마 돌진");
			case eSkillID.RapidShot: return Locale.Text("화살 다발");
			case eSkillID.MultiShot: return Locale.Text("멀티샷");
			case eSkillID.ArrowRain: return Locale.Text("화살 비");
			case eSkillID.AttackSpeedBuff: return Locale.Text("공속 버프");
			case eSkillID.MagicArrow: return Locale.Text("마법 화살");
			case eSkillID.PhysicsShield: return Locale.Text("물리 방패");
			case eSkillID.MagicShield: return Locale.Text("마법 방패");
			case eSkillID.GodShield: return Locale.Text("신의 방패");
			case eSkillID.MinorHeal: return Locale.Text("치유");
			case eSkillID.IceExplosion: return Locale.Text("냉기 폭발");
			case eSkillID.ElectricExplosion: return Locale.Text("전격 폭발");
			case eSkillID.LightningBolt: return Locale.Text("라이트닝");
			case eSkillID.DarkExplosion: return Locale.Text("암흑 폭발");
			case eSkillID.BlackHole: return Locale.Text("블랙홀");
			case eSkillID.DeathExplosion: return Locale.Text("죽음의 폭발");
			case eSkillID.Blind: return Locale.Text("블라인드");
			case eSkillID.Sleep: return Locale.Text("수면");
			case eSkillID.HolyDefense: return Locale.Text("신성한 방패");
			case eSkillID.Clean: return Locale.Text("마인드 컨트롤");
			case eSkillID.BloodLust: return Locale.Text("블러드 러스트");
			case eSkillID.DotHeal: return Locale.Text("재생");
			case eSkillID.Smoke: return Locale.Text("연막");
			case eSkillID.PoisonCloud: return Locale.Text("독구름");
			case eSkillID.SpikyAura: return Locale.Text("스파이크 아우라");
			case eSkillID.LightExplosion: return Locale.Text("섬광");
			case eSkillID.Meteo: return Locale.Text("메테오");
			case eSkillID.BigFireBall: return Locale.Text("화염구");
			case eSkillID.SkullMissile: return Locale.Text("해골 미사일");
			case eSkillID.DarknessArrow: return Locale.Text("어둠의 화살");
			case eSkillID.Blessing: return Locale.Text("축복");
			case eSkillID.Slaughter: return Locale.Text("학살");
			case eSkillID.RageOfBlood: return Locale.Text("피의 분노");
			case eSkillID.Gigantic: return Locale.Text("거대화");
			case eSkillID.HPSteel: return Locale.Text("생명력 스틸");
			case eSkillID.LastHit: return Locale.Text("마지막 일격");
			case eSkillID.MultiPoisonMissile: return Locale.Text("독 발사");
			case eSkillID.SunderArmor: return Locale.Text("방어구 가르기");
			case eSkillID.Extermination: return Locale.Text("몰살");
		}
		return string.Empty;
	}

	/// <summary>
	/// Maps skill IDs to the handler family used by SetAndUseSkill and to IsPenetrationSkill; any
	/// ID not listed counts as Direct.
	/// </summary>
	private eBulletType GetSkillBulletType()
	{
		switch(skillID)
		{
			case eSkillID.MultiShot: return eBulletType.Bullet;
			case eSkillID.RapidShot: return eBulletType.CurveToGoal;
			case eSkillID.ArrowRain: return eBulletType.DelayDamage;
			case eSkillID.MagicArrow:
			case eSkillID.FireHorse:
			case eSkillID.WaterHorse: return eBulletType.FlyToDirection;
			case eSkillID.Meteo:
			case eSkillID.BigFireBall:
			case eSkillID.SkullMissile:
			case eSkillID.DarknessArrow:
			case eSkillID.MultiPoisonMissile: return eBulletType.FlyToGoal;
			default: return eBulletType.Direct;
		}
	}
	
	/// <summary>
	/// Only FlyToDirection skills (MagicArrow, FireHorse, WaterHorse) count as piercing; this
	/// changes the target text and hides the range lines in tooltips.
	/// </summary>
	private bool IsPenetrationSkill()
	{
		if(GetSkillBulletType() == eBulletType.FlyToDirection) return true;
		return false;
	}
	
	/// <summary>
	/// Fixed 10 seconds, used as the cap of RageOfBlood's duration rule and Sleep's stun rule.
	/// </summary>
	public float GetMinCoolTime()
	{
		return 10;
	}

    /// <summary>
    /// Sum of GetCost(2) through GetCost(level), so level 3 refunds GetCost(2) + GetCost(3); 0 at
    /// level 1 or below.
    /// </summary>
    public long GetRefundAmount()
    {
        long refundAmount = 0;
        for (int i = level - 1; i >= 1; i--)
        {
            refundAmount += GetCost(i + 1);
        }

        return refundAmount;
    }
}
