/*
 * Runs the hero ability tab. Row i stands for stat type i. UpdateInfo shows each stat's value,
 * level and soul-dust cost, and enables a row's button only when the stat can still level and the
 * dust on hand covers the cost. A click rechecks both conditions, consumes the dust, levels the
 * stat and refreshes the hero info UI.
 */
using UnityEngine;
using Sysanex;

// 영웅 정보의 능력치 탭: 영혼의 가루로 능력치 레벨업
public class HeroInfoAbility : MonoBehaviour, iMessageBox
{
    public UILabel[] statName;
    public UILabel[] statValue;
    public UILabel[] statLevel;
    public UILabel[] cost;
    public UIButton[] levelUpButton;

    UserCharacterInfo hero;

    public void Show(UserCharacterInfo hero)
    {
        this.hero = hero;

        for (int i = 0; i < statName.Length; i++)
        {
            statName[i].text = Util.GetStatName((eStatType)i, hero.GetJob());
        }

        UpdateInfo();
    }

    public void UpdateInfo()
    {
        // UpdateInfo is public. Before the first Show there is no hero, so it does nothing.
        if (hero == null)
            return;

        int dustCount = InventoryManager.Instance.GetItemCount(eItemID.DustOfSoul);

        for (int i = 0; i < statValue.Length; i++)
        {
            eStatType statType = (eStatType)i;

            statValue[i].text = Singleton<StatData>.Instance.GetStatString(statType, hero, eCharacterStatType.All);
            statLevel[i].text = string.Format("Lv.{0}", hero.GetStatLevel(statType));
            cost[i].text = hero.GetAmountDustForStatLevelUp(statType).ToString();

            levelUpButton[i].isEnabled = hero.CanStatLevelUp(statType) && dustCount >= hero.GetAmountDustForStatLevelUp(statType);
        }
    }

    public void OnClick_LevelUp(GameObject button)
    {
        SoundManager.PlayButtonClick();

        for (int i = 0; i < levelUpButton.Length; i++)
        {
            // A button's position in the array is the stat type it levels.
            if (levelUpButton[i].gameObject == button)
            {
                DoStatLevelUp((eStatType)i);
                break;
            }
        }
    }

    void DoStatLevelUp(eStatType statType)
    {
        if (hero.CanStatLevelUp(statType) == false)
        {
            Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("능력치 레벨이 최대치입니다."), 0, 2.3f);
            return;
        }

        ItemInfo dust = Singleton<ItemData>.Instance.GetItem(eItemID.DustOfSoul);
        int needAmount = hero.GetAmountDustForStatLevelUp(statType);

        // The max-level check runs first, so a maxed stat shows the toast instead of a shortfall
        // box.
        if (InventoryManager.Instance.IsEnoughItem(dust, needAmount) == false)
        {
            MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughItemConfirm, dust, needAmount);
            return;
        }

        InventoryManager.Instance.ConsumeItem(dust, needAmount);
        hero.DoStatLevelUp(statType);

        // The refresh goes through the hero info UI rather than this tab's UpdateInfo directly.
        HeroUI.Instance.heroInfoUI.UpdateInfo(false);
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        // Refreshes after the shortfall box closes.
        UpdateInfo();
    }
}
