/*
 * Stores game options in PlayerPrefs under keys built from the option name, with the two volume
 * options kept as floats and all others as ints. Init writes a default for each option with no
 * stored key, and the getters fall back to the same defaults.
 */
using UnityEngine;

public static class GameOption
{
	public static void Init()
	{
		foreach (eOptionType optionType in System.Enum.GetValues(typeof(eOptionType)))
		{
			// Stored values are left untouched, so calling Init again keeps the player's choices.
			if (PlayerPrefs.HasKey(GetKey(optionType)))
				continue;

			if (IsSliderOption(optionType))
				PlayerPrefs.SetFloat(GetKey(optionType), GetDefaultSliderValue(optionType));
			else
				PlayerPrefs.SetInt(GetKey(optionType), GetDefaultValue(optionType));
		}
	}

	public static int GetOptionValue(eOptionType optionType)
	{
		return PlayerPrefs.GetInt(GetKey(optionType), GetDefaultValue(optionType));
	}

	public static float GetOptionSliderValue(eOptionType optionType)
	{
		return PlayerPrefs.GetFloat(GetKey(optionType), GetDefaultSliderValue(optionType));
	}

	public static void SetOptionValue(eOptionType optionType, int value)
	{
		PlayerPrefs.SetInt(GetKey(optionType), value);
	}

	public static void SetOptionValue(eOptionType optionType, float value)
	{
		PlayerPrefs.SetFloat(GetKey(optionType), value);
	}

	static string GetKey(eOptionType optionType)
	{
		// Key is Option plus the enum name, such as OptionGamePerformance; renaming an enum member
		// leaves its stored value under the old key.
		return string.Format("Option{0}", optionType);
	}

	static bool IsSliderOption(eOptionType optionType)
	{
		return optionType == eOptionType.EffectSoundVolume || optionType == eOptionType.BackgroundSoundVolume;
	}

	static int GetDefaultValue(eOptionType optionType)
	{
		switch (optionType)
		{
		case eOptionType.GamePerformance:
		case eOptionType.EffectSoundOnOff:
		case eOptionType.BackgroundSoundOnOff:
			// Performance and both sound toggles default to 1; every other int option defaults to
			// 0.
			return 1;
		}
		return 0;
	}

	static float GetDefaultSliderValue(eOptionType optionType)
	{
		return 1f;
	}
}
