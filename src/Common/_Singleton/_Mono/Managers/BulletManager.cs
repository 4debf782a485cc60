/*
 * Creates, updates and tears down battle bullets and effects taken from the object pool.
 * CreateBullet fires copies of a BulletInfo, and of its multiBulletInfo if present, through
 * FireBullet. FireBullet parents each bullet, records it in bulletList, records area-effect
 * bullets in areaBulletList, and registers it with its target. BattleUpdate ticks every tracked
 * bullet. RemoveBullet(Bullet) undoes that bookkeeping. The remaining methods choose which bullets
 * to DoDestroy by owner, effect type, skill type or mounting container, and GetEffectAreaValue
 * reads the area list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletManager : SingletonMono_Destroyable<BulletManager> {
    public GameObject bulletContainer;

    List<Bullet> bulletList = new List<Bullet>();
    List<Bullet> areaBulletList = new List<Bullet>();

    public void Init()
    {
        // Removes whatever is under bulletContainer so a new battle starts with no leftover bullet
        // objects.
        Util.DestroyChild(bulletContainer, true);
    }
	
	public void BattleUpdate()
    {
        for (int i = 0; i < bulletList.Count; i++)
        {
            bulletList[i].BattleUpdate();
        }
    }

    public void CreateBullet(BulletInfo bi) {
        // Bullets are fired from copies, so the caller's BulletInfo is not changed by the
        // per-bullet delay FireBullet writes.
        FireBullet(bi.Copy());
        if (bi.multiBulletInfo != null) {
            FireBullet(bi.multiBulletInfo.Copy());
        }
    }

    private void FireBullet(BulletInfo bi) {
        for (int i = 0; i < bi.bulletCount; i++) {
            // The pooled prefab is looked up by the effect type's enum name, within the prefab
            // category bi.gpt.
            PoolingObjectInfo fxObject = PoolingManager.Instance.GetPoolingObject(bi.gpt, bi.effectType.ToString());
            if (bi.parentTranform != null) {
                // When a buff effect is mounted on a parent, earlier bullets under that parent
                // with the same effect type are destroyed, so only the newest one of that type
                // stays there.
                if (bi.buffType != eBuffType.None) {
                    int childCount = bi.parentTranform.childCount;

                    for (int j = childCount - 1; j >= 0; j--) {
                        Bullet childBullet = bi.parentTranform.GetChild(j).GetComponent<Bullet>();
                        if (childBullet == null) {
                            continue;
                        }

                        if (childBullet.bi.effectType == bi.effectType) {
                            childBullet.DoDestroy();
                        }
                    }
                }                

                fxObject.go.transform.SetParent(bi.parentTranform);
            }
            else {
                fxObject.go.transform.SetParent(bulletContainer.transform);
            }

            fxObject.go.transform.localPosition = Vector3.zero;
            fxObject.go.transform.localScale = Vector3.one;
            fxObject.go.transform.localRotation = Quaternion.identity;

            // Bullets fire one after another: with delayPerBullet 0.1 and bulletCount 3 the start
            // delays are 0, 0.1 and 0.2. Each bullet gets its own copy, so the next pass's write
            // doesn't change earlier bullets.
            bi.startDelayTime = bi.delayPerBullet * i;

            Bullet temp = fxObject.go.GetComponent<Bullet>();
            if (temp == null) {
                temp = fxObject.go.AddComponent<Bullet>();
            }
            temp.poi = fxObject;
            temp.Init(bi.Copy());

            bulletList.Add(temp);

            // Only bullets with the AllDamageHitRateReduce skill effect go into areaBulletList,
            // the only list GetEffectAreaValue searches.
            if (bi.skillEffectType == eSkillEffectType.AllDamageHitRateReduce) {
                areaBulletList.Add(temp);
            }

            if (bi.target != null) {
                bi.target.AddBullet(temp.bi);
            }
        }
    }

    /// <summary>
    /// Undoes FireBullet's bookkeeping: unregisters the bullet's info from its target and removes
    /// it from both lists.
    /// </summary>
    public void RemoveBullet(Bullet bullet)
    {
        if (bullet.bi.target != null)
        {
            bullet.bi.target.RemoveBullet(bullet.bi);
        }

        bulletList.Remove(bullet);
        areaBulletList.Remove(bullet);
    }

    public void DestroyAll()
    {
        // Walks backwards so the loop stays valid if DoDestroy removes the bullet from bulletList
        // through RemoveBullet.
        for (int i = bulletList.Count - 1; i >= 0; i--)
        {
            bulletList[i].DoDestroy();
        }
    }

    public void DestroyGroundEffect()
    {
        for (int i = bulletList.Count - 1; i >= 0; i--)
        {
            Bullet bullet = bulletList[i];
            // Destroys poison clouds, bullets with no owning unit, and bullets owned by an enemy;
            // any other bullet is kept.
            if (bullet.bi.skillEffectType == eSkillEffectType.PoisonCloud || bullet.bi.attacker == null) {
                bullet.DoDestroy();
            } else if (bullet.bi.attacker != null && bullet.bi.attacker.IsEnemy()) {
                bullet.DoDestroy();
            }
        }
    }

    /// <summary>
    /// Returns the skill value of the first matching area bullet on the unit's own team whose range
    /// reaches the unit; overlapping areas do not add up, and 0 means no area applies.
    /// </summary>
    public float GetEffectAreaValue(Unit unit, eSkillEffectType effectType)
    {
        for (int i = 0; i < areaBulletList.Count; i++)
        {
            Bullet bullet = areaBulletList[i];
            if (bullet.bi.skillEffectType != effectType) {
                continue;
            }
            if (bullet.bi.attacker.GetTeam() != unit.GetTeam()) {
                continue;
            }
            if (Vector2.Distance(bullet.GetCurPos(), unit.GetCurPos()) > bullet.bi.affectRange) {
                continue;
            }

            return bullet.bi.skillEffectValue;
        }

        return 0;
    }

    /// <summary>
    /// Destroys every Bullet mounted under the owner's Head and Body effect containers; other child
    /// objects are skipped.
    /// </summary>
    public void RemoveBullet(Unit owner) {
        int childCount1 = owner.GetEffectContainer(eEffectContainerType.Head).childCount;
        for (int i = childCount1 - 1; i >= 0; i--) {
            Bullet childBullet = owner.GetEffectContainer(eEffectContainerType.Head).GetChild(i).GetComponent<Bullet>();
            if (childBullet == null) {
                continue;
            }

            childBullet.DoDestroy();
        }

        int childCount2 = owner.GetEffectContainer(eEffectContainerType.Body).childCount;
        for (int i = childCount2 - 1; i >= 0; i--) {
            Bullet childBullet = owner.GetEffectContainer(eEffectContainerType.Body).GetChild(i).GetComponent<Bullet>();
            if (childBullet == null) {
                continue;
            }

            childBullet.DoDestroy();
        }
    }

    /// <summary>
    /// Destroys only the first bullet owned by this unit with the given effect type.
    /// </summary>
    public void RemoveBullet(Unit owner, eEffectType effectType) {
        for (int i = 0; i < bulletList.Count; i++) {
            if (bulletList[i].bi.effectType == effectType && bulletList[i].bi.attacker == owner) {
                bulletList[i].DoDestroy();
                break;
            }
        }
    }

    /// <summary>
    /// Same as the overload above, but matches on skill type.
    /// </summary>
    public void RemoveBullet(Unit owner, eSkillType skillType) {
        for (int i = 0; i < bulletList.Count; i++) {
            if (bulletList[i].bi.skillType == skillType && bulletList[i].bi.attacker == owner) {
                bulletList[i].DoDestroy();
                break;
            }
        }
    }
}
