/*
 * Sets the YouTube window's title font and localized text when it is shown.
 */
using UnityEngine;

// 유튜브 안내 창
public class Youtube : MonoBehaviour
{
    public UILabel title;

    public void Show()
    {
        Util.SetTitleFont(title);
        title.text = Locale.Text("유튜브");
    }
}
