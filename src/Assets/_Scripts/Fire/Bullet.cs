/*
 * Runs one pooled projectile or effect from launch to removal. Init resets every timer and
 * per-shot flag from a BulletInfo, then fixes the goal, visuals, rotation and particles. After
 * that, BattleUpdate is ticked from outside: it waits out startDelayTime, calls StartFire once,
 * then moves the object each tick through UpdateBullet for sprite bullets or UpdateEffect for
 * effect prefabs, switching on bulletType. Hits go through the SetDamage overloads, which call
 * Unit.SetDamage and may spawn follow-up effects. DoDestroy runs the final effect, unregisters
 * from BulletManager and hands the object back to PoolingManager, so the next Init must undo
 * everything the last shot changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Bullet : MonoBehaviour
{
	/// <summary>
	/// Configuration for the current shot; nearly every method reads it, so Init must run before
	/// BattleUpdate or any other call.
	/// </summary>
	public BulletInfo bi;

	/// <summary>
	/// Launch point, used as the Bezier start and as the origin for maxFlyDistance.
	/// </summary>
	private Vector2 firedPos = Vector2.zero;
	private Vector2 prevPos = Vector2.zero;
	/// <summary>
	/// Units a direction-flying shot has already hit, so each enemy is damaged at most once per
	/// shot; cleared in Init because the instance is reused.
	/// </summary>
	private List<Unit> damagedUnit = new List<Unit>();

	/// <summary>
	/// Destination captured in Init; GetTargetPos and GetGoalPos fall back to it once the target is
	/// dead.
	/// </summary>
	public Vector2 goalPos = Vector2.zero;

	public bool debugThis = true;

	/// <summary>
	/// Once true, the update methods stop moving the object and dealing damage.
	/// </summary>
	private bool hitted;
	/// <summary>
	/// finishTime plus a half-second margin; zero disables the auto-destroy countdown in
	/// UpdateEffect.
	/// </summary>
	private float autoDestroyTime = 0f;

	/// <summary>
	/// Hard cap in seconds after firing; BattleUpdate destroys the object when sumTime reaches it.
	/// </summary>
	private const float maxLifeTime = 30f;
	/// <summary>
	/// Set after the first SetDamageByBullet call; with a finishAni, the second call destroys
	/// instead of damaging again, and movement stops from then on.
	/// </summary>
	private bool playedBulletAni = false;

	private tk2dSpriteAnimator animator;
	private tk2dSprite sprite;
	private bool fired;

	public PoolingObjectInfo poi;
	private float sumTimeForDelayFire;
	private float sumTimeForPlay;
	private float sumTime;

	private float sumTimeForCurve;

	private float sumTimeForAutoDestroy;
	private float sumTimeForDestroy;
	private float delayDestroyTime;
	/// <summary>
	/// Re-entry guard: DoDestroy -&gt; RunJustFinishEffect -&gt; SetDamage -&gt; SetDamageByBullet
	/// can call DoDestroy again, and this flag makes that inner call return.
	/// </summary>
	private bool destroying;

	/// <summary>
	/// Every field is reset first because pooled instances keep values from their previous shot.
	/// </summary>
	public void Init(BulletInfo bi)
	{
		this.bi = bi;

		this.damagedUnit.Clear();
		this.fired = false;
		this.hitted = false;
		this.playedBulletAni = false;
		this.sumTimeForDelayFire = 0f;
		this.delayDestroyTime = 0f;
		this.sumTimeForPlay = 0f;
		sumTime = 0f;
		sumTimeForCurve = 0f;
		sumTimeForAutoDestroy = 0f;
		sumTimeForDestroy = 0f;
		autoDestroyTime = 0f;

		// DelayDamage takes a separate short path: it gets no goal, visuals or rotation setup,
		// only a position and a scheduled hit.
		if (bi.bulletType == eBulletType.DelayDamage)
		{
			this.InitDelayDamage();
			return;
		}

		if (bi.bulletType == eBulletType.FlyToGoal || bi.bulletType == eBulletType.CurveToGoal)
		{
			// A zero goalPos in BulletInfo is treated as unset, so the target's current hit
			// position is used instead.
			if (bi.goalPos == Vector2.zero)
			{
				this.goalPos = bi.target.GetHitPos();
			}
			else
			{
				this.goalPos = bi.goalPos;
			}
		}
		else
		{
			this.goalPos = this.GetTargetPos();
		}
		this.firedPos = bi.initPos;
		if (bi.gpt == eGamePrefabType.Bullet)
		{

			this.sprite = base.gameObject.GetComponent<tk2dSprite>();
			this.animator = base.gameObject.GetComponent<tk2dSpriteAnimator>();
			this.animator.AnimationCompleted = new System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(this.AnimationCompleteDelegate);
			// The sprite is made transparent so it stays hidden during the start delay;
			// StartFire's default branch makes it white.
			this.sprite.color = Color.clear;
			// Toggles the first child by showTrail, so bullet prefabs are expected to have at
			// least one child.
			base.transform.GetChild(0).gameObject.SetActive(bi.showTrail);
			base.transform.localScale = new Vector3(bi.bulletScale, bi.bulletScale, 1f);
		}
		// A parented object is left at its current local position.
		if (bi.parentTranform == null)
		{
			SetCurPos(firedPos);
		}
		if (bi.initScale != Vector3.zero)
		{
			transform.localScale = bi.initScale;
		}

		if (bi.finishTime > 0f)
		{
			autoDestroyTime = bi.finishTime + 0.5f;
		}

		if (bi.initRotate != Vector3.zero)
		{
			// Rotation is reset first so initRotate is applied as an absolute angle, not on top of
			// a rotation left over from the last shot.
			transform.rotation = Quaternion.identity;


			transform.Rotate(bi.initRotate);
		}
		if (bi.canRotate)
		{
			this.Rotate();
		}

		if (bi.isSciFiEffect)
		{

			// Turns the object's forward axis toward the target, and that direction becomes the
			// impact normal.
			transform.LookAt(bi.target.GetCurPos());
			gameObject.GetComponent<ProjectileScript>().impactNormal = transform.forward.normalized;
		}

		MagicalFX.FX_ShakeCamera shake = gameObject.GetComponent<MagicalFX.FX_ShakeCamera>();
		if (shake != null)
		{
			shake.DoShake();
		}

		if (bi.isFissureEffect)
		{
			MagicalFX.FX_SpawnDirection fX_SpawnDirection = transform.GetComponent<MagicalFX.FX_SpawnDirection>();
			fX_SpawnDirection.DoReset();
			fX_SpawnDirection.Direction = bi.goalDirection;
			fX_SpawnDirection.attacker = bi.attacker;
			fX_SpawnDirection.damage = bi.damage;
		}
		if (bi.target != null)
		{
			// Written into the BulletInfo itself, so anything else holding the same object sees
			// the updated goal.
			bi.goalPos = bi.target.GetHitPos();
		}

		ParticleSystem ps = gameObject.GetComponent<ParticleSystem>();
		if (ps != null)
		{
			// Stop followed by Play restarts the particle system from the beginning for a reused
			// instance.
			ps.Stop();
			ps.Play();
		}
		Util.SetLayer(gameObject.transform, eLayerType.Default);
		ParticleSystem[] childPSes = gameObject.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < childPSes.Length; i++)
		{
			// Each child particle renderer gets sorting order 20 plus orgSortOrder; for example,
			// orgSortOrder 3 gives 22.
			if (bi.addLayerOrder == true)
			{
				ParticleSystemRenderer psr = childPSes[i].GetComponent<ParticleSystemRenderer>();
				if (psr != null)
				{
					psr.sortingOrder = 20 + bi.orgSortOrder;
				}
			}
		}
	}
	/// <summary>
	/// Invoke can only call the parameterless SetDamage, which picks the bullet or effect path. It
	/// runs on Unity's own clock, not GameManager's delta time, and DoDestroy's CancelInvoke drops
	/// it if still pending.
	/// </summary>
	private void InitDelayDamage()
	{
		this.SetCurPos(bi.initPos);
		base.Invoke("SetDamage", bi.delayDamageTime);
	}

	/// <summary>
	/// Buff-type skill effects act on the target immediately and never show the sprite; only the
	/// default branch makes the bullet visible and plays its animation.
	/// </summary>
	private void StartFire()
	{
		this.fired = true;
		switch (bi.skillEffectType)
		{

			case eSkillEffectType.Clean:
				bi.target.RemoveDebuff();
				break;

			case eSkillEffectType.BloodLust:
				bi.target.StartUpScale(bi.finishTime, 0.1f);
				break;
			case eSkillEffectType.Gigantic:
				bi.target.StartUpScale(bi.finishTime, 0.2f);
				break;
			case eSkillEffectType.DotHeal:
				bi.target.StartDotHeal(bi.attacker, bi.skillEffectValue, Mathf.CeilToInt(bi.finishTime));
				break;
			case eSkillEffectType.Blessing:
				StartCoroutine(coStartBlessing());
				break;
			case eSkillEffectType.PoisonCloud:
				StartCoroutine(coStartPoisonCloud());
				break;
			default:
				if (bi.gpt == eGamePrefabType.Bullet)
				{
					this.sprite.color = Color.white;
					this.animator.Play(bi.ani);
				}
				break;

		}
	}

	/// <summary>
	/// Ticks every tickTimeToDamage seconds for floor(finishTime / tickTimeToDamage) ticks; for
	/// example, 5 and 1.5 give 3 ticks. Clamping makes sumTime land exactly on the tick length, so
	/// the equality test works. If finishTime is shorter than one tick, totalCnt is 0 and the loop
	/// ends after its first frame without damage.
	/// </summary>
	IEnumerator coStartPoisonCloud()
	{
		var sumTime = 0f;
		var cnt = 0;
		int totalCnt = (int)(bi.finishTime / bi.tickTimeToDamage);
		while (true)
		{
			sumTime = Mathf.Clamp(sumTime + SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true), 0f, bi.tickTimeToDamage);
			yield return null;
			if (sumTime == bi.tickTimeToDamage)
			{
				cnt++;
				sumTime = 0f;
				List<Unit> units = SingletonMono_Destroyable<UnitManager>.Instance.GetRangeInUnit(this.GetCurPos(), this.bi.affectRange, this.bi.attacker.GetEnemyTeam());
				for (int i = 0; i < units.Count; i++)
				{
					Unit unit = units[i];
					// Ratio of the unit's current HP: 1% by default, skillEffectValue for Normal
					// and Elite units, and 30% of skillEffectValue in the three listed modes. For
					// example, skillEffectValue 0.1 in PvP takes 3% per tick.
					var damageRatio = 0.01f;
					if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.PvP
					   || SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.GuildHeadHeroBattle
					   || SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.InfinityDungeon)
					{
						damageRatio = bi.skillEffectValue * 0.3f;
					}
					else if (unit.unitLevelType == eUnitLevelType.Normal || unit.unitLevelType == eUnitLevelType.Elite)
					{
						damageRatio = bi.skillEffectValue;
					}
					// Based on current HP, so each tick removes less than the one before.
					var damage = Util.ToLong(unit.GetCurHP() * damageRatio);
					this.SetDamage(unit, this.bi.attacker, eDamageType.MagicDamage, damage, 0f);
				}
			}
			if (cnt == totalCnt)
			{
				break;
			}
		}
		yield return null;
	}

	/// <summary>
	/// Heals allies in range once per second by maxHP times skillEffectValue; finishTime 3.5 gives
	/// 3 heals.
	/// </summary>
	IEnumerator coStartBlessing()
	{
		var sumTime = 0f;
		var cnt = 0;
		int totalCnt = (int)(bi.finishTime / 1f);
		while (true)
		{
			sumTime = Mathf.Clamp(sumTime + SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true), 0f, 1f);
			yield return null;
			if (sumTime == 1f)
			{
				cnt++;
				sumTime = 0f;
				List<Unit> units = SingletonMono_Destroyable<UnitManager>.Instance.GetRangeInUnit(this.GetCurPos(), this.bi.affectRange, this.bi.attacker.GetTeam());
				for (int i = 0; i < units.Count; i++)
				{
					Unit unit = units[i];
					var damage = Util.ToLong(unit.GetMaxHP() * this.bi.skillEffectValue);
					this.SetDamage(unit, this.bi.attacker, eDamageType.Heal, damage, 0f);
				}
			}
			if (cnt == totalCnt)
			{
				break;
			}
		}
		yield return null;
	}

	/// <summary>
	/// Skipped when rotationOnFire is set, because UpdateEffect spins those objects itself. Local
	/// rotation is reset so InverseTransformPoint measures the target in an unrotated frame, and
	/// Atan2's radian result is scaled to degrees. With initAngleY above 0, the object tilts around
	/// x and y instead of turning around z.
	/// </summary>
	private void Rotate()
	{
		if (bi.rotationOnFire == true)
		{
			return;
		}
		this.transform.localRotation = Quaternion.identity;
		Vector3 vector = this.transform.InverseTransformPoint(this.GetTargetPos());
		float num = Mathf.Atan2(vector.y, vector.x) * 57.29578f;
		if (bi.initAngleY > 0f)
		{
			this.transform.Rotate(-num, bi.initAngleY, 0f);
			return;
		}
		this.transform.Rotate(0f, 0f, num - bi.initAngle);
	}

	/// <summary>
	/// Before firing, delay time accumulates and StartFire runs on the first tick after it reaches
	/// startDelayTime; that tick does no movement. With startDelayTime 0, the first tick fires and
	/// movement begins on the next.
	/// </summary>
	public void BattleUpdate()
	{
		if (!this.fired)
		{
			if (this.sumTimeForDelayFire < bi.startDelayTime)
			{
				this.sumTimeForDelayFire += SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true);
			}
			else
			{
				StartFire();
			}
			return;
		}
		// sumTime counts only from firing, so the 30-second cap excludes the start delay.
		if (this.sumTime < maxLifeTime)
		{
			this.sumTime += SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true);
		}
		else
		{
			DoDestroy();
			return;
		}

		if (bi.gpt == eGamePrefabType.Bullet)
		{
			UpdateBullet();
		}
		else
		{
			UpdateEffect();
		}
	}
	/// <summary>
	/// A positive finishTime makes this a timed bullet: damage lands once sumTimeForPlay passes
	/// finishTime, and destruction follows at autoDestroyTime. The movement branches below still
	/// run on the same tick.
	/// </summary>
	private void UpdateBullet()
	{
		if (hitted == true)
		{
			return;
		}
		if (this.bi.realTimeRotate)
		{
			this.Rotate();
		}
		if (bi.finishTime > 0f)
		{
			// When either the attacker or the target dies, the shot is removed without dealing
			// damage.
			if (bi.destroyWhenTargetDead)
			{
				if (bi.attacker.IsDead())
				{
					DoDestroy();
					return;
				}
				if (bi.target.IsDead())
				{
					DoDestroy();
					return;
				}
			}
			if (this.sumTimeForPlay < autoDestroyTime)
			{
				this.sumTimeForPlay += SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true);

				// For example, finishTime 2: damage on the first tick past 2 s, destroy at 2.5 s.
				if (this.sumTimeForPlay > bi.finishTime && hitted == false)
				{
					if (bi.target != null)
					{
						SetDamage(bi.target, bi.attacker, bi.damageType, Util.ToLong(bi.damage));
						List<Unit> units = SingletonMono_Destroyable<UnitManager>.Instance.GetInRangeSameTeamUnit(bi.target, bi.affectRange);
						for (int i = 0; i < units.Count; i++)
						{
							SetDamage(units[i], bi.attacker, bi.damageType, Util.ToLong(bi.damage * bi.affectRangeDamageFactor));
						}
					}
					hitted = true;
				}
			}
			else
			{
				DoDestroy();
			}
		}

		if (bi.bulletType == eBulletType.FlyToGoal || bi.bulletType == eBulletType.FlyToDirection)
		{
			if (this.playedBulletAni == false)
			{
				if (bi.bulletType == eBulletType.FlyToDirection)
				{
					if (bi.flyDirection == Vector2.zero)
					{
						// The direction is fixed on the first moving tick and stored back into
						// BulletInfo, so the shot flies straight from then on.
						bi.flyDirection = (this.GetTargetPos() - this.GetCurPos()).normalized;
					}
					var curPos = this.GetCurPos() + bi.flyDirection * SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true) * bi.velocity;
					SetCurPos(curPos);

					float distance = Vector2.Distance(this.firedPos, this.GetCurPos());
					// Hits count only inside maxFlyDistance from the launch point; beyond it the
					// bullet keeps flying harmlessly until maxLifeTime.
					if (distance < bi.maxFlyDistance)
					{
						var enemies = SingletonMono_Destroyable<UnitManager>.Instance.GetEnemies(bi.attacker);
						for (int i = 0; i < enemies.Count; i++)
						{
							if (enemies[i].IsDead() == true)
							{
								continue;
							}
							var alReadyDamaged = false;
							for (int j = 0; j < damagedUnit.Count; j++)
							{
								if (enemies[i] == damagedUnit[j])
								{
									alReadyDamaged = true;
									break;
								}
							}
							if (alReadyDamaged == true)
							{
								continue;
							}
							distance = Vector2.Distance(enemies[i].GetCurPos(), this.GetCurPos());
							if (distance < bi.affectRange)
							{
								SetDamage(enemies[i], bi.attacker,bi.damageType, bi.damage);
								damagedUnit.Add(enemies[i]);
							}
						}
					}
				}
				else
				{
					// Homing step: if moving one step would pass the target, the direction to the
					// target flips and dot becomes 0 or less, so the bullet snaps onto the goal.
					// On the next tick the positions match and SetDamageByBullet runs.
					if (this.GetGoalPos() != this.GetCurPos())
					{
						var direction = (this.GetTargetPos() - this.GetCurPos()).normalized;
						var curPos = this.GetCurPos() + direction * SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true) * bi.velocity;
						var newDirection = (this.GetTargetPos() - curPos).normalized;

						var dot = Vector2.Dot(direction, newDirection);						
						if (dot <= 0) 
						{
							SetCurPos(this.GetGoalPos());
						}
						else
						{
							SetCurPos(curPos);
						}
					}
					else
					{
						SetDamageByBullet();
					}
				}
			}
		}
		else if (bi.bulletType == eBulletType.CurveToGoal)
		{
			// Time is clamped so it reaches exactly timeToGoal. Progress is multiplied by game
			// speed, so with timeToGoal 1 and speed 2, alpha is 1 at 0.5 s and keeps rising to 2
			// while the clock runs on.
			this.sumTimeForCurve = Mathf.Clamp(this.sumTimeForCurve + SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true), 0f, bi.timeToGoal);

			var alphaNum = this.sumTimeForCurve / bi.timeToGoal * SingletonMono_Destroyable<GameManager>.Instance.GetGameSpeed();
			var curveHeight = bi.curveHeight;
			// An attacker below the target gets an arc 1 unit higher.
			if (this.bi.attacker.GetCurPos().y < this.GetTargetPos().y)
			{
				curveHeight += 1f;
			}

			var newPos = Util.Bezier(this.firedPos, this.GetTargetPos(), alphaNum, curveHeight);

			// With rotation reset, the next point in local space gives the angle of travel, so the
			// sprite faces along the curve.
			transform.localRotation = Quaternion.identity;

			Vector3 direction;
			direction = transform.InverseTransformPoint(newPos);

			float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

			transform.Rotate(0, 0, angle - bi.initAngle);
			this.SetCurPos(newPos);

			if (this.sumTimeForCurve == bi.timeToGoal)
			{
				SetDamageByBullet();
			}
		}
	}

	/// <summary>
	/// Two independent countdowns can remove an effect: autoDestroyTime from Init and
	/// delayDestroyTime from DelayDestroy. A zero value disables either one.
	/// </summary>
	private void UpdateEffect()
	{
		if (autoDestroyTime > 0 && this.sumTimeForAutoDestroy < autoDestroyTime)
		{
			this.sumTimeForAutoDestroy += SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true);
		}
		else if (autoDestroyTime > 0)
		{
			DoDestroy();
			return;
		}

		if (delayDestroyTime > 0 && this.sumTimeForDestroy < delayDestroyTime)
		{
			this.sumTimeForDestroy += SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true);
		}
		else if (delayDestroyTime > 0)
		{
			DoDestroy();
			return;
		}

		if (hitted == true)
		{
			return;
		}

		if (bi.rotationOnFire)
		{
			// Spins one full turn every 0.2 seconds of game time.
			var value = (SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true)/0.2f) * 360f;
			this.transform.Rotate(new Vector3(0, 0,value));
		}

		switch (bi.bulletType)
		{
			// Direct effects act on their first update. justEffect and destroyAfterEffect skip
			// damage here; the destroyAfterEffect case is damaged later in RunJustFinishEffect.
			// Removal is scheduled 2 s out, or finishTime + 0.5 s, unless a delay was already set.
			case eBulletType.Direct:
				hitted = true;
				if (bi.justEffect || bi.destroyAfterEffect)
				{
					//nothing
				}
				else
				{
					SetDamage();
				}
				if (this.delayDestroyTime == 0f)
				{
					if (bi.finishTime == 0)
					{
						this.DelayDestroy(2f);
					}
					else
					{
						this.DelayDestroy(bi.finishTime + 0.5f);
					}
				}
				break;
			case eBulletType.FlyToDirection:
				// Non-piercing FlyToDirection effects do nothing here; piercing ones travel until
				// they are 20 units from the attacker's hit position.
				if (bi.isPiercing)
				{
					if (bi.flyDirection == Vector2.zero)
					{
						bi.flyDirection = (this.GetTargetPos() - this.GetCurPos()).normalized;
					}
					var curPos = this.GetCurPos() + bi.flyDirection * SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true) * bi.velocity;
					SetCurPos(curPos);

					float distance;
					distance = Vector2.Distance(this.GetCurPos(), bi.attacker.GetHitPos());
					if (distance > 20)
					{
						hitted = true;
						DoDestroy();
					}

					//관통
					var enemies = SingletonMono_Destroyable<UnitManager>.Instance.GetEnemies(bi.attacker);
					for (int i = 0; i < enemies.Count; i++)
					{
						if (enemies[i].IsDead() == true)
						{
							continue;
						}
						var alReadyDamaged = false;
						for (int j = 0; j < damagedUnit.Count; j++)
						{
							if (enemies[i] == damagedUnit[j])
							{
								alReadyDamaged = true;
								break;
							}
						}
						if (alReadyDamaged == true)
						{
							continue;
						}
						distance = Vector2.Distance(enemies[i].GetCurPos(), this.GetCurPos());
						if (distance < bi.affectRange)
						{
							SetDamage(enemies[i], bi.attacker, bi.damageType, bi.damage);
							damagedUnit.Add(enemies[i]);
						}
					}
				}
				break;
			case eBulletType.FlyToGoal:

				// Re-aims every tick. A dot of -0.95 or less means the step carried it nearly
				// head-on past the target, so it snaps there, damages and is removed.
				bi.flyDirection = (this.GetTargetPos() - this.GetCurPos()).normalized;
				var newPos = this.GetCurPos() + bi.flyDirection * SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true) * bi.velocity;
				var curDirection = (this.GetTargetPos() - newPos).normalized;

				float dot;
				dot = Vector2.Dot(bi.flyDirection, curDirection);
				if (dot <= -0.95f)
				{
					SetCurPos(this.GetTargetPos());
					hitted = true;
					SetDamage();
					DoDestroy();
				}
				else
				{
					SetCurPos(newPos);
				}
				break;
			case eBulletType.CurveToGoal:
				this.sumTimeForCurve = Mathf.Clamp(this.sumTimeForCurve + SingletonMono_Destroyable<GameManager>.Instance.GetDeltaTime(true), 0f, bi.timeToGoal);

				var alphaNum = this.sumTimeForCurve / bi.timeToGoal * SingletonMono_Destroyable<GameManager>.Instance.GetGameSpeed();
				var curveHeight = bi.curveHeight;
				if (this.bi.attacker.GetCurPos().y < this.GetTargetPos().y)
				{
					curveHeight += 1f;
				}

				var newBezierPos = Util.Bezier(this.firedPos, this.GetTargetPos(), alphaNum, curveHeight);

				transform.localRotation = Quaternion.identity;

				Vector3 bezierDirection;
				bezierDirection = transform.InverseTransformPoint(newBezierPos);

				float bezierAngle = Mathf.Atan2(bezierDirection.y, bezierDirection.x) * Mathf.Rad2Deg;

				transform.Rotate(0, 0, bezierAngle - bi.initAngle);

				this.SetCurPos(newBezierPos);

				if (this.sumTimeForCurve == bi.timeToGoal)
				{
					hitted = true;
					SetDamage();
					DoDestroy();
				}
				break;

		}
	}

	/// <summary>
	/// Restarts the removal countdown; only UpdateEffect reads it, so Bullet-type prefabs are not
	/// affected.
	/// </summary>
	public void DelayDestroy(float time)
	{
		this.sumTimeForDestroy = 0f;
		this.delayDestroyTime = time;
	}

	/// <summary>
	/// World position reduced to x and y.
	/// </summary>
	public Vector2 GetCurPos()
	{
		return this.transform.position;
	}

	/// <summary>
	/// Priority: a fixed targetPos for FlyToDirection, then bi.goalPos when there is no target, the
	/// stored goalPos when the target is dead, otherwise the live hit position.
	/// </summary>
	public Vector2 GetTargetPos()
	{
		if (bi.bulletType == eBulletType.FlyToDirection)
		{
			return bi.targetPos;
		}
		if (bi.target == null)
		{
			return bi.goalPos;
		}

		if (bi.target.IsDead() == true)
		{
			return this.goalPos;
		}
		return bi.target.GetHitPos();
	}

	/// <summary>
	/// Like GetTargetPos, but a missing target falls back to the field captured in Init rather than
	/// bi.goalPos.
	/// </summary>
	public Vector2 GetGoalPos()
	{
		if (bi.target == null)
		{
			return this.goalPos;
		}

		if (bi.target.IsDead() == true)
		{
			return this.goalPos;
		}
		return bi.target.GetHitPos();
	}

	/// <summary>
	/// Writes localPosition, which equals the world position only when the object has no parent;
	/// effects are held at z -5.
	/// </summary>
	private void SetCurPos(Vector3 position)
	{

		if (bi.gpt == eGamePrefabType.Effect)
		{
			position.z = -5f;
		}
		this.transform.localPosition = position;
	}
	/// <summary>
	/// Called only from RunJustFinishEffect.
	/// </summary>
	private void PlaySound()
	{
		if (bi.hitSound != string.Empty)
		{
			SingletonMono_Destroyable<SoundManager>.Instance.PlaySound(bi.hitSound);
		}
	}
	/// <summary>
	/// Parameterless entry point, also the method named in InitDelayDamage's Invoke.
	/// </summary>
	private void SetDamage()
	{
		if (this.bi.gpt == eGamePrefabType.Bullet)
		{
			SetDamageByBullet();
		}
		else
		{
			SetDamageByEffect();
		}
	}
	/// <summary>
	/// With no target, units of the attacker's enemy team around bi.goalPos take damage scaled by
	/// affectRangeDamageFactor. With a target, nearby teammates of the target take scaled damage
	/// and scaled fixedDamage, while the target takes the full amount plus fixedDamage. For
	/// example, damage 100 with factor 0.5 gives splash 50.
	/// </summary>
	private void SetDamageByEffect()
	{
		if (bi.target == null)
		{
			if (bi.affectRange > 0f)
			{
				var units = SingletonMono_Destroyable<UnitManager>.Instance.GetInRangeEnemyTeamUnit(bi.attacker, bi.goalPos, bi.affectRange);
				for (int i = 0; i < units.Count; i++)
				{
					SetDamage(units[i], bi.attacker, bi.damageType, Util.ToLong(bi.damage * bi.affectRangeDamageFactor));
				}
			}
			RunFinishEffect(bi.goalPos);
			return;
		}
		var totaldamage = GetTotalDamage(bi.target);
		if (bi.affectRange > 0f)
		{
			var units = SingletonMono_Destroyable<UnitManager>.Instance.GetInRangeSameTeamUnit(bi.target, bi.affectRange);
			totaldamage = GetTotalDamage(bi.target);
			for (int i = 0; i < units.Count; i++)
			{
				SetDamage(units[i], bi.attacker, bi.damageType, GetTotalDamage(units[i], bi.affectRangeDamageFactor), bi.fixedDamage * bi.affectRangeDamageFactor);
			}

			SetDamage(bi.target, bi.attacker, bi.damageType, totaldamage, bi.fixedDamage);
		}
		else
		{
			SetDamage(bi.target, bi.attacker, bi.damageType, totaldamage, bi.fixedDamage);
		}

		if (bi.target != null)
		{
			RunFinishEffect(bi.target.GetHitPos());
		}

	}

	/// <summary>
	/// Spawns the configured follow-up effect inside the damaged unit's effect container; its
	/// duration goes through the unit's GetDebuffDuration.
	/// </summary>
	private void RunAfterDamageEffect(Unit target)
	{
		if (target == null)
		{
			return;
		}
		if (bi.afterDamageEffect == null)
		{
			return;
		}

		Effect effect = EffectManager.GetEffect(bi.afterDamageEffect.effectType);
		BulletInfo es = effect.GetBulletInfo();

		es.justEffect = true;
		es.skillType = bi.afterDamageEffect.skillType;
		es.target = target;
		es.parentTranform = target.GetEffectContainer(bi.containerType);
		es.finishTime = target.GetDebuffDuration(bi.afterDamageEffect.skillEffectDurationTime);
		es.skillEffectType = bi.afterDamageEffect.skillEffectType;
		es.skillEffectValue = bi.afterDamageEffect.skillEffectValue;
		SingletonMono_Destroyable<BulletManager>.Instance.CreateBullet(es);

	}

	/// <summary>
	/// bi.damage times the factor, rounded through Util.ToLong; for example, 120 × 0.25 gives 30.
	/// </summary>
	private long GetTotalDamage(Unit target, float affectRangeDamageFactor = 1)
	{

		return Util.ToLong(bi.damage * affectRangeDamageFactor);
	}

	/// <summary>
	/// destroyAfterEffect is skipped here because DoDestroy handles it through RunJustFinishEffect.
	/// SetDamageByBullet returns at once for non-bullet prefabs. Then a 2-second finish effect is
	/// spawned at pos, or finishBulletInfo when there is no finishEffect.
	/// </summary>
	private void RunFinishEffect(Vector2 pos)
	{
		if (bi.destroyAfterEffect)
		{
			return;
		}

		if (bi.finishAni == string.Empty || bi.gpt != eGamePrefabType.Bullet)
		{
			this.SetDamageByBullet();
		}
		else
		{

			this.animator.Play(bi.finishAni);
			this.SetDamageByBullet();

		}

		if (bi.justEffect == false)
		{
			if (bi.finishEffect != null)
			{
				BulletInfo es = bi.finishEffect.GetBulletInfo();
				es.justEffect = true;

				es.finishTime = 2f;
				es.initPos = pos;
				SingletonMono_Destroyable<BulletManager>.Instance.CreateBullet(es);

				if (bi.finishSkillEffectType == eSkillEffectType.Stun)
				{
					Effect effect = EffectManager.GetEffect(eEffectType.StunEffect);
					BulletInfo esi = effect.GetBulletInfo();
					esi.skillEffectType = bi.finishSkillEffectType;
					esi.skillEffectValue = 0f;
					esi.finishTime = bi.finishSkillEffectValue;
					esi.attacker = bi.attacker;
					// Stun goes to stunnable units near the current position on the target's team,
					// or on the attacker's enemy team when there is no target; it lasts
					// finishSkillEffectValue seconds.
					var units = SingletonMono_Destroyable<UnitManager>.Instance.GetInRangeSameTeamUnit(bi.target != null ? bi.target.GetTeam() : bi.attacker.GetEnemyTeam(), GetCurPos(), bi.affectRange);
					for (int i = 0; i < units.Count; i++)
					{
						Unit unit = units[i];
						if (unit.CanStun() == false)
						{
							continue;
						}
						esi.justEffect = true;
						esi.parentTranform = unit.GetEffectContainer(esi.containerType);
						esi.target = unit;

						SingletonMono_Destroyable<BulletManager>.Instance.CreateBullet(esi);

					}
				}

			}
			else
			{
				if (bi.finishBulletInfo != null)
				{
					SingletonMono_Destroyable<BulletManager>.Instance.CreateBullet(bi.finishBulletInfo);
				}
			}
		}
	}

	/// <summary>
	/// Runs from DoDestroy and acts only for destroyAfterEffect shots. It spawns the finish effect
	/// and stun like RunFinishEffect, plays the hit sound, and only then applies damage.
	/// </summary>
	private void RunJustFinishEffect(Vector2 pos)
	{
		if (bi.destroyAfterEffect)
		{
			if (bi.finishEffect != null)
			{
				BulletInfo es = bi.finishEffect.GetBulletInfo();
				es.justEffect = true;

				es.finishTime = 2f;
				es.initPos = pos;
				SingletonMono_Destroyable<BulletManager>.Instance.CreateBullet(es);
				this.PlaySound();

				if (bi.finishSkillEffectType == eSkillEffectType.Stun)
				{
					Effect effect = EffectManager.GetEffect(eEffectType.StunEffect);
					BulletInfo esi = effect.GetBulletInfo();
					esi.skillEffectType = bi.finishSkillEffectType;
					esi.skillEffectValue = 0f;
					esi.finishTime = bi.finishSkillEffectValue;
					esi.attacker = bi.attacker;
					var units = SingletonMono_Destroyable<UnitManager>.Instance.GetInRangeSameTeamUnit(bi.target != null ? bi.target.GetTeam() : bi.attacker.GetEnemyTeam(), GetCurPos(), bi.affectRange);
					for (int i = 0; i < units.Count; i++)
					{
						Unit unit = units[i];
						if (unit.CanStun() == false)
						{
							continue;
						}
						esi.justEffect = true;
						esi.parentTranform = unit.GetEffectContainer(esi.containerType);
						esi.target = unit;

						SingletonMono_Destroyable<BulletManager>.Instance.CreateBullet(esi);

					}
				}
				this.SetDamage();
			}
			else
			{
				if (bi.finishBulletInfo != null)
				{
					SingletonMono_Destroyable<BulletManager>.Instance.CreateBullet(bi.finishBulletInfo);
				}
			}
		}
	}
	/// <summary>
	/// Registered in Init and fires on completion of any clip. For Direct bullets, or any bullet
	/// with a finishAni, it drives SetDamageByBullet's second phase.
	/// </summary>
	private void AnimationCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		if (bi.bulletType == eBulletType.Direct)
		{
			this.SetDamageByBullet();
		}
		else if (bi.finishAni != string.Empty)
		{
			this.SetDamageByBullet();
		}
	}
	/// <summary>
	/// Two phases. Without a finishAni, one call damages and destroys. With a finishAni, the first
	/// call plays it and damages; the next call, usually from the animation finishing, destroys.
	/// Timed non-curve bullets return early because UpdateBullet's timer deals their damage.
	/// </summary>
	private void SetDamageByBullet()
	{
		if (this.bi.gpt != eGamePrefabType.Bullet)
		{
			return;
		}
		if (bi.bulletType != eBulletType.CurveToGoal && bi.finishTime > 0f)
		{
			return;
		}
		var isDestoryTime = false;
		var isStartFinish = false;
		if (bi.finishAni == string.Empty)
		{
			isStartFinish = true;
			isDestoryTime = true;
		}
		else
		{
			this.animator.Play(bi.finishAni);
			if (this.playedBulletAni == true)
			{
				isDestoryTime = true;
			}
			else
			{
				isStartFinish = true;
			}
		}
		if (isStartFinish == true)
		{
			if (bi.target != null)
			{
				SetDamage(bi.target, bi.attacker, bi.damageType, bi.damage);
				if (bi.affectRange > 0f)
				{
					var units = SingletonMono_Destroyable<UnitManager>.Instance.GetInRangeSameTeamUnit(bi.target, bi.affectRange);
					for (int i = 0; i < units.Count; i++)
					{
						SetDamage(units[i], bi.attacker,bi.damageType, Util.ToLong(bi.damage * bi.affectRangeDamageFactor));
					}
				}
				if (bi.finishEffect != null)
				{
					BulletInfo es = bi.finishEffect.GetBulletInfo();
					SingletonMono_Destroyable<BulletManager>.Instance.CreateBullet(es);
				}
			}
		}
		if (isDestoryTime == true)
		{
			this.DoDestroy();
		}
		this.playedBulletAni = true;
	}

	/// <summary>
	/// Passes the shot's skill effect, value and ignoreArmorRate along with the damage, then spawns
	/// any after-damage effect on the unit.
	/// </summary>
	private void SetDamage(Unit target, Unit attacker, eDamageType damageType, long damage, float fixedDamage = 0)
	{
		target.SetDamage(attacker, damageType, damage, this.bi.skillEffectType, this.bi.skillEffectValue, this.bi.ignoreArmorRate, fixedDamage);
		RunAfterDamageEffect(target);
	}

	/// <summary>
	/// Order: guard, stop updates, cancel a pending delayed hit, run the final effect at goalPos,
	/// then unregister and return to the pool. The guard is cleared at the end so the reused
	/// instance can be destroyed again.
	/// </summary>
	public void DoDestroy()
	{
		if (destroying)
		{
			return;
		}
		destroying = true;
		hitted = true;
		this.CancelInvoke();
		if (bi.isSciFiEffect)
		{
			gameObject.GetComponent<ProjectileScript>().OnHit();
		}
		RunJustFinishEffect(goalPos);

		SingletonMono_Destroyable<BulletManager>.Instance.RemoveBullet(this);
		SingletonMono<PoolingManager>.Instance.ReturnInPooling(this.poi);
		destroying = false;
    }

    /// <summary>
    /// Only logs the colliding object's name.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        Debug.Log("coll:" + coll.gameObject.name);
    }

	/// <summary>
	/// True when the target is missing or dead.
	/// </summary>
	private bool IsTargetNullOrDead()
	{
		if(bi.target == null)
		{
			return true;
		}
		if(bi.target.IsDead() == true)
		{
			return true;
		}
		return false;
	}
}
