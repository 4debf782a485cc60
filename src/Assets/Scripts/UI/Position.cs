/*
 * Holds the formation grid of PositionItem slots and moves heroes between it and the saved user
 * data. Init maps slot i to eUnitPosition i + 1 and places each allocated hero whose allPosition
 * matches that slot. Apply clears every allocated hero's position, lets each slot write its own
 * back, then updates the representative hero and copies it into the guild member list. The other
 * methods ask the slots whether they are empty, which hero they hold, or their total battle power.
 */
using UnityEngine;
using Sysanex;
using System.Collections.Generic;

public class Position : SingletonMono_Destroyable<Position>
{
    public PositionItem[] positionItem = new PositionItem[9];

	public TeamManagementUI teamUI;
    
	public void Init(TeamManagementUI teamUI) {
		this.teamUI = teamUI;
		// Cleared so that a slot found by an earlier StartActiveEffect is not kept.
		searchedEmptyPosition = null;
		
		List<UserCharacterInfo> heroList = Singleton<DataManager>.Instance.userData.userCharacterData.GetAllocatedCharacterList(eFormationType.All);

		for(int i = 0; i < positionItem.Length; i++) {

            // Slot i maps to enum value i + 1; for example, slot 0 is value 1 and slot 8 is value
            // 9.
            eUnitPosition position = (eUnitPosition)(i + 1);
			positionItem[i].Init(position);
		}

		// 유닛 배치
		for(int i = 0; i < positionItem.Length; i++) {

            eUnitPosition position = (eUnitPosition)(i + 1);
			
			positionItem[i].Init(position);

			for(int j = 0; j < heroList.Count; j++)
            {
                UserCharacterInfo hero = heroList[j];
                // Only the first hero whose position matches is placed in a slot.
                if (hero.allPosition == position)
                {
					positionItem[i].SetHero(hero);
					break;
				}
			}
		}
	}

    PositionItem searchedEmptyPosition;

    public void StartActiveEffect()
    {
        for (int i = 0; i < positionItem.Length; i++)
        {
            positionItem[i].StartActiveEffect();
        }

        for(int i = 0; i < positionItem.Length; i++)
        {
            // Only the first empty slot gets the quest arrow and is remembered in
            // searchedEmptyPosition.
            if(positionItem[i].IsEmpty())
            {
                searchedEmptyPosition = positionItem[i];
                searchedEmptyPosition.ShowQuestArrow();
                break;
            }
        }
    }

    public void StopActiveEffect()
    {
        for (int i = 0; i < positionItem.Length; i++)
        {
            positionItem[i].StopActiveEffect();
        }
    }

    public void Apply()
    {
        List<UserCharacterInfo> heroList = Singleton<DataManager>.Instance.userData.userCharacterData.GetAllocatedCharacterList(eFormationType.All);

        // All positions are reset first, so a hero whose slot was emptied ends with None instead
        // of its old position.
        for (int i = 0; i < heroList.Count; i++)
        {
            UserCharacterInfo hero = heroList[i];
            hero.allPosition = eUnitPosition.None;
        }

        for (int i = 0; i < positionItem.Length; i++)
        {
            positionItem[i].Apply();
        }

        // Read again after the slot Apply calls, so the check below sees their result.
        heroList = Singleton<DataManager>.Instance.userData.userCharacterData.GetAllocatedCharacterList(eFormationType.All);

        // If the saved representative hero is still allocated, it keeps its ID and only its index
        // moves to its new position. Otherwise, the first allocated hero becomes the
        // representative.
        eUnitID id = (eUnitID)(System.Int32)Singleton<DataManager>.Instance.userData.userSaveData.representationHeroID;
        bool exist = false;
        for (int i = 0; i < heroList.Count; i++)
        {
            UserCharacterInfo hero = heroList[i];

            if (id == hero.unitID)
            {
                exist = true;
                Singleton<DataManager>.Instance.userData.userSaveData.representationHeroIndex = (int)hero.allPosition;
                break;
            }
        }

        if (!exist)
        {
            Singleton<DataManager>.Instance.userData.userSaveData.representationHeroID = (int)heroList[0].unitID;
            Singleton<DataManager>.Instance.userData.userSaveData.representationHeroIndex = (int)heroList[0].allPosition;
        }
        
        // In a guild, the player's own member entry gets the new representative hero ID, so the
        // cached member list agrees with the save data.
        if (Singleton<DataManager>.Instance.userData.userGuildData.IsJoinedGuild())
        {
            GuildUserInfo[] memberInfo = Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildMemerList;

            if (memberInfo != null)
            {
                for (int i = 0; i < memberInfo.Length; i++)
                {
                    if (memberInfo[i].userNo == Singleton<DataManager>.Instance.GetUserNo())
                    {
                        memberInfo[i].representationHeroID = (eUnitID)(int)Singleton<DataManager>.Instance.userData.userSaveData.representationHeroID;
                        break;
                    }
                }
            }
        }
    }

    public bool CanApply()
    {
        for (int i = 0; i < positionItem.Length; i++)
        {
            if (positionItem[i].IsEmpty())
                continue;

            // Returns true as soon as one occupied slot has a position other than None. If every
            // slot is empty, the result is false.
            if( positionItem[i].GetPosition() != eUnitPosition.None )
                return true;
        }
        return false;
    }

	public void SetEmptyPosition(UserCharacterInfo hero)
    {
		for(int i = 0; i < positionItem.Length; i++)
        {
			// Clears every slot that holds this hero, compared by reference.
			if(hero == positionItem[i].GetHero())
            {
				positionItem[i].SetHero(null);
			}
		}
	}

    /// <summary>
    /// Sums GetTotalBattlePower over the occupied slots. Empty slots add nothing, so an empty grid
    /// gives 0.
    /// </summary>
    public long GetBattlePower() {
		long bp = 0;
		for (int i = 0; i < positionItem.Length; i++) {

			UserCharacterInfo hero = positionItem[i].GetHero();
			if (hero == null) continue;
			bp += hero.GetTotalBattlePower();
        }

		return bp;
	}

	public bool IsHeroInPosition(UserCharacterInfo hero)
    {
		for(int i = 0; i < positionItem.Length; i++)
        {
			if(positionItem[i].GetHero() == hero)
            {
				return true;
			}
		}

		return false;
	}
}
