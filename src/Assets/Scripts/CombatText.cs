/*
 * Floating combat text drawn over a unit's head, taken from and returned to a pool. Show resets
 * the pooled object, stores the target and the kind of text, and starts one coroutine. Critical
 * hits pop in large and red, while normal damage, evades and heals pop in, rise and change alpha.
 * BattleUpdate keeps the text on the target's head while the target lives and reapplies the
 * stacking offset CombatTextManager gives it; after death the last stored position is used. Both
 * coroutines end in DoDestroy, which detaches the text from the manager and returns the object to
 * the pool.
 */
using System.Collections;
using UnityEngine;

public class CombatText : MonoBehaviour
{
    public PoolingObjectInfo poi;
    public UILabel text;

    Unit target;
    long amount;

    // 몬스터가 div 내부로 들어가면서 미리 연출이 시작되는 경우가 발생하여 보완.
    // 미리 저장 해 두고 몬스터가 죽었을 경우 저장해둔 마지막 위치를 사용.
    int targetHashCode = 0;

    float offsetY = 0f;

    eDamageType damageType;
    eCombatTextType combatTextType = eCombatTextType.CriticalDamage;
    Vector2 lastPos = Vector2.zero;

    public void Show(eCombatTextType combatTextType, eDamageType damageType, Unit target, long amount)
    {
        gameObject.SetActive(true);

        text.trueTypeFont = UIManager.Instance.combatTextFont;

        this.combatTextType = combatTextType;
        this.damageType = damageType;
        this.target = target;
        this.amount = amount;
        // The target is read right away, so it must not be null here.
        targetHashCode = target.GetUnitHashCode();

        offsetY = 0f;
        text.transform.localPosition = new Vector3(0f, GetOffSetY());

        SetCurPos();
        // Text and color are reset because a pooled object keeps the values from its previous use.
        text.text = string.Empty;
        text.color = Color.white;

        switch (combatTextType)
        {
            case eCombatTextType.NormalDamage:
            case eCombatTextType.Evade:
            case eCombatTextType.Heal:
                NormalEffect();
                break;
            case eCombatTextType.CriticalDamage:
                CriticalEffect();
                break;
        }
    }

    public void BattleUpdate()
    {
        // Text GameObject의 Transform position은 CanvasRenderer에서 강제로 사용되지 않는 것을 확인.
        // 그러므로 강제로 실제 몬스터 위치로 적용.
        text.transform.localPosition = new Vector3(0f, GetOffSetY());

        if (IsTargetIsNullOrDead())
        {
            return;
        }

        SetCurPos();
    }

    void NormalEffect()
    {
        StartCoroutine(coNormalEffect());
    }

    IEnumerator coNormalEffect()
    {
        int defaultFontSize = 28;
        if (Singleton<DataManager>.Instance.userData.IsFinishedShowPrologue() == false || GameOption.GetOptionValue(eOptionType.CombatTextSize) == 1)
        {
            defaultFontSize = 18;
        }

        // Normal text draws at depth 2 plus its count from the manager; criticals use 1000 plus a
        // depth, so they draw above.
        text.depth = 2 + CombatTextManager.Instance.GetCount(this);
        text.fontSize = defaultFontSize;

        switch (combatTextType)
        {
            case eCombatTextType.NormalDamage:
                if (damageType == eDamageType.PhysicsDamage)
                {
                    text.gradientTop = Color.white;
                    text.gradientBottom = Util.ToColor(216, 216, 216);
                }
                else
                {
                    text.gradientTop = Color.white;
                    text.gradientBottom = Color.white;
                    text.color = Util.ToColor(135, 146, 255);
                }

                text.text = GetDamageText(amount);
                break;
            case eCombatTextType.Evade:
                if (DataManager.IsMultibyteLanguage())
                {
                    text.trueTypeFont = UIManager.Instance.defaultBoldFont;
                }
                text.gradientTop = Color.white;
                text.gradientBottom = Util.ToColor(255, 227, 0);
                text.text = Locale.Text("회피");
                text.fontSize = defaultFontSize - 5;
                break;
            case eCombatTextType.Heal:
                text.gradientTop = Color.white;
                text.gradientBottom = Color.white;
                text.color = Util.ToColor(0, 255, 23);
                text.text = string.Format("+{0}", GetDamageText(amount));
                break;
        }

        float sumTime = 0f;
        float duration = 0.3f;
        var scale = transform.localScale;
        while (true)
        {
            sumTime += GameManager.Instance.GetDeltaTime(true);
            // For the first 0.3 seconds, scale follows normalCurve over the elapsed fraction 0 to
            // 1, multiplied by the scale at the start.
            transform.localScale = new Vector3(scale.x * CombatTextManager.Instance.normalCurve.Evaluate(sumTime / duration), scale.y * CombatTextManager.Instance.normalCurve.Evaluate(sumTime / duration), 1f);

            if (sumTime >= duration)
            {
                break;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.2f);

        sumTime = 0f;
        duration = 0.6f;
        float destPosY = 0.09f;

        Color color = text.color;
        Vector3 pos = transform.position;
        while (true)
        {
            // A dead or missing target leaves the text at lastPos; otherwise the base is the
            // current position, which BattleUpdate refreshes from the head.
            if (IsTargetIsNullOrDead())
            {
                pos = lastPos;
            }
            else
            {
                pos = transform.position;
            }

            sumTime += GameManager.Instance.GetDeltaTime(true);
            float ratio = sumTime / duration;
            float v = CombatTextManager.Instance.positionCurve.Evaluate(ratio);
            // The text rises up to 0.09 times the curve value above the base.
            float yPos = pos.y + (destPosY * v);
            transform.position = new Vector2(pos.x, yPos);

            // Alpha is 2 minus the curve value, so a value of 1 gives full alpha and 2 gives none.
            color.a = 2f - (1f * CombatTextManager.Instance.positionCurve.Evaluate(ratio));

            text.color = color;

            v *= 0.3f;
            // The text shrinks as the curve grows; a curve value of 1 scales it to 0.7.
            transform.localScale = new Vector3(1f - v, 1f - v, 1f - v);

            if (sumTime >= duration)
            {
                break;
            }
            yield return null;
        }

        yield return null;

        DoDestroy();
    }

    void CriticalEffect()
    {
        StartCoroutine(coCriticalEffect());
    }

    IEnumerator coCriticalEffect()
    {
        text.depth = 1000 + CombatTextManager.Instance.GetDepth();
        text.gradientTop = Color.white;
        text.gradientBottom = Color.white;
        text.color = Util.ToColor(255, 47, 47);
        text.fontSize = 32;
        if (GameOption.GetOptionValue(eOptionType.CombatTextSize) == 1)
        {
            text.fontSize = 20;
        }

        text.text = GetDamageText(amount);

        float sumTime = 0f;
        float duration = 0.6f;
        var scale = transform.localScale;
        // Critical text is scaled to 1.3 times its curve over 0.6 seconds, then held for 0.2
        // seconds; it neither rises nor fades.
        float factor = 1.3f;
        while (true)
        {
            sumTime += GameManager.Instance.GetDeltaTime(true);
            transform.localScale = new Vector3(scale.x * CombatTextManager.Instance.criticalCurve.Evaluate(sumTime / duration) * factor, scale.y * CombatTextManager.Instance.criticalCurve.Evaluate(sumTime / duration) * factor, 1f);

            if (sumTime >= duration)
            {
                break;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.2f);

        DoDestroy();
    }

    void SetCurPos()
    {
        Vector2 pos = GetTargetPos().ToUIPosFromWorldPos();
        lastPos = pos;
        transform.position = pos;
    }

    float GetOffSetY()
    {
        if (combatTextType != eCombatTextType.CriticalDamage)
        {
            // Non-critical texts stack upward by 14.025 per step; an offset of 3 from the manager
            // puts the text at 2 × 14.025 = 28.05. offsetY only grows, so a text never moves down
            // when the entries beneath it go away.
            int offSet = CombatTextManager.Instance.GetOffset(this) - 1;

            float ff = offSet * 14.025f;
            if (offsetY < ff)
            {
                offsetY = ff;
            }

            return offsetY;
        }
        return 0f;
    }

    Vector2 GetTargetPos()
    {
        return target.GetHeadPos();
    }

    public void DoDestroy()
    {
        // The manager entry is removed before the object returns to the pool.
        text.text = string.Empty;
        CombatTextManager.Instance.Remove(this);
        PoolingManager.Instance.ReturnInPooling(poi);
    }

    string GetDamageText(long value)
    {
        return value.ToAbbFormat(true);
    }

    public Unit GetTarget()
    {
        return target;
    }

    public int GetTargetHashCode()
    {
        return targetHashCode;
    }

    public eCombatTextType GetCombatTextType()
    {
        return combatTextType;
    }

    public bool IsTargetIsNullOrDead()
    {
        if (target == null) return true;
        if (target.IsDead()) return true;
        return false;
    }
}
