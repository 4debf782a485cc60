/*
 * Per-hero save state: unit, purchase and grade data, level and power, stat levels, skills, two
 * equipment arrays and three position values. The stat and equipment arrays are sized by
 * eStatType.Max and eEquipSlotType.Max, and the ItemInfoClass slots start null rather than
 * allocated.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sysanex {
	public class UserCharacterInfoClass {
		public eUnitID unitID;
		public bool purchased;
		public int priceGrade;
		public int grade = 1;
		public int level = 1;
		public int levelPower;
		public int reinforceLevel;
		public int[] statLevel = new int[(int)eStatType.Max];
		public List<SkillDataClass> skillDataList = new List<SkillDataClass>();
		public int activeSlotIndex;
		public ItemInfoClass[] characterItemList = new ItemInfoClass[(int)eEquipSlotType.Max];
		public ItemInfoClass[] characterItemList2 = new ItemInfoClass[(int)eEquipSlotType.Max];
		public eUnitPosition allPosition;
		public eUnitPosition stagePosition;
		public eUnitPosition pvpPosition;
	}
}
