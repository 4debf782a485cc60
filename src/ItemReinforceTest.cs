/*
 * Builds a table of reinforcement success chances at one given level, with one line for each
 * quality from C through S. Each line compares a random weapon and a random armor of that quality
 * after their reinforceLevel is overwritten, and the label text is built by appending the lines.
 */
using UnityEngine;
using Sysanex;

// 강화 레벨별 강화 성공 확률 확인
public class ItemReinforceTest : MonoBehaviour
{
	public UILabel title;
	public UILabel info;

	public void Show(int reinforceLevel)
	{
		Util.SetTitleFont(title);
		title.text = string.Format("{0} +{1}", Locale.Text("강화 성공 확률"), reinforceLevel);

		info.text = string.Empty;
		// The loop walks integer values from C to S, so it covers every enum value that lies
		// between them.
		for (int i = (int)eItemQuality.C; i <= (int)eItemQuality.S; i++)
		{
			eItemQuality itemQuality = (eItemQuality)i;

			ItemInfo weapon = Singleton<ItemData>.Instance.GetRandomWeapon(itemQuality);
			weapon.reinforceLevel = reinforceLevel;

			ItemInfo armor = Singleton<ItemData>.Instance.GetRandomArmor(itemQuality);
			armor.reinforceLevel = reinforceLevel;

			info.text += string.Format("{0}: {1} {2}% / {3} {4}%\r\n", itemQuality, Locale.Text("무기"), weapon.GetSuccessPercentForReinforce(), Locale.Text("방어구"), armor.GetSuccessPercentForReinforce());
		}
	}
}
