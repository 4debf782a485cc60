/*
 * Runs one pooled battle unit from spawn to removal. Init resets per-spawn state, attaches a
 * pooled HP bar and builds stats and skills: heroes take theirs from characterInfo, other units
 * from SetStat. coSpawnEffect then reveals the unit and sets readyToBattle. BattleUpdate is called
 * from outside and runs a state machine: IDLE chooses MOVE, ATTACK or SKILL, and those start a
 * clip and switch to ATTACKING or a casting state. The clip's "attack" frame event calls
 * ProcessAttack or a ProcessSkill method, and the clip's completion returns the unit to IDLE.
 * Skills reach skillQueue through skillReadyEvent or CastSkill, and active effects sit in
 * bulletList, which the stun, stat and damage code query. SetDamage resolves hits and heals; zero
 * HP leads through ProcessDie and coProcessDie to Remove, which returns the GameObject to its
 * pool.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Sysanex;

/// <summary>
/// ProcessAttack is empty in this class, so a normal attack's "attack" frame does nothing unless a
/// derived type overrides it. IsMelee, IsMage and IsRange classify a unit by its runtime type, and
/// that type drives movement, attack range and stat bonuses.
/// </summary>
public class Unit : MonoBehaviour
{
	/// <summary>
	/// Scale the model returns to. Init sets it to 1.2, SetOrgScale replaces it, and coUpdateScale
	/// restores it when its animation ends.
	/// </summary>
	float orgScale = 1f;
	float recoveryDelay = 0.3f;

	/// <summary>
	/// Zero means not yet set. SetEffectScale then fills in (0, 0.5, 0) as the HP bar anchor's
	/// unscaled local position.
	/// </summary>
	Vector3 orgHpBarPos = Vector3.zero;
	/// <summary>
	/// Written by every SetCurPos call. GetCurPos and GetHeadPos can then still answer after this
	/// component has been destroyed.
	/// </summary>
	Vector2 lastPos = Vector2.zero;
	Color orgColor = Color.white;
	/// <summary>
	/// Base tint while a Chilling effect is active; GetOrgColor picks it over orgColor.
	/// </summary>
	Color chillingColor = new Color(0.6039216f, 0.72156864f, 1f);
	/// <summary>
	/// Hit flash colour, overwritten by SetDamagedEffect. The two times split the 0.08 s flash:
	/// about 0.05 s of solid colour, then a 0.03 s fade.
	/// </summary>
	Color damageColor = new Color(1f, 0f, 0f, 1f);
	float damageEffectTime1 = 0.05f;
	float damageEffectTime2 = 0.03f;
	/// <summary>
	/// Every SkillData this unit owns. Each one is ticked in UpdateSkill and has its
	/// skillReadyEvent subscribed until Remove unsubscribes it.
	/// </summary>
	List<SkillData> skillList = new List<SkillData>();
	/// <summary>
	/// Skills that are ready and waiting to be cast, in arrival order. CastSkill refuses to enqueue
	/// a skill that is already queued.
	/// </summary>
	Queue<SkillData> skillQueue = new Queue<SkillData>();
	/// <summary>
	/// Hero-only mirror of queued skills. Each change is pushed to the hero skill UI through
	/// UpdateReadySkillList.
	/// </summary>
	public List<SkillData> readySkillList = new List<SkillData>();
	/// <summary>
	/// Active effect entries added through AddBullet. IsExistEffect and GetEffectValue scan this
	/// list, so stun, chill, haste, shields and damage modifiers all depend on it.
	/// </summary>
	List<BulletInfo> bulletList = new List<BulletInfo>();
	/// <summary>
	/// Ring colour applied by SetShow, and only in Stage games. Elites and bosses get their own
	/// colours in Init.
	/// </summary>
	Color selectRingColor = Color.white;

	public eUnitID unitID;
	public eUnitTeam unitTeam;
	public eUnitPosition unitPosition;
	public eUnitState unitState = eUnitState.IDLE;
	public eUnitLevelType unitLevelType;
	public PoolingObjectInfo poi;
	public Vector2 initPos;
	public UserCharacterInfo characterInfo;

	/// <summary>
	/// Long stats indexed directly by (int)eStatType. SetStat writes four of them: Attack, Stamina,
	/// Defence and MagicDefence. Only non-hero units read this array.
	/// </summary>
	public long[] statLongValue = new long[4];
	/// <summary>
	/// Float stats are stored as percentages at index (int)statType - 4. GetStatFloatValue turns
	/// them into fractions, so a stored 25 reads as 0.25.
	/// </summary>
	public float[] statFloatValue = new float[13];
	/// <summary>
	/// Buff multipliers indexed by (int)statType. Zero means no buff; GetStatBuffFactor explains
	/// how a non-zero value is used.
	/// </summary>
	double[] buffFactorValue = new double[14];

	/// <summary>
	/// Seconds between normal attacks, so lower means faster. GetAttackSpeed recomputes it from
	/// GetBaseAttackSpeed on every call.
	/// </summary>
	float currentAttackSpeed;

	Transform model;
	Transform character;
	protected tk2dSpriteAnimator animator;
	protected tk2dSprite sprite;
	tk2dSprite selectRing;

	/// <summary>
	/// Last state handed to PlayAni. PlayAni compares against it so that repeated per-frame calls
	/// don't restart the same clip.
	/// </summary>
	eUnitState currentPlayState;
	/// <summary>
	/// Battle time gathered since the last attack started or finished. CanNormalAttack compares it
	/// against GetAttackSpeed.
	/// </summary>
	float sumTimeForAttack = 0f;
	/// <summary>
	/// Movement speed in world units per second of battle time, used by DoMove and DoReturn.
	/// </summary>
	float velocity = 0f;
	long maxHP = 0;
	long curHP = 0;
	Unit target;
	Transform hpBarPos;
	HPBar hpBar;
	Transform headEffectContainer;
	Transform bodyEffectContainer;
	/// <summary>
	/// Built once per Init from the current time string plus the GameObject name. GetUnitHashCode
	/// returns it.
	/// </summary>
	int hashCode;
	Color color;
	/// <summary>
	/// Remaining flash time. SetDamagedEffect refills it and DamagedEffect counts it down past
	/// zero.
	/// </summary>
	float damageEffectTime;
	/// <summary>
	/// Skill taken out of skillQueue and being cast. It stays set until SetUseSkill clears it, so
	/// CanUseSkill keeps answering true meanwhile.
	/// </summary>
	SkillData currentSkill;
	/// <summary>
	/// Zero until an ATTACK clip first plays. After that it is the base rate that GetAttackSpeedFps
	/// scales.
	/// </summary>
	float defaultAttackClipFPS;
	/// <summary>
	/// False until coSpawnEffect finishes. BattleUpdate returns at once while it is false, so a
	/// spawning unit neither acts nor dies.
	/// </summary>
	bool readyToBattle = false;
	/// <summary>
	/// Distance within which a melee unit counts its target as reachable. Init changes it for the
	/// prologue and the stage boss.
	/// </summary>
	float defaultAttackRange = 1f;
	/// <summary>
	/// Reference scale. At this body-effect scale the HP bar keeps its unscaled offset and size.
	/// </summary>
	const float ORG_SCALE = 1.2f;
	/// <summary>
	/// Difficulty level computed in SetStat. It feeds every generated enemy stat and, for
	/// WorldMapDungeonBoss, its skill level.
	/// </summary>
	int diffLevel;
	protected BulletInfo bi;
	protected string attackSound;
	public bool debugThis;

	#region Base
	/// <summary>
	/// Units come from a pool, so every field a previous life could have changed is reset here.
	/// Child transforms and the animator must be found before the HP bar is set up. The HP bar must
	/// exist before SetOrgScale and SetHP touch it. For heroes, characterInfo has to be assigned
	/// before this runs, since stats and skills are read from it.
	/// </summary>
	public virtual void Init()
	{
		defaultAttackRange = 1f;
		bi = null;
		selectRingColor = Color.white;
		readyToBattle = false;
		skillList.Clear();
		skillQueue.Clear();
		readySkillList.Clear();
		currentSkill = null;
		defaultAttackClipFPS = 0f;
		bulletList.Clear();
		attackSound = string.Empty;

		// Two spawns get different codes only as far as Util.Now() or the GameObject name differ.
		hashCode = (Util.Now() + name).GetHashCode();	

		model = transform.Find("Model");
		character = model.Find("Character");

		animator = character.gameObject.GetComponent<tk2dSpriteAnimator>();
		// Routes the clip's frame events and clip completion into this unit's combat flow.
		animator.AnimationEventTriggered = new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int>(AnimationEventDelegate);
		animator.AnimationCompleted = new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(AnimationCompleteDelegate);
		sprite = character.gameObject.GetComponent<tk2dSprite>();

		hpBarPos = transform.Find("HPBarPos");
		headEffectContainer = transform.Find("HeadEffectContainer");
		bodyEffectContainer = transform.Find("BodyEffectContainer");
		selectRing = transform.Find("SelectRing").GetComponent<tk2dSprite>();

		animator.ClipFps = 10f;
		velocity = 9f;

		orgScale = 1.2f;
		// A pooled HP bar is taken for each spawn and parented under the battle UI. Remove hides
		// it and calls its Remove.
		PoolingObjectInfo pi = SingletonMono<PoolingManager>.Instance.GetPoolingObject(eGamePrefabType.UI, "HPBar");
		pi.go.transform.SetParent(SingletonMono_Destroyable<UIManager>.Instance.battleUI_UnitContainer.transform);
		pi.go.transform.position = Vector3.zero;
		pi.go.transform.localScale = Vector3.one;

		hpBar = pi.go.GetComponent<HPBar>();
		hpBar.Init(pi, this);
		
		// The ring starts hidden and is switched on below for the selected hero, for elites and
		// for bosses.
		ShowSelected(false);

		// Heroes and other allies skip SetStat because their stats come from characterInfo; only
		// the prologue changes their reach.
		if (IsAlly())
		{
			SetOrgScale(orgScale);
			currentAttackSpeed = GetBaseAttackSpeed();

			if (SingletonMono_Destroyable<HeroUI>.Instance.GetSelectedHero() == characterInfo)
			{	
				ShowSelected(true);
			}

			if (!Singleton<DataManager>.Instance.userData.IsFinishedShowPrologue())
			{
				if (SingletonMono_Destroyable<GameManager>.Instance.GetProlougeStep() == 1)
				{
					defaultAttackRange = 1.5f;
				}
				else
				{
					defaultAttackRange = 2f;
				}
			}
		}
		else
		{
			// Enemies build their stats from the stage before SetSkillList runs, because a
			// WorldMapDungeonBoss's skill level depends on the diffLevel that SetStat computes.
			SetOrgScale(orgScale);
			SetStat();

			// Random interval between 2.5 and 3.5 seconds. GetAttackSpeed overwrites the field
			// whenever it is asked for the interval.
			currentAttackSpeed = UnityEngine.Random.Range(2.5f, 3.5f);

			switch (unitLevelType)
			{
				case eUnitLevelType.Elite:
					ShowSelected(true);
					selectRingColor = Util.ToColor(255, 109, 109);
					break;

				case eUnitLevelType.StageBoss:
				case eUnitLevelType.DungeonBoss:
				case eUnitLevelType.InfinityDungeonBoss:
					ShowSelected(true);
					selectRingColor = Color.red;
					break;
			}

			if (!Singleton<DataManager>.Instance.userData.IsFinishedShowPrologue())
			{
				if (unitID == SingletonMono_Destroyable<UnitManager>.Instance.GetProlougeBoss())
				{
					defaultAttackRange = 2f;
				}
				else
				{
					defaultAttackRange = 1.5f;
				}
			}
			else
			{
				// Outside the prologue, the stage boss (index 0) gets a 1.5 reach instead of 1.
				if (SingletonMono_Destroyable<UnitManager>.Instance.GetStageBoss(0) == unitID)
				{
					defaultAttackRange = 1.5f;
				}
			}
		}

		SetSkillList();

		// Stamina serves as max HP, so stats must already be in place here.
		maxHP = curHP = GetStatLongValue(eStatType.Stamina);
		SetHP(maxHP);
		SetTarget(null);
		damageEffectTime = 0f;

		SetCurState(eUnitState.IDLE);
		PlayAni(eUnitState.IDLE);
		animator.Resume();

		// The unit starts invisible at initPos, in IDLE, and is flipped if it is an enemy.
		// coSpawnEffect makes it visible.
		SetShow(false);
		SetCurPos(initPos);
		SetInitFlip();

		StartCoroutine(coSpawnEffect());
	}
	/// <summary>
	/// Spawns are staggered by position: the first wait is GetTime(0.07 / game speed) multiplied by
	/// the numeric value of unitPosition, so position 0 appears at once and later positions follow
	/// in order. A smoke puff then plays for 0.35 s divided by game speed and goes back to the
	/// pool. Only after that is the unit shown and marked ready.
	/// </summary>
	IEnumerator coSpawnEffect()
	{
		yield return new WaitForSeconds(SingletonMono_Destroyable<GameManager>.Instance.GetTime(0.07f / SingletonMono_Destroyable<GameManager>.Instance.GetGameSpeed()) * (int)unitPosition);

		PoolingObjectInfo pi = SingletonMono<PoolingManager>.Instance.GetPoolingObject(eGamePrefabType.Effect, "CFX3_Hit_SmokePuff");
		pi.go.transform.SetParent(GetEffectContainer(eEffectContainerType.Body));
		pi.go.transform.localPosition = Vector3.zero;
		pi.go.transform.localScale = Vector3.one;

		yield return new WaitForSeconds(0.35f / SingletonMono_Destroyable<GameManager>.Instance.GetGameSpeed());
		SingletonMono<PoolingManager>.Instance.ReturnInPooling(pi);

		SetShow(true);
		readyToBattle = true;

		yield return null;
	}

	/// <summary>
	/// Order matters here. Death is checked first. The HP bar, skill timers and hit flash keep
	/// updating while the unit is stunned. A stunned unit returns before the state switch and the
	/// timer line, so it also gathers no attack time. ATTACKING and the casting states have no case
	/// in the switch; the animation callbacks move the unit out of them.
	/// </summary>
	public void BattleUpdate()
	{
		if (readyToBattle == false)
		{
			return;
		}

		if (CheckDie())
		{
			return;
		}

		hpBar.BattleUpdate();
		UpdateSkill();
		DamagedEffect();

		if (IsStunNow())
		{
			return;
		}

		switch (unitState)
		{
			case eUnitState.IDLE:
				DoIdle();
				break;
			case eUnitState.MOVE:
				DoMove();
				break;
			case eUnitState.RETURN:
				DoReturn();
				break;
			case eUnitState.ATTACK:
				DoAttack();
				break;
			case eUnitState.SKILL:
				DoUseSkill();
				break;
		}

		sumTimeForAttack += SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true);
	}
	/// <summary>
	/// The stage boss picks a new random target on every idle frame. When the attack timer isn't
	/// ready, a queued skill is pulled into currentSkill. A melee unit with no skill, or with an
	/// ActiveStand skill, walks back to initPos while it waits. Once it can act, a melee unit with
	/// any other non-debuff skill casts where it stands. A melee unit with no skill or an
	/// ActiveDebuff skill moves toward the target and decides in DoMove. A ranged unit never moves.
	/// </summary>
	void DoIdle()
	{
		if (SingletonMono_Destroyable<UnitManager>.Instance.GetStageBoss(0) == unitID)
		{
			SetTarget(GetEnemy());
		}

		PlayAni(eUnitState.IDLE);

		if (!CanNormalAttack())
		{
			if (skillQueue.Count > 0 && currentSkill == null)
			{
				currentSkill = skillQueue.Dequeue();
			}

			if (IsMelee())
			{
				if (currentSkill == null)
				{
					if (IsInitPos() == false)
					{
						SetCurState(eUnitState.RETURN);
						return;
					}
				}
				else
				{
					if (currentSkill.GetSkillType() == eSkillType.ActiveStand)
					{
						if (IsInitPos() == false)
						{
							SetCurState(eUnitState.RETURN);
							return;
						}
					}
				}
			}
		}

		// Without any enemy to fight, a melee unit heads home and the others simply stay idle.
		if (IsTargetIsNull(true))
		{
			if (IsMelee())
			{
				if (IsInitPos() == false)
				{
					SetCurState(eUnitState.RETURN);
				}
			}
			return;
		}

		if (CanAttack() == false)
		{
			return;
		}
		if (IsMelee())
		{
			if (currentSkill != null && currentSkill.GetSkillType() != eSkillType.None && currentSkill.GetSkillType() != eSkillType.ActiveDebuff)
			{
				SetCurState(eUnitState.SKILL);
			}
			else
			{
				SetCurState(eUnitState.MOVE);
			}
		}
		else
		{
			if (CanUseSkill())
			{
				SetCurState(eUnitState.SKILL);
			}
			else
			{	
				SetCurState(eUnitState.ATTACK);
			}
		}
	}
	/// <summary>
	/// Moves in a straight line toward the target until IsTargetInAttackRange holds. For example,
	/// at velocity 9 and 0.016 s of delta time each step covers 0.144 units. In range, a pending
	/// skill wins over a normal attack. A lost target with no replacement sends the unit back with
	/// RETURN.
	/// </summary>
	void DoMove()
	{
		if (IsTargetIsNull(true))
		{
			SetCurState(eUnitState.RETURN);
			return;
		}

		if (IsTargetInAttackRange())
		{
			if (CanUseSkill())
			{
				SetCurState(eUnitState.SKILL);
			}
			else
			{
				SetCurState(eUnitState.ATTACK);
			}
		}
		else
		{
			Vector2 dir = (GetTarget().GetCurPos() - GetCurPos()).normalized;
			var newPos = GetCurPos() + dir * velocity * SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true);
			SetCurPos(newPos);
		}
	}
	/// <summary>
	/// Each step covers velocity × delta toward initPos. If the step would overshoot, the direction
	/// from the new point back to initPos flips, and a dot below -0.9 snaps the unit onto initPos.
	/// For example, 0.1 units away with a 0.144 step would land 0.044 units past it; the dot is -1,
	/// so the unit snaps. The IsInitPos check also catches an exact arrival.
	/// </summary>
	void DoReturn()
	{
		PlayAni(eUnitState.IDLE);

		var dirToInitPos = (initPos - GetCurPos()).normalized;
		var newPos = GetCurPos() + dirToInitPos * velocity * SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true);

		var dirToInitPos2 = (initPos - newPos).normalized;
		var dot = Vector2.Dot(dirToInitPos, dirToInitPos2);
		if (dot < -0.9f)
		{
			SetCurPos(initPos);
			SetCurState(eUnitState.IDLE);
		}
		else
		{
			SetCurPos(newPos);
		}

		if (IsInitPos())
		{
			SetCurState(eUnitState.IDLE);
		}
	}
	/// <summary>
	/// Resets the timer and enters ATTACKING, which BattleUpdate's switch ignores.
	/// AnimationCompleteDelegate leads from there back to IDLE through OnFinishAttack.
	/// </summary>
	void DoAttack()
	{
		if (CanAttack() == false)
		{
			SetCurState(eUnitState.IDLE);
			return;
		}

		if (IsTargetIsNull(true))
		{
			SetCurState(eUnitState.IDLE);
			return;
		}

		sumTimeForAttack = 0f;
		SetCurState(eUnitState.ATTACKING);
		PlayAni(eUnitState.ATTACK);
	}
	/// <summary>
	/// When currentSkill is null, CanUseSkill being true means skillQueue holds at least one skill,
	/// so the Dequeue can't run on an empty queue. The skill's casting state (CASTING_SKILL1 to 3)
	/// lets AnimationEventDelegate route the clip's hit frame to the matching ProcessSkill method.
	/// </summary>
	void DoUseSkill()
	{
		if (CanAttack() == false)
		{
			SetCurState(eUnitState.IDLE);
			return;
		}

		if (CanUseSkill())
		{
			if (currentSkill == null)
            {
				currentSkill = skillQueue.Dequeue();
			}

			SetCurState(currentSkill.GetCastingSkillState());
			PlayAni(currentSkill.GetSkillState());
		}
	}
	#endregion

	#region Util
	/// <summary>
	/// Returns true when there is nothing to fight. With searchTargetIsNull true, a missing or dead
	/// target is replaced through GetEnemy, and the answer is true only if no replacement was
	/// found. With false, a dead target is cleared and a missing one is just reported.
	/// </summary>
	public bool IsTargetIsNull(bool searchTargetIsNull = false)
	{
		if (GetTarget() == null)
		{
			if (searchTargetIsNull)
			{
				SetTarget(GetEnemy());
				if (GetTarget() == null)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			return true;
		}
		if (GetTarget().IsDead())
		{
			if (searchTargetIsNull)
			{
				SetTarget(GetEnemy());
				if (GetTarget() == null)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				SetTarget(null);
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// A pending skill bypasses the attack timer, so skills can start before the normal attack
	/// interval has passed.
	/// </summary>
	bool CanAttack()
	{
		if (CanUseSkill())
		{
			return true;
		}
		return CanNormalAttack();
	}
	bool CanNormalAttack()
	{
		// For example, with a 1.5 s interval the unit can attack once at least 1.5 s of battle
		// time have gathered.
		if (sumTimeForAttack >= GetAttackSpeed())
		{
			return true;
		}
		return false;
	}
	SkillData GetCurrentSkill()
	{
		return skillQueue.ToArray()[0];
	}
	bool IsInitPos()
	{
		// Unity's Vector2 equality is approximate, so tiny float drift still counts as home.
		// DoReturn relies on snapping to initPos to make this test pass.
		return initPos == GetCurPos();
	}
	bool IsTargetInAttackRange()
	{
		if (GetTarget() == null)
		{
			return false;
		}
		// Non-melee units count any target as in range, which is why DoIdle sends them straight to
		// ATTACK or SKILL.
		if (IsMelee() == false)
		{
			return true;
		}
		if (Vector2.Distance(this.GetCurPos(), GetTarget().GetCurPos()) <= defaultAttackRange)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The prologue boss and the three dungeon boss types are immune to stun. For other units the
	/// animator is paused while a Stun effect is present and resumed on every frame without one.
	/// </summary>
	bool IsStunNow()
    {
		if (unitID == SingletonMono_Destroyable<UnitManager>.Instance.GetProlougeBoss())
		{
			return false;
		}
		if (unitLevelType == eUnitLevelType.WorldMapDungeonBoss)
		{
			return false;
		}
		if (unitLevelType == eUnitLevelType.DungeonBoss)
		{
			return false;
		}
		if (unitLevelType == eUnitLevelType.InfinityDungeonBoss)
		{
			return false;
		}

		if (IsExistEffect(eSkillEffectType.Stun))
		{
			animator.Pause();
			return true;
		}
		animator.Resume();
		return false;
	}

	/// <summary>
	/// Each skill's own BattleUpdate is ticked here. The path into the cast queue is the
	/// skillReadyEvent subscribed to Skill_skillReadyEvent.
	/// </summary>
	void UpdateSkill()
	{
		for (int i = 0; i < skillList.Count; i++)
		{
			SkillData skillData = skillList[i];
			skillData.BattleUpdate();
		}
	}
	/// <summary>
	/// This fires on every frame at zero HP. ProcessDie ignores repeat calls once the state is DIE
	/// or DEAD, so only one death coroutine runs.
	/// </summary>
	bool CheckDie()
	{
		if (curHP <= 0)
		{
			ProcessDie(true);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Skips the death animation and rewards, and removes the unit at once.
	/// </summary>
	public void ProcessDieImmediately()
	{
		StopAllCoroutines();
		SetCurState(eUnitState.DEAD);
		SetShow(false);
		Remove();
	}
	/// <summary>
	/// During the prologue, the Darkwizard's death hands control to GameManager.FinishProlouge. In
	/// that case the unit stays in DIE and neither the fade, the reward nor Remove runs here.
	/// </summary>
	public void ProcessDie(bool doReward = true)
	{
		if (GetCurState() == eUnitState.DIE || GetCurState() == eUnitState.DEAD)
		{
			return;
		}

		SetCurState(eUnitState.DIE);
		if (Singleton<DataManager>.Instance.userData.IsFinishedShowPrologue() == false)
		{
			if (unitID == eUnitID.Darkwizard)
			{
				SingletonMono_Destroyable<GameManager>.Instance.FinishProlouge();
				return;
			}
		}

		StartCoroutine(coProcessDie(doReward));
	}
	/// <summary>
	/// The death runs in three timed phases, each held back while the game is paused. First, over
	/// 0.3 s of battle time, the unit sits offset on x by 0.07 × (1 - curve). Second, with the HP
	/// bar, ring and this unit's bullets removed, alpha fades as 1 - curve over 0.5 s divided by
	/// game speed. Third comes a 0.2 s wait, then DEAD, hiding, an optional reward and Remove. Each
	/// loop can end with an exact == test because Mathf.Clamp returns exactly playTime at the cap.
	/// </summary>
	IEnumerator coProcessDie(bool doReward)
	{
		var tempPos = GetCurPos();
		float forcePower = 0.07f;
		float playTime = 0.3f;
		float sumTime = 0f;
		bool inverse = false;
		while (true)
		{
			if (SingletonMono_Destroyable<GameManager>.Instance.IsPause())
			{
				yield return null;
				continue;
			}
			// Frames with zero delta make no progress, so the knockback doesn't jump ahead.
			if (SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true) > 0f)
			{
				sumTime = Mathf.Clamp(sumTime + SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true), 0f, playTime);

				float scale = 1f - SingletonMono_Destroyable<UnitManager>.Instance.curveForScale.Evaluate(sumTime / playTime);
				if (inverse)
				{
					SetCurPos(tempPos + new Vector2(scale * -(forcePower), 0f));
				}
				else
				{
					SetCurPos(tempPos + new Vector2(scale * (forcePower), 0f));
				}
			}

			yield return null;

			if (sumTime == playTime)
			{
				break;
			}
		}

		hpBar.SetSow(false);
		ShowSelected(false);
		SingletonMono_Destroyable<BulletManager>.Instance.RemoveBullet(this);

		playTime = 0.5f / SingletonMono_Destroyable<GameManager>.Instance.GetGameSpeed();
		sumTime = 0;
		while (true)
		{
			if (SingletonMono_Destroyable<GameManager>.Instance.IsPause())
			{
				yield return null;
				continue;
			}
			sumTime = Mathf.Clamp(sumTime + SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true), 0f, playTime);
			float a = 1f - SingletonMono_Destroyable<UnitManager>.Instance.curveForScale.Evaluate(sumTime / playTime);
			sprite.color = new Color(orgColor.r, orgColor.g, orgColor.b, a);
			inverse = !inverse;

			yield return null;

			if (sumTime == playTime)
			{
				break;
			}
		}

		yield return new WaitForSeconds(0.2f / SingletonMono_Destroyable<GameManager>.Instance.GetGameSpeed());
		while (SingletonMono_Destroyable<GameManager>.Instance.IsPause())
        {
			yield return null;
        }
		SetCurState(eUnitState.DEAD);
		SetShow(false);

		if (doReward)
		{
			DoReward();
		}

		Remove();
	}
	/// <summary>
	/// Rewards are paid only after the prologue, only for non-hero units, and only in Stage games.
	/// </summary>
	void DoReward()
	{
		if (Singleton<DataManager>.Instance.userData.IsFinishedShowPrologue() == false)
		{
			return;
		}

		if (IsHero())
		{
			return;
		}
		if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() != eGameType.Stage)
		{
			return;
		}

		DoDropItem();
		DoRewardSilver();
	}
	void DoDropItem()
	{
		// The item drops when a random draw lands at or below the user's drop rate; a rate of 0.3
		// drops an item about 30% of the time.
		if (Singleton<DataManager>.Instance.userData.GetItemDropRate() < UnityEngine.Random.Range(0f, 1f))
		{
			return;
		}
		SingletonMono_Destroyable<InventoryManager>.Instance.AddItem(Singleton<ItemData>.Instance.GetRandomItem());
	}
	void DoRewardSilver()
	{
		float artifactValue = Singleton<DataManager>.Instance.userData.userArtifactData.GetAbilityValue(eArtifactAbilityType.SilverDropRateIncrease);

		// Silver is 2·log base 1.3 of the stage, rounded up, then raised by the artifact bonus and
		// the guild bonus, each rounded up. For example, stage 10 gives ceil(17.55) = 18; a 0.5
		// artifact bonus makes it 27; a 0.1 guild bonus makes it 30. Stage 1 gives log 0, so no
		// silver.
		int stageReward = Mathf.CeilToInt(2 * Mathf.Log(SingletonMono_Destroyable<GameManager>.Instance.GetCurrentStage(), 1.3f));
		stageReward = Mathf.CeilToInt(stageReward + stageReward * artifactValue);
		stageReward = Mathf.CeilToInt(stageReward + stageReward * Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.GetStageSilverGain());

		// With performance option 0, or with no silver item in the asset UI, the amount is
		// credited directly. Otherwise the amount is handed to a flying asset effect.
		if (GameOption.GetOptionValue(eOptionType.GamePerformance) == 0)
		{
			Singleton<DataManager>.Instance.UpdateAsset(eAssetType.Silver, stageReward);
		}
		else
		{
			AssetItem assetItem = SingletonMono_Destroyable<AssetUI>.Instance.GetAssetItem(eAssetType.Silver);

			if (assetItem == null)
			{
				Singleton<DataManager>.Instance.UpdateAsset(eAssetType.Silver, stageReward);
			}
			else
			{
				PoolingObjectInfo pi = SingletonMono<PoolingManager>.Instance.GetPoolingObject(eGamePrefabType.UI, "GettingAssetEffect");
				GettingAssetEffect gettingAssetEffect = pi.go.GetComponent<GettingAssetEffect>();
				gettingAssetEffect.StartAni(pi, eAssetType.Silver, stageReward);

				pi.go.transform.SetParent(SingletonMono_Destroyable<UIManager>.Instance.uiEffectContainer.transform);
				// Converts the unit's world position to screen space with the main camera, then
				// back into world space with the UI camera, so the effect starts over the unit on
				// the UI layer.
				Vector3 from = SingletonMono_Destroyable<UIManager>.Instance.uiCamera.ScreenToWorldPoint(SingletonMono_Destroyable<UIManager>.Instance.mainCamera.WorldToScreenPoint(this.GetCurPos()));
				pi.go.transform.position = from;
				pi.go.transform.localScale = Vector3.one;
			}
		}
	}
	/// <summary>
	/// Every skillReadyEvent subscription is removed before leaving. Hero SkillData objects belong
	/// to characterInfo, so without this they would keep calling into a removed unit. Destroy(this)
	/// removes only this component; the GameObject itself goes back to the pool through poi.
	/// </summary>
	public void Remove()
	{
		hpBar.SetSow(false);
		hpBar.Remove();
		
		SingletonMono_Destroyable<BulletManager>.Instance.RemoveBullet(this);
		SingletonMono_Destroyable<UnitManager>.Instance.RemoveUnit(this);
		ClearReadySkill();

		for (int i = 0; i < skillList.Count; i++)
		{
			SkillData skillData = skillList[i];
			skillData.skillReadyEvent -= Skill_skillReadyEvent;
		}
		characterInfo = null;

		StopAllCoroutines();
		CancelInvoke();
		
		Destroy(this);
		SingletonMono<PoolingManager>.Instance.ReturnInPooling(poi);
	}
	/// <summary>
	/// Hides by making the sprite and ring transparent rather than deactivating the object, so the
	/// GameObject stays active. The HP bar follows the same flag.
	/// </summary>
	public void SetShow(bool show)
	{
		if (show)
		{
			sprite.color = Color.white;
			if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.Stage)
			{
				selectRing.color = selectRingColor;
			}
		}
		else
		{
			sprite.color = Color.clear;
			selectRing.color = Color.clear;
		}
		hpBar.SetSow(show);
	}

	public void SetSelectRingColor(Color color)
    {
		selectRing.color = color;
    }
	void SetPause(float duration)
	{
		PauseAni();
		SetCurState(eUnitState.PAUSE);
	}
	public void SetUserNickname(string nickname)
	{
		hpBar.SetUserNickName(nickname);
	}
	/// <summary>
	/// Stage boss (index 0) targets are random; every other unit goes for its nearest enemy.
	/// </summary>
	Unit GetEnemy()
	{
		if (SingletonMono_Destroyable<UnitManager>.Instance.GetStageBoss(0) == unitID)
		{
			return SingletonMono_Destroyable<UnitManager>.Instance.GetRandomEnemy(this);
		}
		return SingletonMono_Destroyable<UnitManager>.Instance.GetNearestEnemy(this);
	}
	#endregion

	#region Animation
	/// <summary>
	/// Returns early when the state equals the last one played, so calling it every frame is cheap.
	/// The clip name is unitID plus "Idle" or "AttackSE", and the three skill states share the
	/// attack clip. DIE and DEAD leave the animator untouched. While unitState is SKILL3, the state
	/// is recorded but no clip is started.
	/// </summary>
	void PlayAni(eUnitState state)
	{
		if (currentPlayState == state)
		{
			return;
		}

		string strAni = string.Empty;
		switch (state)
		{
			case eUnitState.IDLE:
				strAni = string.Format("{0}Idle", unitID);
				break;

			case eUnitState.WAIT:
				strAni = string.Format("{0}Idle", unitID);
				break;

			case eUnitState.ATTACK:
			case eUnitState.SKILL1:
			case eUnitState.SKILL2:
			case eUnitState.SKILL3:
				strAni = string.Format("{0}AttackSE", unitID);
				break;

			case eUnitState.DIE:
				return;

			case eUnitState.DEAD:
				return;
		}

		currentPlayState = state;
		if (unitState != eUnitState.SKILL3)
		{
			animator.Play(strAni);
			// The first ATTACK clip played fixes the base fps. From then on every clip this method
			// starts, idle included, runs at GetAttackSpeedFps.
			if (defaultAttackClipFPS == 0)
			{
				if (currentPlayState == eUnitState.ATTACK)
				{
					defaultAttackClipFPS = animator.ClipFps;
				}
			}
			if (defaultAttackClipFPS > 0)
			{
				animator.ClipFps = GetAttackSpeedFps();
			}
		}
	}
	float GetAttackSpeedFps()
	{
		// The base fps is raised by up to 200% as the attack interval drops below 3 s. For
		// example, base 10 with a 2 s interval gives 10 + 10 × 0.5 = 15 fps; an interval of 3 s or
		// more leaves it at 10.
		return defaultAttackClipFPS + defaultAttackClipFPS * Mathf.Clamp((3f - GetAttackSpeed()) / 2f, 0f, 2f);
	}
	void ResumeAni()
	{
		animator.Resume();
	}
	void PauseAni()
	{
		animator.Pause();
	}
	#endregion

	#region FuncAfterAnimation
	protected virtual void ProcessAttack()
	{

	}
	/// <summary>
	/// Each of the three casting hooks hands the held skill to SkillData.SetAndUseSkill with this
	/// unit as caster. A null currentSkill makes the hit frame do nothing.
	/// </summary>
	protected virtual void ProcessSkill1()
	{
		if (currentSkill == null)
		{
			return;
		}
		currentSkill.SetAndUseSkill(this);
	}
	protected virtual void ProcessSkill2()
	{
		if (currentSkill == null)
		{
			return;
		}
		currentSkill.SetAndUseSkill(this);
	}
	protected virtual void ProcessSkill3()
	{
		if (currentSkill == null)
		{
			return;
		}
		currentSkill.SetAndUseSkill(this);
	}
	public long GetAttack()
	{
		return Util.ToLong(GetStatLongValue(eStatType.Attack));
	}
	/// <summary>
	/// Central hit and heal resolver. Physics and magic damage go through invincibility,
	/// battle-time scaling and then either the HP-steal path or the evade, defence, crit and cap
	/// pipeline. Heal raises HP. Any other damage type skips to the combat text. orgDamage keeps
	/// the incoming amount for the 5% floors. Early returns, such as immunity or zero damage, show
	/// no combat text.
	/// </summary>
	public void SetDamage(Unit attacker, eDamageType damageType, long damage, eSkillEffectType skillEffectType = eSkillEffectType.None, float skillEffectValue = 0f, float ignoreArmorRate = 1f, float fixedDamageRate = 0f)
	{
		// Heals and drains also pass an attacker, so a dead source can neither hurt nor heal.
		if (attacker == null)
		{
			return;
		}
		if (attacker.IsDead())
		{
			return;
		}

		long orgDamage = damage;
		var combatTextType = eCombatTextType.NormalDamage;
		if (damageType == eDamageType.PhysicsDamage || damageType == eDamageType.MagicDamage)
		{
			// The prologue boss's attacks ignore every invincibility effect.
			if (attacker.unitID != SingletonMono_Destroyable<UnitManager>.Instance.GetProlougeBoss())
			{
				if (IsExistEffect(eSkillEffectType.InvincibleAll))
				{
					return;
				}
				if (damageType == eDamageType.PhysicsDamage && IsExistEffect(eSkillEffectType.InvinciblePhysics))
				{
					return;
				}
				if (damageType == eDamageType.MagicDamage && IsExistEffect(eSkillEffectType.InvincibleMagic))
				{
					return;
				}
			}
			
			// Enemy damage grows with battle time. In Dungeon, after 30 s it is scaled by time/30,
			// so 45 s gives 1.5×. WorldMapDungeon also adds 10% for each missing party member,
			// with at least 10%: 5 members and 3 alive gives +20%. On Stage this applies only on
			// every 500th stage.
			if (attacker.IsEnemy())
			{
				if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.Dungeon)
				{
					float playTime = SingletonMono_Destroyable<GameManager>.Instance.GameSumTimeForBattle();
					if (damage > 0 && playTime > 30f)
					{
						damage = Util.ToLong(damage * playTime / 30f);
					}
				}
				else if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.WorldMapDungeon)
				{
					float playTime = SingletonMono_Destroyable<GameManager>.Instance.GameSumTimeForBattle();
					if (damage > 0 && playTime > 30f)
					{
						damage = Util.ToLong(damage * (playTime / 30f));
					}
					damage += Util.ToLong(damage * (Mathf.Clamp(SingletonMono_Destroyable<GameManager>.Instance.GetTotalMemberCount() - SingletonMono_Destroyable<UnitManager>.Instance.GetAliveUnitCount(eUnitTeam.Ally), 1, SingletonMono_Destroyable<GameManager>.Instance.GetTotalMemberCount()) * 0.1f));
				}
				else if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.Stage)
				{
					if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentStage() % 500 == 0)
					{
						float playTime = SingletonMono_Destroyable<GameManager>.Instance.GameSumTimeForBattle();
						if (damage > 0 && playTime > 30f)
						{
							damage = Util.ToLong(damage * (playTime / 30f));
						}
					}
				}
			}
			// In these competitive modes, any attacker's damage is multiplied by time/60 once a
			// battle passes 120 s, so it jumps to about 2× at that point.
			if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.PvP
				|| SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.GuildHeadHeroBattle
				|| SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.GuildEliteBattle
				|| SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.TestMatch
				|| SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.InfinityDungeon)
			{
				float playTime = SingletonMono_Destroyable<GameManager>.Instance.GameSumTimeForBattle();
				if (damage > 0 && playTime > 120f)
				{
					damage = Util.ToLong(damage * (playTime / 60f));
				}
			}

			// HP steal skips evade, defence and crit. It takes skillEffectValue of this unit's max
			// HP, capped at the same fraction of the attacker's max HP, at least 1 and at most
			// curHP. For example, max HPs of 1000 and 500 with a value of 0.1 steal 50. The
			// attacker is then healed by the stolen amount.
			if (skillEffectType == eSkillEffectType.HPSteel)
			{
				long stealingHP = Util.ToLong(this.GetMaxHP() * skillEffectValue);
				if (stealingHP > attacker.GetMaxHP() * skillEffectValue)
				{
					stealingHP = Util.ToLong(attacker.GetMaxHP() * skillEffectValue);
				}
				if (stealingHP < 1)
				{
					stealingHP = 1;
				}
				if (curHP - stealingHP < 1)
				{
					stealingHP = curHP;
				}
				if (stealingHP == 0)
				{
					return;
				}
				curHP = Util.ToLong(Mathf.Clamp(curHP - stealingHP, 0, GetMaxHP()));
				attacker.SetDamage(attacker, eDamageType.Heal, stealingHP);

				if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.GuildHeadHeroBattle
					|| SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.GuildEliteBattle)
				{
					if (attacker.IsAlly())
					{
						SingletonMono_Destroyable<DPSManager>.Instance.AddDamage(SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType(), attacker.characterInfo, damageType, damage);
					}
				}
				else if (attacker.IsMine())
				{
					SingletonMono_Destroyable<DPSManager>.Instance.AddDamage(SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType(), attacker.characterInfo, damageType, damage);
				}
				SetDamagedEffect(eColor.Red);
				hpBar.UpdateHPBar();
			}
			else
			{
				bool evaded = false;

				// An area accuracy-reduction effect is rolled first, then the stat-based evade.
				// The prologue boss's attacks are never evaded.
				float effectValue = SingletonMono_Destroyable<BulletManager>.Instance.GetEffectAreaValue(this, eSkillEffectType.AllDamageHitRateReduce);
				if (effectValue > UnityEngine.Random.Range(0f, 1f))
				{
					evaded = true;
				}

				if (!evaded)
				{
					evaded = this.CanEvade(attacker);
				}

				if (attacker.unitID == SingletonMono_Destroyable<UnitManager>.Instance.GetProlougeBoss())
				{
					evaded = false;
				}

				if (evaded == false)
				{
					// Non-positive damage still counts as 1 before any bonuses are applied.
					if (damage < 1)
					{
						damage = 1;
					}

					// 무기류 강화 적용
					if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.Stage && attacker.GetTeam() == eUnitTeam.Ally)
					{
						// The artifact bonus type comes from the job of this unit, the one being
						// hit, and is applied before defence. For example, 1000 damage with a 0.2
						// bonus becomes 1200.
						var unitJob = Util.GetUnitJob(this.unitID);
						float artifactValue = 0f;
						switch(unitJob)
						{
							case eUnitJob.Assassin:
							case eUnitJob.WarriorDelaer:
							case eUnitJob.WarriorTanker:
							case eUnitJob.Knight:
								artifactValue = Singleton<DataManager>.Instance.userData.userArtifactData.GetAbilityValue(eArtifactAbilityType.MeleeAttackIncrease);
								break;

							case eUnitJob.Range:
								artifactValue = Singleton<DataManager>.Instance.userData.userArtifactData.GetAbilityValue(eArtifactAbilityType.RangeAttackIncrease);
								break;

							case eUnitJob.Mage:
							case eUnitJob.DarkMage:
							case eUnitJob.Healer:
							case eUnitJob.Buffer:
								artifactValue = Singleton<DataManager>.Instance.userData.userArtifactData.GetAbilityValue(eArtifactAbilityType.MageAttackIncrease);
								break;
						}
						damage = Util.ToLong(damage + (damage * artifactValue));
					}

					long fixedDamage = 0;
					// Fixed damage is a fraction of current HP taken before any reduction and
					// added after all caps. For example, 10000 HP at 0.05 gives 500, or 150 in a
					// dungeon after the 0.3 cut.
					if (fixedDamageRate > 0f)
                    {
						if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.WorldMapDungeon || SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.Dungeon)
                        {
							fixedDamageRate = fixedDamageRate * 0.3f;
                        }
						fixedDamage = Util.ToLong(GetCurHP() * fixedDamageRate);
					}

					// A value below 1 becomes the share of defence that still counts. For example,
					// 0.3 ignores 30% and applies 0.7 of defence; the default of 1 applies all of
					// it.
					if (ignoreArmorRate < 1f)
					{
						ignoreArmorRate = 1f - ignoreArmorRate;
					}

					// 일반 / 마크 뎀지별 공격력, 방어력 계산
					if (damageType == eDamageType.PhysicsDamage)
					{
						// For example, 500 damage against 200 defence at a 0.7 rate leaves 500 -
						// 140 = 360.
						damage = Util.ToLong(damage - this.GetStatLongValue(eStatType.Defence) * ignoreArmorRate);
					}
					else
					{
						damage = Util.ToLong(damage - this.GetStatLongValue(eStatType.MagicDefence) * ignoreArmorRate);
					}
					if (damage < 1)
					{
						damage = 1;
					}

					// 데미지 감소 스킬 적용
					float reduceDamageRate = GetEffectValue(eSkillEffectType.ReduceDamage) * 0.01f;
					if (reduceDamageRate > 0f)
					{
						damage = Util.ToLong(damage - damage * reduceDamageRate);
						if (damage < 1)
						{
							damage = 1;
						}
					}

					// 데미지 감소 스킬 적용(공격자에게 붙은 스킬에 대한 처리, 상대 bullet 사용)
					float attackDamageReduce = attacker.GetEffectValue(eSkillEffectType.AttackDamageReduce);
					if (attackDamageReduce > 0f)
					{
						damage = Util.ToLong(damage - damage * attackDamageReduce);
						if (damage < 1)
						{
							damage = 1;
						}
					}

					// 기간틱 스킬 적용
					float giantic = GetEffectValue(eSkillEffectType.Gigantic);
					damage = Util.ToLong(damage - damage * giantic);
					if (damage < 1)
					{
						damage = 1;
					}

					// 최소 데미지 보장 (원래 데미지의 5%)
					if (damage < Util.ToLong(orgDamage * 0.05f))
					{
						damage = Util.ToLong(orgDamage * 0.05f);
					}

					// Crit chance is the attacker's Critical stat plus its RageOfBlood and
					// HitCritical effects. After the prologue it is reduced by this unit's clamped
					// Tough stat, raised by the attacker's Gigantic and lowered by
					// ToughRateReduce. A crit adds (2 + CriticalDamage) × damage, so 100 damage
					// with 0.5 CriticalDamage becomes 350. No crits happen during the prologue.
					var rOfB = attacker.GetEffectValue(eSkillEffectType.RageOfBlood);
					var increaseCritical = attacker.GetEffectValue(eSkillEffectType.HitCritical);
					var castingCritical = attacker.GetStatFloatValue(eStatType.Critical) + rOfB + increaseCritical;
					if (Singleton<DataManager>.Instance.userData.IsFinishedShowPrologue())
					{
						// 방어 감소 스킬 적용
						float toughRateReduce = GetEffectValue(eSkillEffectType.ToughRateReduce) * 0.01f;
						float giantic2 = attacker.GetEffectValue(eSkillEffectType.Gigantic);
						var finalTough = Mathf.Clamp(GetStatFloatValue(eStatType.Tough) + giantic2 - toughRateReduce, 0f, Singleton<DataManager>.Instance.GetLimitSkillValue(eStatType.Tough));
						castingCritical = Mathf.Clamp(castingCritical - finalTough, 0f, Singleton<DataManager>.Instance.GetLimitSkillValue(eStatType.Critical));
						if (castingCritical > UnityEngine.Random.Range(0f, 1f))
						{
							combatTextType = eCombatTextType.CriticalDamage;
							var criticalDamage = (2f + attacker.GetStatFloatValue(eStatType.CriticalDamage));
							damage = damage + Util.ToLong(damage * criticalDamage);
						}
					}

					// 최소 데미지 보장 (1)
					if (damage < 1)
					{
						damage = 1;
					}

					// 라스트 히트 처리
					if (skillEffectType == eSkillEffectType.LastHit)
					{
						// LastHit doubles the damage when this unit's HP ratio is below
						// skillEffectValue.
						float curHpRatio = GetHPRatio();
						if (curHpRatio < skillEffectValue)
						{
							damage *= 2;
						}
					}

					// A lethal hit is trimmed to exactly the remaining HP. Damage of 0 here means
					// curHP was already 0, so the hit is dropped.
					if (curHP - damage < 1)
					{
						damage = curHP;
					}
					if (damage == 0)
					{
						return;
					}

					// The prologue boss takes 1% of the computed damage, but the 5% floor of
					// orgDamage that follows still applies. For example, an incoming 1000 computed
					// up to 3000 becomes 30 and is then raised to 50.
					if (unitID == SingletonMono_Destroyable<UnitManager>.Instance.GetProlougeBoss())
                    {
						damage = Util.ToLong(damage * 0.01f);
                    }

					// 최소 데미지 보장 (원래 데미지의 5%)
					if (damage < Util.ToLong(orgDamage * 0.05f))
					{
						damage = Util.ToLong(orgDamage * 0.05f);
					}
					if (curHP - damage < 1)
					{
						damage = curHP;
					}

					// Fixed damage is added after the HP cap, so the total can exceed remaining
					// HP; the clamp below keeps HP at or above zero.
					damage += fixedDamage;

					// 가시 방패의 물리 피해 순삭시 반사 데미지 0 반환 문제로 물리 피해 반사 후 감소 적용 위해 위치 상향요청
					if (damageType == eDamageType.PhysicsDamage)
					{
						// Reflected damage goes back to the attacker as magic damage with this
						// unit as the source, so it runs through the attacker's own pipeline. This
						// unit then keeps only the unreflected share.
						float reflectRate = GetEffectValue(eSkillEffectType.DamageReflect);
						if (reflectRate > 0f)
						{
							attacker.SetDamage(this, eDamageType.MagicDamage, Util.ToLong(reflectRate * damage));
							damage = Util.ToLong(damage - damage * reflectRate);
							if (damage == 0)
							{
								return;
							}
						}
					}
					curHP = Util.ToLong(Mathf.Clamp(curHP - damage, 0, GetMaxHP()));
					// 피흡 처리
					if (damageType == eDamageType.PhysicsDamage)
					{
						// RageOfBlood drains 10% of the dealt damage back to the attacker, capped
						// at 10% of this unit's Stamina. For example, 800 damage against 500
						// Stamina heals 50.
						if (rOfB > 0f)
						{
							long drainHp = Util.ToLong(damage * 0.1f);
							if (drainHp < 0)
							{
								drainHp = 1;
							}
							long maxDrain = Util.ToLong(GetStatLongValue(eStatType.Stamina) * 0.1f);
							if (drainHp > maxDrain)
							{
								drainHp = maxDrain;
							}
							attacker.SetDamage(attacker, eDamageType.Heal, drainHp);
						}
					}

					// In guild head-hero battles every ally's damage is tallied; elsewhere only
					// the player's own characters are counted.
					if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.GuildHeadHeroBattle)
					{
						if (attacker.IsAlly())
						{
							SingletonMono_Destroyable<DPSManager>.Instance.AddDamage(SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType(), attacker.characterInfo, damageType, damage);
						}
					}
					else if (attacker.IsMine())
					{
						SingletonMono_Destroyable<DPSManager>.Instance.AddDamage(SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType(), attacker.characterInfo, damageType, damage);
					}

					SetDamagedEffect(eColor.Red);
					hpBar.UpdateHPBar();
					hpBar.ShowHPBar(true);
				}
				else
				{
					combatTextType = eCombatTextType.Evade;
				}
			}
		}
		else
		{
			if (damageType == eDamageType.Heal)
			{
				if (Singleton<DataManager>.Instance.userData.IsFinishedShowPrologue() == false)
				{
					// During the prologue, heals are dropped in step 2.
					if (SingletonMono_Destroyable<GameManager>.Instance.GetProlougeStep() == 2)
					{
						return;
					}
				}

				combatTextType = eCombatTextType.Heal;

				// 최소 데미지 보장 (1)
				if (damage < 1)
				{
					damage = 1;
				}

				// 치료효과 처리(공격자에게 붙은 스킬에 대한 처리, 상대 bullet)
				float healRateReduce = GetEffectValue(eSkillEffectType.HealEffectRateReduce) * 0.01f;
				// HealEffectRateReduce is a percentage, so a 200 heal with 25 restores 150. HP is
				// capped at max either way.
				if (healRateReduce > 0f)
				{
					damage = Util.ToLong(damage - damage * healRateReduce);
					curHP = Util.Clamp(curHP + damage, 0, GetMaxHP());
				}
				else
				{
					curHP = Util.Clamp(curHP + damage, 0, GetMaxHP());
				}

				hpBar.UpdateHPBar();
				hpBar.ShowHPBar(true);
			}
		}

		// In WorldMapDungeon, numbers from ally attackers appear only for the player's own
		// characters, while enemy-dealt numbers always appear.
		if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.WorldMapDungeon)
        {
			if (attacker.IsAlly())
            {
				if (attacker.IsMine())
                {
					SingletonMono_Destroyable<CombatTextManager>.Instance.Show(combatTextType, damageType, this, damage);
				}
            }
			else
            {
				SingletonMono_Destroyable<CombatTextManager>.Instance.Show(combatTextType, damageType, this, damage);
			}
        }
		else
        {
			SingletonMono_Destroyable<CombatTextManager>.Instance.Show(combatTextType, damageType, this, damage);
		}
	}
	/// <summary>
	/// Units without characterInfo, such as generated enemies, are never counted as the player's.
	/// </summary>
	public bool IsMine()
    {
		if (characterInfo == null)
        {
			return false;
        }
		return characterInfo.IsMine();
    }
	/// <summary>
	/// Evade is this unit's Evade stat plus the attacker's HitRateReduce percent, clamped to the
	/// limit. The attacker's Hit and HitCritical are subtracted, and the result is clamped to
	/// 0..0.8. For example, 0.3 evade against 0.1 hit gives a 20% miss chance, and no setup can
	/// reach more than 80%.
	/// </summary>
	public bool CanEvade(Unit attacker)
	{
		var decreaseEvade = attacker.GetEffectValue(eSkillEffectType.HitRateReduce) * 0.01f;
		var evade = Mathf.Clamp(GetStatFloatValue(eStatType.Evade) + decreaseEvade, 0f, Singleton<DataManager>.Instance.GetLimitSkillValue(eStatType.Evade));
		var increaseHit = attacker.GetEffectValue(eSkillEffectType.HitCritical);
		var castingHit = attacker.GetStatFloatValue(eStatType.Hit) + increaseHit;
		evade = Mathf.Clamp(evade - castingHit, 0f, 0.8f);
		if (evade > UnityEngine.Random.Range(0f, 1f))
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Raises HP capped at max and refreshes the bar, with no combat text or flash, unlike
	/// SetDamage.
	/// </summary>
	public void UpdateHp(long increaseHp)
    {
		if (curHP + increaseHp > GetMaxHP())
        {
			curHP = GetMaxHP();
        }
		else
        {
			curHP += increaseHp;
        }
		hpBar.UpdateHPBar();
    }
	/// <summary>
	/// Only frames tagged "attack" act. The state decides whether the frame is a normal attack or
	/// one of the three skill casts, so all of them can share the AttackSE clip.
	/// </summary>
	void AnimationEventDelegate(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip, int frameNum)
	{
		tk2dSpriteAnimationFrame frame = clip.GetFrame(frameNum);
		string eventInfo = frame.eventInfo;

		if (eventInfo == "attack")
		{
			switch (GetCurState())
			{
				case eUnitState.ATTACKING:
					ProcessAttack();
					break;
				case eUnitState.CASTING_SKILL1:
					ProcessSkill1();
					break;
				case eUnitState.CASTING_SKILL2:
					ProcessSkill2();
					break;
				case eUnitState.CASTING_SKILL3:
					ProcessSkill3();
					break;
			}
		}
	}
	/// <summary>
	/// Any clip completing while the unit is attacking or casting ends that action.
	/// </summary>
	void AnimationCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		if (GetCurState() == eUnitState.ATTACKING
			|| GetCurState() == eUnitState.CASTING_SKILL1
			|| GetCurState() == eUnitState.CASTING_SKILL2
			|| GetCurState() == eUnitState.CASTING_SKILL3)
		{
			OnFinishAttack();
		}
	}
	/// <summary>
	/// The timer is reset again at the end, so the next attack waits a full interval counted from
	/// the animation's end.
	/// </summary>
	protected virtual void OnFinishAttack()
	{
		sumTimeForAttack = 0f;

		SetCurState(eUnitState.IDLE);
	}
	#endregion

	#region CommonFunc
	/// <summary>
	/// Sets the flash colour and refills the timer to damageEffectTime1 + damageEffectTime2, which
	/// is 0.08 s.
	/// </summary>
	void SetDamagedEffect(eColor damageColor)
	{
		switch (damageColor)
		{
			case eColor.White:
				this.damageColor = new Color(1f, 1f, 1f, 1f);
				break;
			case eColor.Red:
				this.damageColor = new Color(1f, 0f, 0f, 1f);
				break;
			case eColor.Green:
				this.damageColor = new Color(0f, 1f, 0f, 1f);
				break;
		}
		damageEffectTime = damageEffectTime1 + damageEffectTime2;
	}
	/// <summary>
	/// While more than 0.03 s remain, the sprite shows the full flash colour. Over the last 0.03 s
	/// it blends from the flash colour down toward black, so at 0.015 s a red flash shows as (0.5,
	/// 0, 0). After that the sprite returns to its base colour. Dead units are skipped, so the
	/// death fade keeps control of the colour.
	/// </summary>
	void DamagedEffect()
	{
		if (IsDead())
		{
			return;
		}

		if (damageEffectTime > damageEffectTime2)
		{
			color = damageColor;
		}
		else if (damageEffectTime > 0)
		{
			color = Color.Lerp(Color.black, damageColor, damageEffectTime / damageEffectTime2);
		}
		else
		{
			color = GetOrgColor();
		}
		damageEffectTime -= SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true);
		
		SetColor(color);
	}
	void SetColor(Color color)
	{
		sprite.color = color;
	}
	Color GetOrgColor()
	{
		if (IsExistEffect(eSkillEffectType.Chilling))
		{
			return chillingColor;
		}
		return orgColor;
	}
	void AddSkill(eSkillID skillID, int level = 0)
	{
		// In Stage games the skill count is capped by stage: one below 100, two below 200, and so
		// on up to five below 500, with no cap from 500 on. Because SetSkillList adds skills in a
		// fixed order, the first ones listed are the ones kept; at stage 150 an Assassin gets
		// LastHit and HPSteel.
		if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.Stage)
		{
			// 1스테이지 ~ 99스테이지
			// 1스킬
			if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentStage() < 100)
			{
				if (skillList.Count == 1)
				{
					return;
				}
			}
			// 2스킬
			else if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentStage() < 200)
			{
				if (skillList.Count == 2)
				{
					return;
				}
			}
			// 3스킬
			else if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentStage() < 300)
			{
				if (skillList.Count == 3)
				{
					return;
				}
			}
			// 4스킬
			else if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentStage() < 400)
			{
				if (skillList.Count == 4)
				{
					return;
				}
			}
			// 5스킬
			else if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentStage() < 500)
			{
				if (skillList.Count == 5)
				{
					return;
				}
			}
		}
		// The current list count is passed as the new skill's position.
		SkillData skillData = new SkillData(skillID, this, skillList.Count);
		skillData.SetLevel(level);
		skillData.skillReadyEvent += Skill_skillReadyEvent;
		skillList.Add(skillData);
	}
	void SetInitFlip()
	{
		// Enemies are mirrored with FlipX. GetFirePos reads the same flag to choose its offset
		// side.
		SetFlip(IsAlly() == false);
	}
	void SetFlip(bool flip)
	{
		sprite.FlipX = flip;
	}
	public bool IsAlly()
	{
		return unitTeam == eUnitTeam.Ally;
	}
	public bool IsEnemy()
	{
		return IsAlly() == false;
	}
	public eUnitState GetCurState()
	{
		return unitState;
	}
	public void SetCurState(eUnitState unitState)
	{
		this.unitState = unitState;
	}
	/// <summary>
	/// Every position is forced to z = -8 and cached in lastPos. Vector2 arguments arrive with z =
	/// 0 before this override.
	/// </summary>
	public void SetCurPos(Vector3 pos)
	{
		pos.z = -8;
		lastPos = pos;

		transform.position = pos;
	}
	public Vector2 GetCurPos()
	{
		// UnityEngine.Object's == reports a destroyed object as null. Code still holding a
		// destroyed unit, for example as a target, therefore gets its last position instead of an
		// exception.
		if (this == null)
        {
			return lastPos;
        }
		return transform.position;
	}
	public Vector2 GetHeadPos()
	{
		if (this == null)
		{
			return lastPos;
		}
		return headEffectContainer.position;
	}
	public Vector2 GetHpBarPosWorldPos()
    {
		return hpBarPos.transform.position;
    }
	public void SetOrgScale(float scale)
	{
		orgScale = scale;
		SetEffectScale(scale);
		SetScale(orgScale);
	}
	/// <summary>
	/// The HP bar anchor's height and the bar's size scale with 1 + (scale - 1.2). At 1.2 the
	/// anchor stays at y 0.5; at 1.5 the factor is 1.3 and the anchor moves to y 0.65.
	/// </summary>
	public void SetEffectScale(float scale)
	{
		var orgScale = bodyEffectContainer.transform.localScale;
		bodyEffectContainer.transform.localScale = new Vector3(scale, scale, scale);

		if (orgHpBarPos == Vector3.zero)
		{
			orgHpBarPos = new Vector3(0f, 0.5f, 0f);
		}

		var OrgPos = orgHpBarPos;
		var dist = 1f + (bodyEffectContainer.localScale.y - ORG_SCALE);
		OrgPos.y = OrgPos.y * dist;
		hpBarPos.transform.localPosition = OrgPos;
		hpBar.SetScale(dist);
	}
	void SetScale(float scale)
	{
		var resizeScale = new Vector3(scale, scale, scale);
		model.localScale = resizeScale;
	}
	public eUnitTeam GetTeam()
	{
		return unitTeam;
	}
	public eUnitTeam GetEnemyTeam()
	{
		if (unitTeam == eUnitTeam.Ally)
		{
			return eUnitTeam.Enemy;
		}
		else
		{
			return eUnitTeam.Ally;
		}
	}
	public Unit GetTarget()
	{
		return target;
	}
	public Unit GetRandomTarget()
	{
		return SingletonMono_Destroyable<UnitManager>.Instance.GetRandomEnemy(this);
	}
	public void SetTarget(Unit target)
	{
		this.target = target;
	}
	/// <summary>
	/// A unit counts as dead as soon as HP reaches 0, before it enters DIE or DEAD.
	/// </summary>
	public bool IsAlive()
	{
		return curHP > 0;
	}
	public bool IsDead()
	{
		return IsAlive() == false;
	}
	public bool IsCompletedDead()
    {
		return unitState == eUnitState.DEAD;
    }
	public long GetCurHP()
	{
		return curHP;
	}
	public bool IsMaxHp()
    {
		return curHP == GetStatLongValue(eStatType.Stamina);
    }
	public long GetMaxHP()
	{
		return GetStatLongValue(eStatType.Stamina);
	}
	public float GetHPRatio()
	{
		// The division is done in double. A max HP of 0 therefore yields NaN or infinity rather
		// than throwing.
		return (float)((double)GetCurHP() / (double)GetMaxHP());
	}
	public void SetHP(long hp)
	{
		curHP = Util.Clamp(hp, 0, GetMaxHP());
		hpBar.UpdateHPBar();
	}
	public void SetDepth(int depth)
    {
		sprite.SortingOrder = depth;
    }
	public float GetPosX()
	{
		return GetCurPos().x;
	}
	public Vector3 GetScale()
	{
		return model.localScale;
	}
	public bool IsMelee()
	{
		return this is Melee;
	}
	public bool IsMage()
	{
		return this is Mage;
	}
	public bool IsRange()
	{
		return this is Range;
	}
	public void ResetAttackSumTime()
	{
		sumTimeForAttack = 0f;
	}
	void SetStatLongValue(eStatType statType, long value)
    {
		statLongValue[(int)statType] = value;
	}
	void SetStatFloatValue(eStatType statType, float value)
    {
		// The float stats follow the four long stats in eStatType, so the enum value 4 maps to
		// index 0.
		var index = (int)statType - 4;
		statFloatValue[index] = value;
    }
	/// <summary>
	/// Heroes start from characterInfo's total and add guild research bonuses for Stage or the
	/// dungeon modes. In PvP-style modes, once the user has cleared past stage 200, hero Stamina is
	/// multiplied by clearedStage/300, clamped to 5..40: 3000 gives 10×, while 600 gives 2 and is
	/// raised to 5×. Other units use their stored value times the buff factor. A negative result is
	/// reported as long.MaxValue.
	/// </summary>
	public long GetStatLongValue(eStatType statType)
	{
		long resoultValue = 0;
		if (IsHero())
		{
			if (characterInfo == null)
			{
				return 0;
			}

			resoultValue = characterInfo.GetTotalStatLongValue(statType);
			if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.Stage)
			{
				switch (statType)
				{
					case eStatType.Attack:
						resoultValue += Singleton<DataManager>.Instance.userData.userGuildData.GetUserResearchValue(eUserResearchType.StageAttack);
						break;
					case eStatType.Stamina:
						resoultValue += Singleton<DataManager>.Instance.userData.userGuildData.GetUserResearchValue(eUserResearchType.StageVitality);
						break;
					case eStatType.Defence:
						resoultValue += Singleton<DataManager>.Instance.userData.userGuildData.GetUserResearchValue(eUserResearchType.StageDefence);
						break;
					case eStatType.MagicDefence:
						resoultValue += Singleton<DataManager>.Instance.userData.userGuildData.GetUserResearchValue(eUserResearchType.StageMDefence);
						break;
				}
			}
			else if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.Dungeon
				|| SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.WorldMapDungeon)
			{
				switch (statType)
				{
					case eStatType.Attack:
						resoultValue += Singleton<DataManager>.Instance.userData.userGuildData.GetUserResearchValue(eUserResearchType.DungeonAttack);
						break;
					case eStatType.Stamina:
						resoultValue += Singleton<DataManager>.Instance.userData.userGuildData.GetUserResearchValue(eUserResearchType.DungeonVitality);
						break;
					case eStatType.Defence:
						resoultValue += Singleton<DataManager>.Instance.userData.userGuildData.GetUserResearchValue(eUserResearchType.DungeonDefence);
						break;
					case eStatType.MagicDefence:
						resoultValue += Singleton<DataManager>.Instance.userData.userGuildData.GetUserResearchValue(eUserResearchType.DungeonMDefence);
						break;
				}
			}

			if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.PvP
				|| SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.GuildHeadHeroBattle
				|| SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.GuildEliteBattle
				|| SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.TestMatch)
			{
				if (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() > 200)
				{
					if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.PvP)
					{
						if (statType == eStatType.Stamina)
						{
							resoultValue = Util.ToLong(resoultValue * Mathf.Clamp(Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() / 300f, 5f, 40f));
						}
					}
					else
					{
						if (statType == eStatType.Stamina)
						{
							resoultValue = Util.ToLong(resoultValue * Mathf.Clamp(Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() / 300f, 5f, 40f));
						}
					}
				}
			}

			if (resoultValue < 0)
			{
				return long.MaxValue;
			}
			return resoultValue;
		}
		resoultValue = Util.ToLong(statLongValue[(int)statType] * GetStatBuffFactor(statType));

		if (resoultValue < 0)
		{
			return long.MaxValue;
		}
		return resoultValue;
	}
	public float GetStatFloatValuePercent(eStatType statType)
	{
		if (IsHero())
		{
			if (characterInfo == null)
			{
				return 0f;
			}
			return characterInfo.GetTotalStatFloatValuePercent(statType);
		}
		var index = (int)statType - 4;
		return statFloatValue[index];
	}
	/// <summary>
	/// Heroes get characterInfo's value as it stands. Other units have their stored percentage
	/// scaled to a fraction.
	/// </summary>
	public float GetStatFloatValue(eStatType statType)
	{
		if (IsHero())
		{
			if (characterInfo == null)
			{
				return 0f;
			}
			return characterInfo.GetTotalStatFloatValue(statType);
		}
		var index = (int)statType - 4;
		return statFloatValue[index] * 0.01f;
	}


	/// <summary>
	/// For long stats an unset factor counts as 1 and a set one as value + 1, so 0.2 multiplies by
	/// 1.2. Float stats return the raw value, with 0 when unset.
	/// </summary>
	public float GetStatBuffFactor(eStatType statType)
	{
		if (buffFactorValue[(int)statType] == 0)
		{
			if (Util.IsLongValueType(statType))
			{
				return 1;
			}
			return 0;
		}
		if (Util.IsLongValueType(statType))
		{
			return (float)buffFactorValue[(int)statType] + 1f;
		}
		return (float)buffFactorValue[(int)statType];
	}

	public bool IsHero()
	{
		return unitLevelType == eUnitLevelType.Hero;
	}
	/// <summary>
	/// The result is seconds between attacks. Chilling lengthens the interval and then ignores all
	/// haste: a 2 s base with 0.5 chill becomes 3. Otherwise AttackSpeedUp plus BloodLust, capped
	/// at the haste limit, shortens it: 0.25 turns 2 s into 1.5. Both results stay between the
	/// configured minimum and 10.
	/// </summary>
	public float GetAttackSpeed()
	{
		currentAttackSpeed = GetBaseAttackSpeed();
		if (IsExistEffect(eSkillEffectType.Chilling))
		{
			float chillingValue = GetEffectValue(eSkillEffectType.Chilling);
			return Mathf.Clamp(currentAttackSpeed + (chillingValue * currentAttackSpeed), Singleton<DataManager>.Instance.GetLimitValue(eStatType.Haste), 10f);
		}
		else
		{
			float hasteValue = Mathf.Clamp(GetEffectValue(eSkillEffectType.AttackSpeedUp) + GetEffectValue(eSkillEffectType.BloodLust), 0f, Singleton<DataManager>.Instance.GetLimitSkillValue(eStatType.Haste));
			currentAttackSpeed = Mathf.Clamp(currentAttackSpeed - (hasteValue * currentAttackSpeed), Singleton<DataManager>.Instance.GetLimitValue(eStatType.Haste), 10f);
		}
		return currentAttackSpeed;
	}
	public float GetBaseAttackSpeed()
	{
        float retValue = Singleton<DataManager>.Instance.GetDefaultValue(eStatType.Haste);

        // The default interval is cut by the Haste fraction and kept between the configured
        // minimum and the default. For example, a default of 3 with 0.2 haste gives 2.4.
        return Mathf.Clamp(retValue - (retValue * GetStatFloatValue(eStatType.Haste)), Singleton<DataManager>.Instance.GetLimitValue(eStatType.Haste), retValue);
	}
	public Vector2 GetHitPos()
	{
		return GetCurPos();
	}
	/// <summary>
	/// Projectiles leave 0.3 units ahead of the unit on the side it faces. Three large units add
	/// their own mirrored offsets.
	/// </summary>
	public Vector2 GetFirePos(eUnitState state = eUnitState.ATTACK)
	{
		Vector2 reverseOffset = Vector2.zero;
		Vector2 mulOffset = Vector2.zero;
		int flip = 1;
		if (IsFlip())
		{
			flip = -1;
		}
		reverseOffset = new Vector2(0.3f * flip, 0f);

		switch (unitID)
		{
			case eUnitID.SeaserpentBoss:
				mulOffset = new Vector2(0.8f * flip, -0.2f);
				return GetCurPos() + reverseOffset + mulOffset;
			case eUnitID.DragonBoss:
				mulOffset = new Vector2(1.2f * flip, 0.2f);
				return GetCurPos() + reverseOffset + mulOffset;
			case eUnitID.Gryphonbow:
				mulOffset = new Vector2(0.1f * flip, 0.7f);
				return GetCurPos() + reverseOffset + mulOffset;
		}

		return GetCurPos() + reverseOffset;
	}


	bool IsFlip()
    {
		return sprite.FlipX;
    }

	/// <summary>
	/// Wires only the last entry of characterInfo's skill list, so it belongs right after a skill
	/// has been appended there. It doesn't check whether skillList already holds that skill.
	/// </summary>
	public void AddNewSkill()
    {
		var skill = characterInfo.GetSkillList()[characterInfo.GetSkillList().Count - 1];
		var newSkillData = (SkillData)skill;
		newSkillData.SetCaster(this);
		newSkillData.ResetSkill();
		newSkillData.skillReadyEvent += Skill_skillReadyEvent;
		skillList.Add(newSkillData);
    }

	void SetSkillList()
	{
		// Heroes reuse characterInfo's own SkillData objects, rebinding the caster and resetting
		// them for this fight.
		if (IsHero())
		{
			for (int i = 0; i < characterInfo.GetSkillList().Count; i++)
			{
				var skill = characterInfo.GetSkillList()[i];
				var newSkillData = (SkillData)skill;
				newSkillData.SetCaster(this);
				newSkillData.ResetSkill();
				newSkillData.skillReadyEvent += Skill_skillReadyEvent;
				skillList.Add(newSkillData);
			}
		}
		else
		{
			// The prologue boss fights without skills.
			if (unitID == SingletonMono_Destroyable<UnitManager>.Instance.GetProlougeBoss())
            {
				return;
            }

			switch (unitLevelType)
			{
				case eUnitLevelType.Normal:
				case eUnitLevelType.Elite:
				case eUnitLevelType.InfinityDungeonBoss:
				case eUnitLevelType.WorldMapDungeonBoss:
					switch (Util.GetUnitJob(unitID))
					{
						case eUnitJob.Assassin:
							AddSkill(eSkillID.LastHit, GetEnemySkillLevel());
							AddSkill(eSkillID.HPSteel, GetEnemySkillLevel());
							AddSkill(eSkillID.Slaughter, GetEnemySkillLevel());
							AddSkill(eSkillID.Smoke, GetEnemySkillLevel());
							AddSkill(eSkillID.PoisonCloud, GetEnemySkillLevel());
							break;

						case eUnitJob.WarriorDelaer:
							AddSkill(eSkillID.Blow, GetEnemySkillLevel());
							AddSkill(eSkillID.HeroSmash, GetEnemySkillLevel());
							AddSkill(eSkillID.RageOfBlood, GetEnemySkillLevel());
							AddSkill(eSkillID.GroundRockHit, GetEnemySkillLevel());
							AddSkill(eSkillID.EarthQuake, GetEnemySkillLevel());
							break;

						case eUnitJob.WarriorTanker:
							AddSkill(eSkillID.Blow, GetEnemySkillLevel());
							AddSkill(eSkillID.ShieldHit, GetEnemySkillLevel());
							AddSkill(eSkillID.Gigantic, GetEnemySkillLevel());
							AddSkill(eSkillID.ThundClap, GetEnemySkillLevel());
							AddSkill(eSkillID.SpikyAura, GetEnemySkillLevel());
							break;

						case eUnitJob.Knight:
							AddSkill(eSkillID.Blow, GetEnemySkillLevel());
							AddSkill(eSkillID.HeroSmash, GetEnemySkillLevel());
							AddSkill(eSkillID.GroundRockHit, GetEnemySkillLevel());
							AddSkill(eSkillID.EarthQuake, GetEnemySkillLevel());
							AddSkill(eSkillID.FireHorse, GetEnemySkillLevel());
							break;

						case eUnitJob.Range:
							AddSkill(eSkillID.MagicArrow, GetEnemySkillLevel());
							AddSkill(eSkillID.MultiShot, GetEnemySkillLevel());
							AddSkill(eSkillID.AttackSpeedBuff, GetEnemySkillLevel());
							AddSkill(eSkillID.RapidShot, GetEnemySkillLevel());
							AddSkill(eSkillID.ArrowRain, GetEnemySkillLevel());
							break;

						case eUnitJob.Mage:
							AddSkill(eSkillID.IceExplosion, GetEnemySkillLevel());
							AddSkill(eSkillID.ElectricExplosion, GetEnemySkillLevel());
							AddSkill(eSkillID.BigFireBall, GetEnemySkillLevel());
							AddSkill(eSkillID.LightningBolt, GetEnemySkillLevel());
							AddSkill(eSkillID.Meteo, GetEnemySkillLevel());
							break;

						case eUnitJob.DarkMage:
							AddSkill(eSkillID.DarknessArrow, GetEnemySkillLevel());
							AddSkill(eSkillID.BlackHole, GetEnemySkillLevel());
							AddSkill(eSkillID.Blind, GetEnemySkillLevel());
							AddSkill(eSkillID.DeathExplosion, GetEnemySkillLevel());
							AddSkill(eSkillID.SkullMissile, GetEnemySkillLevel());
							break;

						case eUnitJob.Healer:
							AddSkill(eSkillID.GodShield, GetEnemySkillLevel());
							AddSkill(eSkillID.MinorHeal, GetEnemySkillLevel());
							AddSkill(eSkillID.HolyDefense, GetEnemySkillLevel());
							AddSkill(eSkillID.LightExplosion, GetEnemySkillLevel());
							AddSkill(eSkillID.Blessing, GetEnemySkillLevel());
							break;

						case eUnitJob.Buffer:
							AddSkill(eSkillID.Clean, GetEnemySkillLevel());
							AddSkill(eSkillID.Sleep, GetEnemySkillLevel());
							AddSkill(eSkillID.BloodLust, GetEnemySkillLevel());
							AddSkill(eSkillID.DotHeal, GetEnemySkillLevel());
							AddSkill(eSkillID.WaterHorse, GetEnemySkillLevel());
							break;
					}
					break;

				case eUnitLevelType.DungeonBoss:

					// Dungeon boss skill level is ceil(1.07^dungeonLevel), kept within 1..2000.
					// Level 10 gives 2 and level 50 gives 30.
					int dungeonDiffLevel = Mathf.Clamp(Mathf.CeilToInt((Mathf.Pow(1.07f, SingletonMono_Destroyable<GameManager>.Instance.GetDungeonLevel()))), 1, 2000);

					switch (unitID)
					{
						case eUnitID.SeaserpentBoss:
							AddSkill(eSkillID.MultiPoisonMissile, dungeonDiffLevel);
							AddSkill(eSkillID.PoisonCloud, dungeonDiffLevel);
							AddSkill(eSkillID.MagicShield, dungeonDiffLevel);
							AddSkill(eSkillID.Blessing, dungeonDiffLevel);
							break;

						case eUnitID.DragonBoss:
							AddSkill(eSkillID.BigFireBall, dungeonDiffLevel);
							AddSkill(eSkillID.Meteo, dungeonDiffLevel);
							AddSkill(eSkillID.MagicShield, dungeonDiffLevel);
							AddSkill(eSkillID.Blessing, dungeonDiffLevel);
							break;

						case eUnitID.Flameheart:
							AddSkill(eSkillID.PhysicsShield, dungeonDiffLevel);
							AddSkill(eSkillID.EarthQuake, dungeonDiffLevel);
							break;
					}
					break;

				case eUnitLevelType.WorldBoss:
					break;
			}

			// Infinity dungeon bosses get one extra defensive skill drawn from three, since the
			// integer Random.Range excludes 3.
			if (unitLevelType == eUnitLevelType.InfinityDungeonBoss)
			{
				int rand = UnityEngine.Random.Range(0, 3);
				if (rand == 0)
					AddSkill(eSkillID.MagicShield, GetEnemySkillLevel());
				else if (rand == 1)
					AddSkill(eSkillID.Blessing, GetEnemySkillLevel());
				else
					AddSkill(eSkillID.PhysicsShield, GetEnemySkillLevel());
			}
		}
	}

	/// <summary>
	/// A WorldMapDungeonBoss uses diffLevel / 30, so 580 gives 19. Everything else uses stage /
	/// 100, so stage 250 gives 2. Both are floored and kept within 1..700, so stage 50 still gives
	/// 1.
	/// </summary>
	int GetEnemySkillLevel()
	{
		if (unitLevelType == eUnitLevelType.WorldMapDungeonBoss)
		{
			var skillLevel = Mathf.Clamp(Mathf.FloorToInt(diffLevel / 30f), 1, 700);
			return skillLevel;
		}
		else
		{
			var skillLevel = Mathf.Clamp(Mathf.FloorToInt(SingletonMono_Destroyable<GameManager>.Instance.GetCurrentStage() / 100f), 1, 700);
			return skillLevel;
		}
	}
	private void Skill_skillReadyEvent(SkillData skill)
	{
		// Hero skills not set to auto are not queued from the ready event; they have to come in
		// through CastSkill directly.
		if (IsHero() && skill.IsAuto() == false)
		{
			return;
		}
		CastSkill(skill);
	}
	/// <summary>
	/// True while a skill is queued or already held in currentSkill. DoUseSkill depends on this to
	/// dequeue safely.
	/// </summary>
	bool CanUseSkill()
	{
		if (skillQueue.Count == 0)
		{
			if (currentSkill == null)
			{
				return false;
			}
			return true;
		}
		else
		{
			return true;
		}
	}
	/// <summary>
	/// Until this is called, currentSkill stays set and the unit keeps choosing SKILL.
	/// </summary>
	public void SetUseSkill()
	{
		RemoveReadySkill(currentSkill);
		currentSkill = null;
	}
	void AddReadySkill(SkillData skill)
	{
		readySkillList.Add(skill);

		UpdateReadySkillList();
	}
	void RemoveReadySkill(SkillData skill)
	{
		readySkillList.Remove(skill);

		UpdateReadySkillList();
	}
	public void ClearReadySkill()
	{ 
		// Only ally heroes have a ready list shown in the skill UI.
		if (IsAlly() && IsHero())
        {
			readySkillList.Clear();
			UpdateReadySkillList();
		}
	}
	void UpdateReadySkillList()
	{
		SingletonMono_Destroyable<HeroUI>.Instance.skillUI.UpdateReadySkillList(this);
	}

	/// <summary>
	/// Dead casters, skills that are not ready and skills already in the queue are ignored.
	/// Otherwise the skill is marked as queued and, for heroes, also listed in the UI.
	/// </summary>
	public void CastSkill(SkillData skill)
	{
		if (IsDead())
		{
			return;
		}
		if (skill.IsReady() == false)
		{
			return;
		}
		if (skillQueue.Contains(skill))
		{
			return;
		}

		skill.SetQueueingSkillToUse(true);
		skillQueue.Enqueue(skill);

		if (IsHero())
		{
			AddReadySkill(skill);
		}
	}
	public Transform GetEffectContainer(eEffectContainerType effect)
	{
		if (effect == eEffectContainerType.Head)
		{
			return headEffectContainer;
		}
		return bodyEffectContainer;
	}
	public int GetUnitHashCode()
	{
		return hashCode;
	}
	/// <summary>
	/// Only normal, elite and stage boss units can be hit by timed debuffs.
	/// </summary>
	public bool CanStun()
	{
		if (unitLevelType == eUnitLevelType.Elite
			|| unitLevelType == eUnitLevelType.StageBoss
			|| unitLevelType == eUnitLevelType.Normal)
		{
			return true;
		}
		return false;
	}
	public float GetDebuffDuration(float time)
	{
		if (CanStun())
		{
			// Resist shortens the debuff and the result is kept within 1..99 s; 5 s with 0.3
			// resist lasts 3.5 s. Units that can't be stunned get 0.
			return Mathf.Clamp(time - (GetStatFloatValue(eStatType.Resist) * time), 1f, 99f);
		}
		return 0f;
	}

	/// <summary>
	/// Only the primary effect type is matched here, while GetEffectValue also checks the secondary
	/// one.
	/// </summary>
	bool IsExistEffect(eSkillEffectType skillEffectType)
	{
		for (int i = 0; i < bulletList.Count; i++)
		{
			BulletInfo bulletInfo = bulletList[i];
			if (bulletInfo.skillEffectType == skillEffectType)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The first matching entry wins, on either its primary or secondary effect, so equal effects
	/// from several bullets are not added together. With no match the value is 0.
	/// </summary>
	public float GetEffectValue(eSkillEffectType skillEffectType)
    {
		for (int i = 0; i < bulletList.Count; i++)
		{
			BulletInfo bulletInfo = bulletList[i];
			if (bulletInfo.skillEffectType == skillEffectType)
			{
				return bulletInfo.skillEffectValue;
			}
			if (bulletInfo.skillEffectType2 == skillEffectType)
			{
				return bulletInfo.skillEffectValue2;
			}
		}
		return 0;
	}
    public void ShowSelected(bool selected)
	{
		selectRing.gameObject.SetActive(selected);
	}
	/// <summary>
	/// Clicking a unit selects the hero only in Stage games, only when the team management and
	/// inventory screens are closed, and only for allies.
	/// </summary>
	public void Picking()
	{
		if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() != eGameType.Stage)
		{
			return;
		}	
		if (SingletonMono_Destroyable<HeroUI>.Instance.IsShowTeamManagementUI())
		{
			return;
		}
		if (SingletonMono_Destroyable<CharacterInventoryUI>.Instance.IsShow())
		{
			return;
		}
		if (IsAlly())
		{
			SoundManager.PlayButtonClick();
			SingletonMono_Destroyable<HeroUI>.Instance.SetSelect(this.characterInfo);
		}
	}
	public void AddBullet(BulletInfo bullet)
	{
		bulletList.Add(bullet);
	}

	public void RemoveBullet(BulletInfo bullet)
	{
		bulletList.Remove(bullet);
	}

	public void SetStat(bool applyStorng = false)
	{
		if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.InfinityDungeon)
		{
			// Infinity dungeon stage s gives 300s + round((100(s - 1))^1.2), so stage 1 is 300.
			// Elsewhere difficulty is twice the stage number. Dungeon and world map bosses replace
			// it below.
			diffLevel = 300 * SingletonMono_Destroyable<GameManager>.Instance.GetCurrentInfinityDungeonStage() + Mathf.RoundToInt(Mathf.Pow((100 * (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentInfinityDungeonStage() - 1)), 1.2f));
		}
		else
		{
			diffLevel = SingletonMono_Destroyable<GameManager>.Instance.GetCurrentStage() * 2;
		}

		// appliedUnitStat scales every stat and skewHp scales only Stamina. Both default to 0.6
		// and 1 and are overridden by level type and game mode.
		float appliedUnitStat = 0.6f;
		float skewHp = 1f;
		if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.InfinityDungeon)
		{
			switch (unitLevelType)
			{
				case eUnitLevelType.InfinityDungeonBoss:
					skewHp = 150f;
					appliedUnitStat = 4.5f;
					break;

				case eUnitLevelType.Elite:
					skewHp = 50f;
					appliedUnitStat = 2.5f;
					break;
			}
		}
		else
		{
			switch (unitLevelType)
			{
				case eUnitLevelType.Elite:
					appliedUnitStat = 0.605f;
					skewHp = 1.2f;
					break;

				case eUnitLevelType.StageBoss:
					appliedUnitStat = 1.4f;
					skewHp = 45f;
					break;

				case eUnitLevelType.DungeonBoss:
					if (SingletonMono_Destroyable<GameManager>.Instance.GetDungeonLevel() == 1)
					{
						diffLevel = SingletonMono_Destroyable<GameManager>.Instance.GetDungeonLevel();
						appliedUnitStat = 2f;
						skewHp = 30f;
					}
					else if (SingletonMono_Destroyable<GameManager>.Instance.GetDungeonLevel() < 6)
					{
						diffLevel = SingletonMono_Destroyable<GameManager>.Instance.GetDungeonLevel() * 4;
						appliedUnitStat = 3f + SingletonMono_Destroyable<GameManager>.Instance.GetDungeonLevel();
						skewHp = 30f;
					}
					else
					{
						diffLevel = SingletonMono_Destroyable<GameManager>.Instance.GetDungeonLevel() * 7;
						appliedUnitStat = 6f + SingletonMono_Destroyable<GameManager>.Instance.GetDungeonLevel();
						skewHp = 30f;
					}
					break;

				case eUnitLevelType.WorldMapDungeonBoss:
					{
						var dungeonSkew = 1f;
						diffLevel = 300 + (SingletonMono_Destroyable<GameManager>.Instance.GetWorldMapDungeonUnit().GetDungeonInfo().level - 1) * 280;
						
						if (SingletonMono_Destroyable<GameManager>.Instance.GetWorldMapDungeonUnit().GetDungeonInfo().level <= 4)
                        {
							skewHp = 700f;
							appliedUnitStat = (SingletonMono_Destroyable<GameManager>.Instance.GetWorldMapDungeonUnit().GetDungeonInfo().level * 1.15f) * dungeonSkew;
						}
						else 
                        {
							skewHp = 950f;
							appliedUnitStat = (SingletonMono_Destroyable<GameManager>.Instance.GetWorldMapDungeonUnit().GetDungeonInfo().level * 2f) * dungeonSkew;
							if (IsMelee())
                            {
								skewHp = skewHp * 2f;
							}
						}
					}
					break;

				case eUnitLevelType.WorldBoss:
					break;
			}
		}

		// The prologue overrides HP skew: 100 in step 1, 2000000 in later steps.
		if (Singleton<DataManager>.Instance.userData.IsFinishedShowPrologue() == false)
        {
			if (SingletonMono_Destroyable<GameManager>.Instance.GetProlougeStep() == 1)
            {
				skewHp = 100;
            }
			else
            {
				skewHp = 2000000;
			}
        }

		if (applyStorng)
		{
			// Adds 0.2 × enemies/allies alive. With no living allies the float division yields
			// infinity.
			int allyCnt = SingletonMono_Destroyable<UnitManager>.Instance.GetAliveUnitCount(eUnitTeam.Ally);
			int enemyCnt = SingletonMono_Destroyable<UnitManager>.Instance.GetAliveUnitCount(eUnitTeam.Enemy);
			appliedUnitStat += ((float)enemyCnt / (float)allyCnt) * 0.2f;
		}

		if (IsMelee())
		{
			appliedUnitStat += 0.2f;
		}
		else if (IsRange())
		{
			appliedUnitStat += 0.1f;
		}

		float plus = 1.12f;
		float plusByLevel = diffLevel / 500f;
		float plusExByLevel = (diffLevel / 500f) * 3f;

		// For example, stage 50 with a normal melee enemy gives diffLevel 100, appliedUnitStat 0.8
		// and plusByLevel 0.2. Attack comes to about 1.212 × 104.7 × 0.8 ≈ 101, and Stamina to
		// about 3.6 × 173.8 × 0.8 ≈ 500.
		SetStatLongValue(eStatType.Attack, Util.ToLong((1.012f + plusByLevel) * Mathf.Pow(diffLevel, 1.01f) * appliedUnitStat));
		SetStatLongValue(eStatType.Stamina, Util.ToLong((3f + plusExByLevel) * Mathf.Pow(diffLevel, plus) * appliedUnitStat * skewHp));

		// Melee units get more physical defence than magic defence (diffLevel/3 against /6); other
		// units get the reverse.
		if (IsMelee())
		{
			SetStatLongValue(eStatType.Defence, Util.ToLong((1.02f + plusByLevel) * Mathf.Pow(diffLevel / 3f, plus) * appliedUnitStat));
			SetStatLongValue(eStatType.MagicDefence, Util.ToLong((1.02f + plusByLevel) * Mathf.Pow(diffLevel / 6f, plus) * appliedUnitStat));
		}
		else
		{
			SetStatLongValue(eStatType.Defence, Util.ToLong((1.02f + plusByLevel) * Mathf.Pow(diffLevel / 6f, plus) * appliedUnitStat));
			SetStatLongValue(eStatType.MagicDefence, Util.ToLong((1.02f + plusByLevel) * Mathf.Pow(diffLevel / 3f, plus) * appliedUnitStat));
		}

		float skew = 100f;

		float curved = Mathf.Pow(diffLevel, 1.1f) / 500f;
		// Float stats are stored as percentages with caps; GetStatFloatValue later divides them by
		// 100.
		SetStatFloatValue(eStatType.Resist, Mathf.Clamp(curved, 0f, 80f));

		curved = Mathf.Pow(diffLevel, 1.13f) / 200f;
		SetStatFloatValue(eStatType.CriticalDamage, Mathf.Clamp(curved, 0f, 350f));

		curved = Mathf.Pow(diffLevel, 1.115f) / 500f;
		SetStatFloatValue(eStatType.Critical, Mathf.Clamp(curved, 0f, 150f));

		curved = Mathf.Pow(diffLevel, 1.122f) / 350f;
		SetStatFloatValue(eStatType.Hit, Mathf.Clamp(curved, 0f, 150f));

		curved = Mathf.Pow(diffLevel, 1.043f) / 600f;
		SetStatFloatValue(eStatType.Evade, Mathf.Clamp(curved, 0f, 150f));

		curved = Mathf.Pow(diffLevel, 1.112f) / 500f;
		SetStatFloatValue(eStatType.Tough, Mathf.Clamp(curved, 0f, 150f));

		// Dungeon and infinity dungeon bosses take Cooltime from 1.3^dungeonLevel and Haste and
		// Resist from 1.1^dungeonLevel, each capped at 80.
		if (this.unitLevelType == eUnitLevelType.DungeonBoss || this.unitLevelType == eUnitLevelType.InfinityDungeonBoss)
		{
			float value1 = Mathf.Clamp(Mathf.Pow(1.3f, SingletonMono_Destroyable<GameManager>.Instance.GetDungeonLevel()), 0f, 80f);
			float value2 = Mathf.Clamp(Mathf.Pow(1.1f, SingletonMono_Destroyable<GameManager>.Instance.GetDungeonLevel()), 0f, 80f);
			SetStatFloatValue(eStatType.Cooltime, value1);
			SetStatFloatValue(eStatType.Haste, value2);
			SetStatFloatValue(eStatType.Resist, value2);
		}
		else if (this.unitLevelType == eUnitLevelType.WorldMapDungeonBoss)
        {
			if (GetJob() == eUnitJob.Range)
            {
				curved = Mathf.Pow(diffLevel, 1.2f) / skew;
				SetStatFloatValue(eStatType.Haste, curved);
			}
			else
            {
				curved = Mathf.Pow(diffLevel, 1.05f) / skew;
				SetStatFloatValue(eStatType.Haste, curved);
			}

			curved = Mathf.Pow(diffLevel, 1.1f) / skew;
			SetStatFloatValue(eStatType.Cooltime, Mathf.Clamp(curved, 0f, 70f));
		}
		else
		{
			curved = Mathf.Pow(diffLevel, 1.02f) / skew;
			SetStatFloatValue(eStatType.Haste, curved);

			curved = Mathf.Pow(diffLevel, 1.08f) / skew;
			SetStatFloatValue(eStatType.Cooltime, Mathf.Clamp(curved, 0f, 70f));
		}

		// Last pass over the four long stats: Attack ×4 for elites and ×8 for dungeon bosses, the
		// other three ×2 and ×6. The read goes through GetStatLongValue, so any active buff factor
		// is folded into the stored value.
		for (int i = 0; i < 4; i++)
		{
			if (i == (int)eStatType.Attack)
			{
				switch (unitLevelType)
				{
					case eUnitLevelType.Elite:
						SetStatLongValue((eStatType)i, Util.ToLong(GetStatLongValue((eStatType)i) * 4f));
						break;
					case eUnitLevelType.DungeonBoss:
					case eUnitLevelType.InfinityDungeonBoss:
						SetStatLongValue((eStatType)i, Util.ToLong(GetStatLongValue((eStatType)i) * 8f));
						break;
				}
			}
			else
			{
				switch (unitLevelType)
				{
					case eUnitLevelType.Elite:
						SetStatLongValue((eStatType)i, Util.ToLong(GetStatLongValue((eStatType)i) * 2f));
						break;
					case eUnitLevelType.DungeonBoss:
					case eUnitLevelType.InfinityDungeonBoss:
						SetStatLongValue((eStatType)i, Util.ToLong(GetStatLongValue((eStatType)i) * 6f));
						break;
				}
			}			
		}
	}
	public bool IsReadyToBattle()
	{
		return this.readyToBattle;
	}
	public void StartUpScale(float duration, float toScale)
	{
		StartCoroutine(coUpdateScale(duration, toScale));
	}
	/// <summary>
	/// In the first phase the scale grows from orgScale by toScale × curve over 0.8 s, then holds
	/// at the curve's end until duration has elapsed; a shorter duration stops partway. In the
	/// second phase toScale is negated and, over another 0.8 s, the scale moves from its current
	/// value back by the same curve. orgScale is then set exactly. Pausing freezes both phases.
	/// </summary>
	IEnumerator coUpdateScale(float duration, float toScale)
	{
		bool scaleUp = true;
		float curScale = orgScale;
		while (true)
		{
			if (scaleUp == false)
			{
				curScale = GetScale().x;
				toScale = -toScale;
			}

			float aniTime = 0.8f;
			float sumTimeForFinish = 0f;
			float sumTime = 0f;
			while (true)
			{
				if (SingletonMono_Destroyable<GameManager>.Instance.IsPause())
				{
					yield return null;
					continue;
				}
				sumTime = Mathf.Clamp(sumTime + SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true), 0f, aniTime);
				if (scaleUp)
				{
					sumTimeForFinish = Mathf.Clamp(sumTimeForFinish + SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true), 0f, duration);
				}
				SetScale(curScale + (toScale * SingletonMono_Destroyable<UnitManager>.Instance.curveForScale.Evaluate(sumTime / aniTime)));
				if (scaleUp)
				{
					if (sumTimeForFinish == duration)
					{
						break;
					}
				}
				else
				{
					if (sumTime == aniTime)
					{
						sumTime = aniTime;
						break;
					}
				}

				yield return null;
			}

			if (scaleUp == false)
			{
				break;
			}
			scaleUp = false;

			yield return null;
		}
		SetScale(orgScale);
	}
	public void StartDotHeal(Unit caster, float healPercent, int duration)
	{
		StartCoroutine(coStartDotHeal(caster, healPercent, duration));
	}
	/// <summary>
	/// sumTime starts at 1, so the first heal lands on the first frame and one more follows each
	/// second of battle time. Each heal is max HP × healPercent / duration; for example, 0.3 over 3
	/// heals 10% at 0, 1 and 2 s. A duration of 0 heals nothing. The caster is passed as the
	/// source, so ticks stop counting once the caster is dead.
	/// </summary>
	IEnumerator coStartDotHeal(Unit caster, float healPercent, int duration)
	{
		float sumTime = 1f;
		int cnt = 0;
		while (cnt != duration)
		{
			sumTime = Mathf.Clamp(sumTime + SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true), 0f, 1f);
			if (sumTime == 1f)
			{
				sumTime = 0f;
				cnt++;
				SetDamage(caster, eDamageType.Heal, Util.ToLong(GetMaxHP() * healPercent / duration));
			}

			if (cnt == duration)
			{
				break;
			}
			yield return null;
		}
	}
	public void RemoveDebuff()
	{
		SingletonMono_Destroyable<BulletManager>.Instance.RemoveBullet(this, eSkillType.Debuff);
	}
	public eUnitJob GetJob()
	{
		return Util.GetUnitJob(unitID);
	}
	/// <summary>
	/// Remove already stops coroutines, cancels invokes and returns the object to the pool.
	/// </summary>
	public void StopProcess()
	{
		Remove();
		StopAllCoroutines();
		CancelInvoke();
	}
	#endregion
}
