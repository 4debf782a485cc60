using Sysanex;
using UnityEngine;

//-------------------------------------------------------------------------------------------
// AlramIcon
// 하단 도전과 강화 메뉴 위쪽에 있는 알람 버튼
public class AlramIcon : MonoBehaviour, iMessageBox
{
    public eAlramType alramType;

    public GameObject newObject;

    public void SetNewShow(bool show)
    {
        newObject.SetActive(show);
    }

    // 아이콘을 누르면 탭한 아이콘에 해당하는 뷰를 띄운다.
    // Archivement 아이콘 - 업적 뷰
    // Mail 아이콘 - 우편 뷰
    public void OnClick_Icon()
    {
        // While the character inventory is showing, the tap is ignored entirely: no sound, and the
        // new badge stays on.
        if (SingletonMono_Destroyable<CharacterInventoryUI>.Instance.IsShow() == true)
            return;

        SoundManager.PlayButtonClick();

        // The badge clears on any tap. Alram types other than Archivement and Mail only play the
        // sound and clear it.
        SetNewShow(false);

        switch (alramType)
        {
            case eAlramType.Archivement:
                SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.Archivement);
                break;
            case eAlramType.Mail:
                SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.MailBox);
                break;
        }
    }

    public eAlramType GetAlramType()
    {
        return alramType;
    }

    /// <summary>
    /// Required by iMessageBox; this icon ignores the results of the boxes it opens.
    /// </summary>
    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {

    }
}
