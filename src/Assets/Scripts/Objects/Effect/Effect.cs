/*
 * Holds an effect's type, bullet behaviour and container, and copies them into a new BulletInfo
 * tagged with the Effect prefab type.
 */
using UnityEngine;

public class Effect
{
    public eEffectType effectType;
    public eBulletType bulletType;
    public eEffectContainerType containerType;

    public Effect()
    {

    }

    public BulletInfo GetBulletInfo()
    {
        return new BulletInfo() {
            gpt = eGamePrefabType.Effect,
            effectType = effectType,
            bulletType = bulletType,
            containerType = containerType,
        };
    }
}
