/*
 * Holds one mission's state and derives its display title and reward from missionID. GetTitle maps
 * each mission ID to a localized string through Locale.Text, and GetReward builds the jewel reward
 * list on its first call and caches it in rewardList, so a later change to missionID does not
 * alter a reward list already built.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sysanex {
	public class MissionInfoClass {
		public eMissionID missionID;
		public bool completed;
		public bool getReward;

		/// <summary>
		/// Private cache; null until GetReward first fills it.
		/// </summary>
		List<AssetInfoClass> rewardList;

		public eMissionID GetMissionID() {
			return missionID;
		}

		public string GetTitle() {
			switch ( missionID ) {
				case eMissionID.QuestOpen: return Locale.Text("퀘스트 오픈하기");
				case eMissionID.SetQuestAuto: return Locale.Text("퀘스트 자동 실행 설정하기");
				case eMissionID.HeroLevelUp: return Locale.Text("영웅 레벨업 하기");
				case eMissionID.AutoEquipItem: return Locale.Text("아이템 자동 장착하기");
				case eMissionID.RuneEquip: return Locale.Text("룬 장착하기");
				case eMissionID.ItemExtract: return Locale.Text("아이템 추출하기");
				case eMissionID.ItemReinforce: return Locale.Text("아이템 강화하기");
				case eMissionID.StageClear: return Locale.Text("스테이지 클리어하기");
				case eMissionID.Rebirth: return Locale.Text("환생하기");
				case eMissionID.HeroReinforce: return Locale.Text("영웅 강화하기");
				case eMissionID.HeroSkillLevelUp: return Locale.Text("영웅 스킬 레벨업 하기");
				case eMissionID.HeroPromote: return Locale.Text("영웅 승급하기");
				case eMissionID.HeroPurchase: return Locale.Text("영웅 구매하기");
				case eMissionID.HeroFormation: return Locale.Text("영웅 배치하기");
				case eMissionID.ReQuestOpen: return Locale.Text("환생 후 퀘스트 오픈하기");
				case eMissionID.ReSetQuestAuto: return Locale.Text("환생 후 퀘스트 자동 실행 설정하기");
				case eMissionID.HeroAutoLevelUp: return Locale.Text("영웅 자동 레벨업 하기");
				case eMissionID.DungeonClear: return Locale.Text("던전 클리어하기");
				case eMissionID.ArtifactPurchase: return Locale.Text("유물 구매하기");
				case eMissionID.ArtifactAllocate: return Locale.Text("유물 장착하기");
				case eMissionID.FreeGameSpeedUse: return Locale.Text("무료 게임 스피드 사용하기");
				case eMissionID.BeginnerPvP: return Locale.Text("초보자 PvP 참여하기");
				case eMissionID.MissionAllClear: return Locale.Text("모든 미션 완료하기");
			}

			// Mission IDs with no case fall through to an empty title rather than throwing.
			return string.Empty;
		}

		public List<AssetInfoClass> GetReward() {
			// Built once: MissionAllClear gives 100 jewels, every other mission 20; the same list
			// instance is returned on each call, so a caller that modifies it changes the cached
			// reward.
			if ( rewardList == null ) {
				rewardList = new List<AssetInfoClass>();

				if ( missionID == eMissionID.MissionAllClear ) {
					rewardList.Add(new AssetInfoClass() { assetType = eAssetType.Jewel, amount = 100 });
				} else {
					rewardList.Add(new AssetInfoClass() { assetType = eAssetType.Jewel, amount = 20 });
				}
			}

			return rewardList;
		}
	}
}
