/*
 * Shows one member guild research as a row: icon, level, text, progress and a start/stop button.
 * Init(research) is the read-only form used in guild info: the buttons are hidden and there is no
 * parent. Init(parent, research) ties the row to its GuildMenuResearch and shows the buttons. A
 * click sends an abort or a level-up request for this research and disables the parent's user
 * items. OnResult updates the research locally on success or shows an error toast, then redraws
 * the row and re-enables the items.
 */
using UnityEngine;
using Sysanex;

// 길드원 연구 항목
public class GuildResearchUserItem : MonoBehaviour, iWWWResult, iMessageBox
{
    public UISprite		icon;
    public UILabel		level;
    public UILabel		title;
    public UILabel		info;
    public UISprite		progress;
    public UILabel		progressPercentage;
    public UILabel		buttonLabel;
    public UIButton		button;
    public GameObject	buttonContainer;		// 길드 정보에서 보여질 때에는 연구 관련 버튼을 보여주지 않는다.

    //===============================================================
    private GuildMenuResearch			parent;
    private UserGuildUserResearchInfo	research;

    // 길드 정보에서 Init 되었을 때.
    public void Init(UserGuildUserResearchInfo research)
    {
        this.research		= research;

        buttonContainer.SetActive(false);

        UpdateInfo();
		// Only the read-only form moves the row onto the MessageBox layer.
		Util.SetLayer(this.transform, eLayerType.MessageBox);
    }

    // 길드 메뉴 길드 연구에서 Init될 때.
    public void Init(GuildMenuResearch parent, UserGuildUserResearchInfo research)
    {
        this.parent			= parent;
        this.research		= research;

        buttonContainer.SetActive(true);

        // Asking to enable still leaves the button off when the research cannot be started.
        SetEnable(true);
        UpdateInfo();
    }

    private void UpdateInfo()
    {
        icon.spriteName			= research.icon;
        title.text				= research.title;
        info.text				= research.GetInfo();
        level.text				= string.Format("Lv. {0}", research.GetLevel());
        progress.fillAmount		= research.GetProgress();
        progressPercentage.text	= string.Format("{0}%", research.GetProgressPercentage());

        // The button stops a running research or starts one, so its label follows
        // IsResearchingNow.
        if (research.IsResearchingNow() == true)
        {
            buttonLabel.text	= Locale.Text("연구 중단");
        }
        else
        {
            buttonLabel.text	= Locale.Text("연구 시작");
        }
    }

    public void SetEnable(bool enable)
    {
        if (enable == true)
        {
            // Enabling is refused when CanResearch is false, while disabling always applies.
            if (research.CanResearch() == false)
            {
                button.isEnabled	= false;
                return;
            }
        }

        button.isEnabled		= enable;
    }

    #region Event Handler
    public void OnClick_Button()
    {
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())	return;
        // In the read-only form parent is null, so the click does nothing.
        if (parent == null)				return;

        SoundManager.PlayButtonClick();

        // Keeps the parent's user items disabled until OnResult, so a second request cannot be
        // sent meanwhile.
        parent.SetUserEnable(false);

        RequestGuildResearchLevelUpClass	request		= new RequestGuildResearchLevelUpClass();
        request.userID				= Singleton<DataManager>.Instance.GetUserID();
        request.guildNo				= Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.guildNo;
        request.researchType		= eResearchType.User;
        // Both APIs get the same body; only the API type tells abort from level-up.
        request.researchIndex		= research.index;

        if (research.IsResearchingNow() == true)
        {
            SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.RequestGuildResearchAbort, request.ToJson());
        }
        else
        {
            SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.RequestGuildResearchLevelUp, request.ToJson());
        }
    }

    public void OnClick_Log()
    {
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())	return;

        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.UserResearchLog, research);
    }
    #endregion

    //===============================================================
    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if (apiType == eServerAPIType.RequestGuildResearchLevelUp)
        {
            // A level-up counts only when the call succeeded and its result is Ok; the start time
            // recorded is the local Util.Now().
            if (result == eServerResult.Success && ((GuildResearchLevelUpResultClass)data).result == eResultLevelUpResult.Ok)
            {
                research.SetStartResearch(Util.Now());
            }
            else
            {
                SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.WorldMapMessage, eToastMessage.OccurError, 2.3f);
            }
        }
        else if (apiType == eServerAPIType.RequestGuildResearchAbort)
        {
            if (result == eServerResult.Success)
            {
                research.SetAbortResearch();
            }
            else
            {
                SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.WorldMapMessage, eToastMessage.OccurError, 2.3f);
            }
        }

        UpdateInfo();
        // Runs for every result, failures included. parent is set here, because the click returns
        // before any request when parent is null.
        parent.SetUserEnable(true);
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
    }
}
