/*
 * Shows one rune stat row with an abbreviated and a full value, and a help button that opens the
 * stat's description in a simple message box.
 */
using Sysanex;
using UnityEngine;

public class RuneStatInfoItem : UnityEngine.MonoBehaviour, iMessageBox
{
	public UILabel title;

	public UILabel abbValue;

	public UILabel realValue;

	private eStatType statType;

	public void Init(eStatType statType)
	{
		this.statType = statType;
		this.title.text = Util.GetStatName(statType, true);
		// Stat types ordered before Resist hold whole-number totals, which appear abbreviated in
		// one column and fully formatted in the other. Resist and later types hold fractional
		// values, which appear as the same percentage in both columns.
		if (statType < eStatType.Resist)
		{
			long statLongValue = DataManager.Instance.userData.userRuneInventoryData.GetStatLongValue(statType);
			this.abbValue.text = statLongValue.ToAbbFormat(true);
			this.realValue.text = statLongValue.ToNumberFormat();
		}
		else
		{
			float statFloatValue = DataManager.Instance.userData.userRuneInventoryData.GetStatFloatValue(statType);
			this.abbValue.text = string.Format("{0}%", statFloatValue.ToDecimalPointFormat(2));
			this.realValue.text = string.Format("{0}%", statFloatValue.ToDecimalPointFormat(2));
		}
	}

	public void OnClick_Help()
	{
		// Stats with an empty description do nothing, and no click sound plays.
		if (Util.GetStatDescription(this.statType) == string.Empty)
		{
			return;
		}
		SoundManager.PlayButtonClick();
		MessageBoxManager.Instance.Show(this, eMessageBoxType.SimpleOK, Util.GetStatDescription(this.statType));
	}

	/// <summary>
	/// The SimpleOK box is opened with this item as its receiver, and the result is ignored.
	/// </summary>
	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, UnityEngine.GameObject go)
	{
	}
}
