/*
 * Shows a dungeon monster's job, portrait, name, weapon and four stats. The stats come from a
 * temporary enemy unit created at world map dungeon boss level, hidden, and removed once read.
 * Index 0 to 3 means attack, stamina, defence and magic defence in both realStats and the stat
 * labels, and each stat click handler shows the full number for its index.
 */
using UnityEngine;


using System.Collections.Generic;
using Sysanex;

public class DungeonMonsterInfoItem : MonoBehaviour
{
	public UISprite classIcon;
	public UISprite portrait;
	public UILabel unitName;
	public UILabel[] stats;
	public UISprite weaponIcon;
	
	private eUnitID unitID;
	/// <summary>
	/// Exact values kept for the tooltips, while the labels show an abbreviated form.
	/// </summary>
	private long[] realStats = new long[4];
	
	public void Init(eUnitID unitID)
	{
		this.unitID = unitID;

		classIcon.spriteName = Util.GetJobIcon(Util.GetUnitJob(unitID));
		// The portrait sprite name is the unit ID's enum member name in lower case.
		portrait.spriteName = unitID.ToString().ToLower();
		this.unitName.text = UnitManager.GetUnitName(unitID);
		weaponIcon.spriteName = Util.GetAbilityWeaponIcon(Util.GetUnitJob(unitID));
		// The button's normal sprite is set as well, so the weapon icon keeps this sprite when the
		// button returns to its normal state.
		this.weaponIcon.GetComponent<UIButton>().normalSprite = weaponIcon.spriteName;
		
		Unit unit = SingletonMono_Destroyable<UnitManager>.Instance.CreateUnit(eUnitTeam.Enemy, unitID, eUnitPosition.A, null, eUnitLevelType.WorldMapDungeonBoss);
		// The temporary unit is hidden so it is not seen while its stats are read.
		unit.SetShow(false);
		realStats[0] = unit.GetStatLongValue(eStatType.Attack);
		realStats[1] = unit.GetStatLongValue(eStatType.Stamina);
		realStats[2] = unit.GetStatLongValue(eStatType.Defence);
		realStats[3] = unit.GetStatLongValue(eStatType.MagicDefence);

		this.stats[0].text = realStats[0].ToAbbFormat(true);
		this.stats[1].text = realStats[1].ToAbbFormat(true);
		this.stats[2].text = realStats[2].ToAbbFormat(true);
		this.stats[3].text = realStats[3].ToAbbFormat(true);
		// The unit is removed once its four values have been copied into realStats.
		unit.Remove();
	}
	
	public void OnClick_Stat1()
	{
		SoundManager.PlayButtonClick();
		// The tooltip pairs the stat name with the full formatted value on a second line.
		SingletonMono_Destroyable<ToolTip>.Instance.Show(this.stats[0].gameObject, Util.GetStatName(eStatType.Attack) + "\r\n" + realStats[0].ToNumberFormat());
	}
	
	public void OnClick_Stat2()
	{
		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<ToolTip>.Instance.Show(this.stats[1].gameObject, Util.GetStatName(eStatType.Stamina) + "\r\n" + realStats[1].ToNumberFormat());
	}
	
	public void OnClick_Stat3()
	{
		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<ToolTip>.Instance.Show(this.stats[2].gameObject, Util.GetStatName(eStatType.Defence) + "\r\n" + realStats[2].ToNumberFormat());
	}
	
	public void OnClick_Stat4()
	{
		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<ToolTip>.Instance.Show(this.stats[3].gameObject, Util.GetStatName(eStatType.MagicDefence) + "\r\n" + realStats[3].ToNumberFormat());
	}
	
	public void OnClick_JobInfo()
	{
		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<ToolTip>.Instance.Show(this.classIcon.gameObject, Util.GetJobName(Util.GetUnitJob(unitID)));
	}
}
