/*
 * Turns numeric stats into display strings for the UI. Each public GetStatString overload reads a
 * value from a character, a unit or an item, chooses the long or float getter by
 * Util.IsLongValueType, and passes the value to a GetStatValueToString overload. Long values are
 * shown as plain numbers. Float values go through GetStatValue, which clamps or converts them with
 * limits from DataManager, and get a percent or seconds suffix. When applyColor is true the text
 * is wrapped in the NGUI [00FF00]...[-] color tag.
 */
using Sysanex;

using UnityEngine;

public class StatData : Singleton<StatData>
{
	#region Member Variables

	#endregion


	#region Function
	/// <summary>
	/// characterStatType picks which part of the character's stats is read: the total, the base
	/// hero ability, equipment or the rest. A type with no case returns an empty string.
	/// </summary>
	public string GetStatString(eStatType statType, UserCharacterInfo character, eCharacterStatType characterStatType, int increaseLevel = 0, float factor = -1, bool applyColor = true)
	{
		
		string str = string.Empty;

		switch (characterStatType)
		{
			case eCharacterStatType.All:
				if (Util.IsLongValueType(statType) == true)
				{
					// A factor of -1 means none was given. The total long path uses 1 in its place
					// and the total float path uses 0. The other stat types ignore both factor and
					// increaseLevel.
					if (factor == -1)
					{
						factor = 1;
					}
					str = GetStatValueToString(statType, character.GetTotalStatLongValue(statType, increaseLevel, factor), applyColor);
				}
				else
				{
					if (factor == -1)
					{
						factor = 0;
					}
					str = GetStatValueToString(statType, character.GetTotalStatFloatValuePercent(statType, increaseLevel, factor), applyColor);
				}
				break;
			case eCharacterStatType.HeroAbility:
				if (Util.IsLongValueType(statType) == true)
				{
					str = GetStatValueToString(statType, character.GetDefaultStatLongValue(statType), applyColor);
				}
				else
				{
					str = GetStatValueToString(statType, character.GetDefaultStatFloatValue(statType), applyColor);
				}
				break;
			case eCharacterStatType.Equipment:
				if (Util.IsLongValueType(statType) == true)
				{
					str = GetStatValueToString(statType, character.GetEquipItemStatLongValue(statType), applyColor);
				}
				else
				{
					str = GetStatValueToString(statType, character.GetEquipItemStatFloatValue(statType), applyColor);
				}
				break;
			case eCharacterStatType.Etc:

				if (Util.IsLongValueType(statType) == true)
				{
					str = GetStatValueToString(statType, character.GetEtcStatLongValue(statType), applyColor);
				}
				else
				{
					str = GetStatValueToString(statType, character.GetEtcStatFloatValue(statType), applyColor);
				}

				break;

		}

		
		return str;
	}
    
    public string GetStatString(eStatType statType, Unit unit, bool applyColor = true)
    {

        string str = string.Empty;

        if (Util.IsLongValueType(statType) == true)
        {
            str = GetStatValueToString(statType, unit.GetStatLongValue(statType), applyColor);
        }
        else
        {
            str = GetStatValueToString(statType, unit.GetStatFloatValuePercent(statType), applyColor);
        }
        
        return str;
    }
    public string GetStatString(eStatType statType, ItemInfo item, eStatValueCalcType statValueCalcType, bool applyColor = true)
	{

		string str = string.Empty;

		if (Util.IsLongValueType(statType) == true)
		{
			str = GetStatValueToString(statType, item.GetStatLongValue(statType, statValueCalcType), applyColor);
		}
		else
		{
			str = GetStatValueToString(statType, item.GetStatFloatValue(statType), applyColor);
		}

		return str;
	}

	/// <summary>
	/// Long stats ignore statType and are shown as the number from ToNumberFormat, in green when
	/// applyColor is true.
	/// </summary>
	private string GetStatValueToString(eStatType statType, long statValue, bool applyColor)
	{
		string str = string.Empty;


				if (applyColor == true)
				{
					str = string.Format("[00FF00]{0}[-]", statValue.ToNumberFormat());
				}
				else
				{
					str = string.Format("{0}", statValue.ToNumberFormat());
				}

		return str;
	}
	/// <summary>
	/// Produces the same output as the long GetStatValueToString.
	/// </summary>
	private string GetEquipStatValueToString(eStatType statType, long statValue, bool applyColor)
	{
		string str = string.Empty;


				if (applyColor == true)
				{
					str = string.Format("[00FF00]{0}[-]", statValue.ToNumberFormat());
				}
				else
				{
					str = string.Format("{0}", statValue.ToNumberFormat());
				}

		return str;
	}
	private string GetStatValueToString(eStatType statType, float statValue, bool applyColor)
	{
		string str = string.Empty;

		// Decimal places come from the raw value, not the converted one. 0, or anything under
		// 0.009 including negatives, gets 0 places; under 10 gets 2; 10 and up gets 1. So 5.5
		// shows two places and 12.3 shows one.
		int decimalPointCount = 1;

		if (statValue == 0)
		{
			decimalPointCount = 0;
		}else if (statValue < 0.009f)
		{
			decimalPointCount = 0;
		}
		else if (statValue < 10)
		{
			decimalPointCount = 2;
		}

		

		switch (statType)
		{
			// Cooltime is shown as a reduction, so a minus sign is put in front.
			case eStatType.Cooltime:
				if (applyColor == true)
				{
					str = string.Format("[00FF00]-{0}%[-]", GetStatValue(statType, statValue).ToDecimalPointFormat(decimalPointCount));
				}
				else
				{
					str = string.Format("-{0}%", GetStatValue(statType, statValue).ToDecimalPointFormat(decimalPointCount));
				}
				break;
			case eStatType.Haste:
				// The colored text shows the percent with two places and the resulting seconds in
				// brackets; the plain text shows only the seconds.
				if (applyColor == true)
				{
					str = string.Format("[00FF00]-{0}%({1}{2})[-]", statValue.ToFormat(2), GetStatValue(statType, statValue).ToDecimalPointFormat(decimalPointCount), Locale.Text("초"));
				}
				else
				{
					str = string.Format("{0}{1}", GetStatValue(statType, statValue).ToFormat(2), Locale.Text("초"));
				}
				break;
			case eStatType.CriticalDamage:
				if (applyColor == true)
				{
					// Always a whole number, and GetStatValue adds the 200 base first, so a value
					// of 50 shows as 250%.
					str = string.Format("[00FF00]{0}%[-]", GetStatValue(statType, statValue).ToDecimalPointFormat(0));
				}
				else
				{
					str = string.Format("{0}%", GetStatValue(statType, statValue).ToDecimalPointFormat(0));
				}
				break;
			default:
				if (applyColor == true)
				{
					str = string.Format("[00FF00]{0}%[-]", GetStatValue(statType, statValue).ToDecimalPointFormat(decimalPointCount));
				}
				else
				{
					str = string.Format("{0}%", GetStatValue(statType, statValue).ToDecimalPointFormat(decimalPointCount));
				}
				break;
		}


		return str;
	}

	/// <summary>
	/// Maps a raw float stat to the value that is shown. Types without a case pass through
	/// unchanged.
	/// </summary>
	public float GetStatValue(eStatType statType, float statValue)
	{
		float defaultHaste =  Singleton<DataManager>.Instance.GetDefaultValue(eStatType.Haste);
		switch (statType)
		{
			case eStatType.Evade:
			case eStatType.Critical:
				// Percent stats are held between 0 and the per-stat cap from DataManager.
				return Mathf.Clamp(statValue, 0, Singleton<DataManager>.Instance.GetLimitSkillValuePercent(statType));
			case eStatType.Cooltime:
			case eStatType.DamageReduce:
				return Mathf.Clamp(statValue, 0, Singleton<DataManager>.Instance.GetLimitSkillValuePercent(statType));
			case eStatType.Haste:	
				// Haste becomes a time: the default minus that percent of it, held between the
				// Haste limit and the default. With a default of 1.0 and a value of 20, the result
				// is 1.0 - 0.2 = 0.8; a negative percent cannot push it above the default.
				return Mathf.Clamp(defaultHaste - (defaultHaste * statValue * 0.01f), Singleton<DataManager>.Instance.GetLimitValue(eStatType.Haste), defaultHaste);

			case eStatType.CriticalDamage:
				// Critical damage is shown on top of a 200 base, with no clamp.
				return 200 + statValue;
			case eStatType.Resist:
				return Mathf.Clamp(statValue, 0, Singleton<DataManager>.Instance.GetLimitSkillValuePercent(statType));
		}

		return statValue;
	}

	#endregion
}
