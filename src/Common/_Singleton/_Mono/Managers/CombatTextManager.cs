/*
 * Spawns floating combat numbers from the "CombatText" pool and tracks them so they can be
 * updated, stacked per target and removed. Show filters by the CombatShowText option, advances a
 * shared depth counter, replaces an existing critical text on the same target, and hands the
 * pooled object to CombatText.Show. BattleUpdate ticks every live text. GetDepth, GetOffset and
 * GetCount give draw order and the stacking position among texts on the same target.
 * Remove(CombatText) only drops a text from the list; the other removal methods call DoDestroy on
 * the texts they select.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatTextManager : SingletonMono_Destroyable<CombatTextManager>
{
    public AnimationCurve normalCurve;
    public AnimationCurve criticalCurve;
    public AnimationCurve positionCurve;
    public AnimationCurve disappearCurve;

    List<CombatText> list = new List<CombatText>();

    int currentDepth = 0;

    public void BattleUpdate()
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].BattleUpdate();
        }
    }

    public void Show(eCombatTextType combatTextType, eDamageType damageType, Unit target, long amount)
    {
        // Option value 1 hides text over allies and 2 hides text over enemies; any other value
        // shows both.
        if (GameOption.GetOptionValue(eOptionType.CombatShowText) == 1) {
            if (target.IsAlly()) {
                return;
            }
        } else if (GameOption.GetOptionValue(eOptionType.CombatShowText) == 2) {
            if (target.IsEnemy()) {
                return;
            }
        }

        currentDepth++;

        // Depth cycles through 1–999: after 999 the increment gives 1000, which is reset to 0.
        if (currentDepth > 999)
        {
            currentDepth = 0;
        }

        // A new critical hit first destroys any critical text already over the same target, so
        // critical texts don't pile up.
        if (combatTextType == eCombatTextType.CriticalDamage)
        {
            Remove(target, combatTextType);
        }

        PoolingObjectInfo fxObject = PoolingManager.Instance.GetPoolingObject(eGamePrefabType.UI, "CombatText");
        fxObject.go.transform.SetParent(UIManager.Instance.uiEffectContainer.transform);
        fxObject.go.transform.localPosition = Vector3.zero;
        fxObject.go.transform.localScale = Vector3.one;
        // The object is left inactive here; CombatText.Show decides when and how it appears.
        fxObject.go.SetActive(false);

        CombatText combatText = fxObject.go.GetComponent<CombatText>();

        list.Add(combatText);

        combatText.poi = fxObject;
        combatText.Show(combatTextType, damageType, target, amount);
    }

    public void Remove(CombatText text)
    {
        list.Remove(text);
    }

    public void Remove(Unit unit)
    {
        // Walks backwards so the loop stays valid if DoDestroy removes the text from list. Texts
        // without a target are skipped.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            CombatText temp = list[i];
            if (temp.GetTarget() == null)
            {
                continue;
            }
            if (temp.GetTarget() != unit)
            {
                continue;
            }
            temp.DoDestroy();
        }
    }

    public void Remove(Unit unit, eCombatTextType combatTextType)
    {
        for (int i = list.Count - 1; i >= 0; i--)
        {
            CombatText temp = list[i];
            if (temp.GetTarget() == null)
            {
                continue;
            }
            if (temp.GetTarget() != unit)
            {
                continue;
            }
            if (temp.GetCombatTextType() != combatTextType)
            {
                continue;
            }
            temp.DoDestroy();
        }
    }

    public void DestroyAll()
    {
        for (int i = list.Count - 1; i >= 0; i--)
        {
            list[i].DoDestroy();
        }
    }

    public int GetDepth()
    {
        return currentDepth;
    }

    /// <summary>
    /// Counts texts on the same target from the newest backwards, including the given one. With
    /// texts A, B, C added in that order, C gets 1 and A gets 3. A text not in the list counts all
    /// same-target texts. The result is capped at 10.
    /// </summary>
    public int GetOffset(CombatText combatText)
    {
        int count = 0;
        for (int i = list.Count - 1; i >= 0; i--)
        {
            CombatText temp = list[i];
            if (temp.GetTargetHashCode() != combatText.GetTargetHashCode())
            {
                continue;
            }
            count++;
            if (temp == combatText)
            {
                break;
            }
        }

        return Mathf.Clamp(count, 0, 10);
    }

    /// <summary>
    /// Counts every tracked text on the same target as the given one, including itself when it is
    /// in the list.
    /// </summary>
    public int GetCount(CombatText combatText)
    {
        int count = 0;
        for (int i = list.Count - 1; i >= 0; i--)
        {
            CombatText temp = list[i];
            if (temp.GetTargetHashCode() != combatText.GetTargetHashCode())
            {
                continue;
            }
            count++;
        }

        return count;
    }
}
