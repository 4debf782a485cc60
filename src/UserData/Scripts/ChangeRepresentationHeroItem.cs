/*
 * Shows one selectable hero in the representative hero list. Selecting writes the hero's unit ID
 * and slot into local save data and into the player's own entry in the guild member list. It then
 * sends the change to the server, and a successful reply closes the dialog.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Sysanex;

public class ChangeRepresentationHeroItem : MonoBehaviour, iWWWResult
{
    public UISprite icon;

    public GameObject selected;
    public UILabel selectLabel;

    private int slot;
    private eUnitID unitID;

    public void Init(int slot, eUnitID unitID, bool selected)
    {
        this.unitID = unitID;
        this.slot = slot;

        selectLabel.text = Locale.Text("선택");

        this.selected.SetActive(selected);

        // The sprite name is the enum member name in lower case, so each unit's icon is looked up
        // by that lowercase name.
        string name = unitID.ToString().ToLower();

        icon.spriteName = name;
    }

    public void OnClick_Select()
    {
        SoundManager.PlayButtonClick();

        // Local data changes before the request is sent. If the server call fails, nothing here
        // reverts it and the dialog stays open.
        DataManager.Instance.userData.userSaveData.representationHeroID = (int)unitID;
        DataManager.Instance.userData.userSaveData.representationHeroIndex = slot;

        GuildUserInfo[] guildMemerList = DataManager.Instance.userData.userGuildData.guildInfo.guildMemerList;

        for(int i=0; i<guildMemerList.Length; i++)
        {
            // Only the player's own member entry is updated; the loop stops at the first match.
            if(guildMemerList[i].userNo == DataManager.Instance.GetUserNo())
            {
                guildMemerList[i].representationHeroID = unitID;
                break;
            }
        }

        // 서버에 대표 영웅 교체정보 전달
        RequestChangeRepresentationHeroClass request = new RequestChangeRepresentationHeroClass();

        request.userID = DataManager.Instance.GetUserID();
        request.heroSlot = slot;
        request.heroUnitID = unitID;

        WWWManager.Instance.CallServerAPI(this, eServerAPIType.RequestChangeRepresentationHero, request.ToJson());
    }

    public void OnResult(eServerAPIType apiType, eServerResult result, System.Object data)
    {
        if (apiType == eServerAPIType.RequestChangeRepresentationHero)
        {
            if (result == eServerResult.Success)
            {
                // 창 닫기
                MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
            }
        }
    }
}
