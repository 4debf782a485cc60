/*
 * One master research entry showing its level, level-up cost and a button. The first Init shows a
 * read-only entry with the buttons hidden and no parent. The second Init, used by
 * GuildMenuResearch, keeps the parent and guild data so the button can send a
 * RequestGuildResearchLevelUp call. A click checks master rights and guild points, locks all
 * master items through the parent and sends the request; OnResult applies the new level and
 * remaining points, refreshes the parent's point label and unlocks the items again.
 */
using UnityEngine;
using Sysanex;

public class GuildResearchMasterItem : MonoBehaviour, iWWWResult
{
    public UISprite		icon;
    public UILabel		level;
    public UILabel		title;
    public UILabel		info;
    public UISprite		assetIcon;
    public UILabel		amount;
    public UILabel		levelUp;
    public UIButton		button;
    public GameObject	buttonContainer;		// 길드 정보에서 보여질 때에는 연구 관련 버튼을 보여주지 않는다.

    //===============================================================
    private GuildMenuResearch			parent;
    private UserGuildMasterResearchInfo	research;
    private UserGuildData				guildData;

    // 길드 정보에서 Init 되었을 때.
    public void Init(UserGuildMasterResearchInfo research)
    {
        // parent and guildData stay unset here, which is why OnClick_Button returns early for
        // entries shown this way.
        this.research		= research;

        buttonContainer.SetActive(false);

        icon.atlas		= Util.GetAtlas(research.atlas);
        icon.spriteName	= research.icon;

        button.isEnabled		= true;
        SetEnable(true);

        UpdateLevel();
		// Moves the entry to the message box layer so it renders with the box it is shown in.
		Util.SetLayer(this.transform, eLayerType.MessageBox);
    }

    // 길드 메뉴 길드 연구에서 Init될 때.
    public void Init(GuildMenuResearch parent, UserGuildMasterResearchInfo research)
    {
        this.parent			= parent;
        this.research		= research;

        guildData			= Singleton<DataManager>.Instance.userData.userGuildData;
        
        icon.atlas		= Util.GetAtlas(research.atlas);
        icon.spriteName	= research.icon;
        button.isEnabled		= true;

        SetEnable(true);

        UpdateLevel();
    }

    private void UpdateLevel()
    {
        title.text		= research.title;
        info.text		= research.GetInfo();

        if (research.CanLevelUp() == true)
        {
            // The cost is shown only while a level-up is possible; otherwise the label shows a
            // dash.
            amount.text	= research.GetAmountForLevelUp().ToNumberFormat();
        }
        else
        {
            amount.text	= "-";
        }

        // Level 0 means the research is not yet opened: the label shows level 1 and the button
        // text reads as open.
        if (research.level == 0)
        {
            level.text		= "Lv. 1";
            levelUp.text	= Locale.Text("오픈");
        }
        else
        {
            if (research.CanLevelUp() == true)
            {
                levelUp.text	= Locale.Text("레벨업");
            }
            else
            {
                // At the maximum level the button text reads Max.
                levelUp.text	= "Max";
            }

            level.text		= string.Format("Lv. {0}", research.level);
        }
    }

    /// <summary>
    /// Enabling depends on the state: if the research can't be opened, or the user is not the guild
    /// master, the button ends up disabled. Disabling always disables the button.
    /// </summary>
    public void SetEnable(bool enable)
    {
        if (enable == true)
        {
            if (research.CanOpen() == false)
            {
                button.isEnabled	= false;
                return;
            }
        }

        if (Singleton<DataManager>.Instance.userData.userGuildData.IsImMaster() == false)
        {
            button.isEnabled		= false;
            return;
        }

        button.isEnabled		= enable;
    }

    #region Event Handler
    public void OnClick_Button()
    {
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())	return;
        // Only entries built by the menu Init have a parent and guildData, so read-only entries
        // send nothing.
        if (parent == null)				return;

        SoundManager.PlayButtonClick();

        if (Singleton<DataManager>.Instance.userData.userGuildData.IsImMaster() == false)	return;

        int		amount	= research.GetAmountForLevelUp();
        // The local point check shows a toast without calling the server; the server checks again
        // and can still answer NotEnoughGuildPoint.
        if (guildData.IsEnoughGuildPoint(amount) == false)
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.WorldMapMessage, eToastMessage.NotEnoughAsset, 2.3f);
            return;
        }

        // Locks every master item until OnResult, so only one level-up request from this list is
        // in flight.
        parent.SetMasterEnable(false);

        RequestGuildResearchLevelUpClass	request		= new RequestGuildResearchLevelUpClass();
        request.userID				= Singleton<DataManager>.Instance.GetUserID();
        request.guildNo				= guildData.guildInfo.guildNo;
        request.researchType		= eResearchType.Master;
        // The research type enum value is sent as an integer index.
        request.researchIndex		= (int)research.researchType;		// eGuildMasterResearchType
        request.needGuildPointAmount= amount;

        SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.RequestGuildResearchLevelUp, request.ToJson());
    }
    #endregion

    //===============================================================
    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if (apiType == eServerAPIType.RequestGuildResearchLevelUp)
        {
            if (result == eServerResult.Success)
            {
                GuildResearchLevelUpResultClass		_result = (GuildResearchLevelUpResultClass)data;
                switch (_result.result)
                {
                case eResultLevelUpResult.Ok:
                    // The level is raised locally and the points are set from the server's
                    // remaining value, so the labels and data match without a reload.
                    research.IncreaseLevel();
                    guildData.SetGuildPoint(_result.remainGuildPoint);

                    UpdateLevel();
                    break;
                case eResultLevelUpResult.NotEnoughGuildPoint:
                    guildData.SetGuildPoint(_result.remainGuildPoint);
                    SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.WorldMapMessage, eToastMessage.NotEnoughAsset, 2.3f);
                    break;
                case eResultLevelUpResult.Error:
                    SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.WorldMapMessage, eToastMessage.OccurError, 2.3f);
                    break;
                }

                // Runs on every successful reply so the point label matches the stored value.
                parent.UpdateGuildPoint();
            }
            else
            {
                SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.WorldMapMessage, eToastMessage.OccurError, 2.3f);
            }

            // Unlocks the items after both success and failure; SetEnable(true) reapplies the open
            // and master checks for each item.
            parent.SetMasterEnable(true);
        }
    }
}
