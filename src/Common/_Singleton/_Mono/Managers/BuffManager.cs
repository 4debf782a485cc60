/*
 * Shows and hides buff icons from the remaining buff times in the user's save data and adds time
 * to those buffs. Init syncs every icon with the saved timers, AddBuff extends one buff's timer
 * and makes its icon visible, and both re-lay out the grid afterwards. The speed buff has two
 * strengths, 3x and normal, and one icon shows whichever is running. GetBuffItem returns the first
 * item in buffItem matching the menu type, or null when none does.
 */
using UnityEngine;
using Sysanex;

public class BuffManager : SingletonMono_Destroyable<BuffManager> {
    public UIGrid grid;

    public BuffItem[] buffItem;

	public void Init() {
		BuffItem item = GetBuffItem(eBuffMenuType.Speed);
        // A remaining 3x timer takes priority; the normal speed timer only decides visibility when
        // no 3x time is left.
        if (Singleton<DataManager>.Instance.userData.userSaveData.IsRemain3xSpeedTime()) {
            item.Set3XSpeed(true);
			item.SetActive(Singleton<DataManager>.Instance.userData.userSaveData.IsRemain3xSpeedTime());
        } else {
            item.Set3XSpeed(false);
			item.SetActive(Singleton<DataManager>.Instance.userData.userSaveData.IsRemainSpeedTime());
        }

		item = GetBuffItem(eBuffMenuType.AutoLevelUp);
		item.SetActive(Singleton<DataManager>.Instance.userData.userSaveData.IsRemainAutoLevelUpTime());

		item = GetBuffItem(eBuffMenuType.AutoExtract);
		item.SetActive(Singleton<DataManager>.Instance.userData.userSaveData.IsRemainAutoExtractTime());

		item = GetBuffItem(eBuffMenuType.StageGold2x);
		item.SetActive(Singleton<DataManager>.Instance.userData.userSaveData.IsRemainGoldBuffTime());

        // The grid is repositioned after all visibility changes so that the visible icons are laid
        // out again in one pass.
        grid.Reposition();

    }

    public void AddBuff(eBuffMenuType buff, int durationSec, bool is3xSpeed = false) {
        if (buff == eBuffMenuType.Speed) {
			BuffItem item = GetBuffItem(buff);
			item.SetActive(true);

            // The icon switches strength only when no 3x time remains, so adding normal speed time
            // during a 3x buff keeps the 3x display.
            if (Singleton<DataManager>.Instance.userData.userSaveData.IsRemain3xSpeedTime() == false) {
                item.Set3XSpeed(is3xSpeed);
            }

            // The 3x and normal speeds have separate timers; is3xSpeed only chooses which timer
            // grows by durationSec.
            if (is3xSpeed) {
                Singleton<DataManager>.Instance.userData.userSaveData.Add3xSpeedTime(durationSec);
            } else {
                Singleton<DataManager>.Instance.userData.userSaveData.AddSpeedTime(durationSec);
            }

            grid.Reposition();
        } else if (buff == eBuffMenuType.AutoLevelUp) {
            Singleton<DataManager>.Instance.userData.userSaveData.AddAutoLevelUpTime(durationSec);
			BuffItem item = GetBuffItem(buff);
			item.SetActive(true);
			item.SetEnable(true, false);

			grid.Reposition();
		} else if (buff == eBuffMenuType.AutoExtract) {
			Singleton<DataManager>.Instance.userData.userSaveData.AddAutoExtractTime(durationSec);
			BuffItem item = GetBuffItem(buff);
			item.SetActive(true);
			item.SetEnable(true, false);

			grid.Reposition();
		} else if (buff == eBuffMenuType.StageGold2x) {
			Singleton<DataManager>.Instance.userData.userSaveData.AddGoldBuffTime(durationSec);
			BuffItem item = GetBuffItem(buff);
			item.SetActive(true);
			item.SetEnable(true, false);

			grid.Reposition();
		}
	}

	public BuffItem GetBuffItem(eBuffMenuType buff) {
		for (int i = 0; i < buffItem.Length; i++) {
			if (buffItem[i].buffMenuType == buff) {
				return buffItem[i];
			}
		}
		return null;
	}

	public void Reposition() {
		grid.Reposition();
	}
}
