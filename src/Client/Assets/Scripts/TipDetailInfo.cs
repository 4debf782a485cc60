/*
 * Shows one entry of TipMassageManager's messageDetailList and pages through it with prev and next
 * buttons.
 */
using UnityEngine;

public class TipDetailInfo : MonoBehaviour
{
    public UILabel message;
    public UILabel ok;

    public UIButton prev;
    public UIButton next;

    int curIndex;

    public void Show(int index)
    {
        ok.text = Locale.Text("확인");

        SetText(index);
    }

    void SetText(int index)
    {
        curIndex = index;        

        prev.isEnabled = true;
        next.isEnabled = true;

        // Prev is disabled at index 0 and next at the last index, so paging with the buttons stays
        // inside the list; a list with one entry disables both.
        if (index == 0)
        {
            prev.isEnabled = false;
        }
        if (index == SingletonMono_Destroyable<TipMassageManager>.Instance.messageDetailList.Count - 1)
        {
            next.isEnabled = false;
        }

        message.text = SingletonMono_Destroyable<TipMassageManager>.Instance.messageDetailList[index];
    }

    public void OnClick_Prev()
    {
        SoundManager.PlayButtonClick();

        SetText(curIndex - 1);
    }

    public void OnClick_Next()
    {
        SoundManager.PlayButtonClick();

        SetText(curIndex + 1);
    }
}
