/*
 * Shows a title label and switches label and border between two tints when the selection changes.
 */
using UnityEngine;

// DPS 창의 탭
public class TabItem : MonoBehaviour
{
	public UILabel label;
	public UISprite border;

	public void Init(string title)
	{
		label.text = title;
	}

	public void SetSelect(bool select)
	{
		// Both branches give the label and border the same color so they change together; passing
		// false restores the unselected tint.
		if (select)
		{
			label.color = Util.ToColor(240, 175, 60);
			border.color = Util.ToColor(240, 175, 60);
		}
		else
		{
			label.color = Util.ToColor(255, 235, 171);
			border.color = Util.ToColor(255, 235, 171);
		}
	}
}
