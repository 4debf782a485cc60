/*
 * Loads the accounts the server lists for this user and shows them in the slots, then moves the
 * game to the one picked. Show clears the list and calls GetAccountList; OnResult appends the
 * returned accounts and redraws the slots. A slot's button sends that account to ChangeDevice and
 * disables every button until the answer comes. On success the account's server and slot are
 * stored in PlayerPrefs and an OK box is shown, and closing it quits the game. selectedAccount
 * carries the picked account from the click to the ChangeDevice result.
 */
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using Sysanex;

// 디바이스 변경: 같은 구글 플레이 아이디로 만든 계정 목록에서 옮겨올 계정을 고른다.
public class AccountList : MonoBehaviour, iWWWResult, iMessageBox
{
    public UILabel title;
    public UILabel info;
    public GameObject[] slot;
    public UILabel[] accountLabel;
    public UIButton[] button;

    private List<ServerAccountInfo> accountList = new List<ServerAccountInfo>();
    private ServerAccountInfo selectedAccount;

    public void Show()
    {
        Util.SetTitleFont(title);
        title.text = Locale.Text("계정 선택");
        info.text = Locale.Text("불러오는 중입니다.");

        // The result appends with AddRange, so this clear keeps a repeated Show from listing
        // accounts twice; the UpdateList that follows hides every slot while the request is out.
        accountList.Clear();
        UpdateList();

        RequestUserDataClass request = new RequestUserDataClass();
        request.userID = DataManager.Instance.GetUserID();
        request.userGID = GPGSManager.Instance.GetID();
        request.package = Global.PACKAGE;
        request.clientVersion = Global.CLIENT_VERSION;
        request.clientOS = Util.GetOS();

        WWWManager.Instance.CallServerAPI(this, eServerAPIType.GetAccountList, request.ToJson());
    }

    void UpdateList()
    {
        // Slots past the account count are hidden: with three slots and one account, only the
        // first slot shows.
        for (int i = 0; i < slot.Length; i++)
        {
            if (i >= accountList.Count)
            {
                slot[i].SetActive(false);
                continue;
            }

            slot[i].SetActive(true);
            accountLabel[i].text = string.Format("{0} - {1}", Util.GetJustServerName(accountList[i].server), accountList[i].nickname);
            // Turns the buttons back on after a failed change, because OnClick_Select disables all
            // of them.
            button[i].isEnabled = true;
        }
    }

    public void OnClick_Select(GameObject buttonObject)
    {
        SoundManager.PlayButtonClick();

        // The index of the pressed button is also the index of its account, so only buttons that
        // have an account are checked.
        for (int i = 0; i < button.Length && i < accountList.Count; i++)
        {
            if (button[i].gameObject != buttonObject)
                continue;

            selectedAccount = accountList[i];

            // Disabling every button stops a second ChangeDevice request while one is still out.
            for (int j = 0; j < button.Length; j++)
            {
                button[j].isEnabled = false;
            }

            WWWManager.Instance.CallServerAPI(this, eServerAPIType.ChangeDevice, JsonWriter.Serialize(selectedAccount));
            break;
        }
    }

    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if (apiType == eServerAPIType.GetAccountList)
        {
            if (result == eServerResult.Success)
            {
                AccountListClass ret = (AccountListClass)data;
                accountList.AddRange(ret.list);

                if (accountList.Count == 0)
                    info.text = Locale.Text("변경할 수 있는 계정이 없습니다.");
                else
                    info.text = Locale.Text("변경할 계정을 선택하세요.");
            }
            else
            {
                info.text = Locale.Text("계정 목록을 불러오지 못했습니다.");
            }

            UpdateList();
        }
        else if (apiType == eServerAPIType.ChangeDevice)
        {
            if (result == eServerResult.Success)
            {
                // selectedAccount is the same account that the click serialized for the server.
                PlayerPrefs.SetInt(Util.GetServerKey(), selectedAccount.server);
                PlayerPrefs.SetInt(Util.GetSlotKey(), selectedAccount.slot);

                MessageBoxManager.Instance.Show(this, eMessageBoxType.SimpleOK, Locale.Text("디바이스 변경이 완료되었습니다.\r\n게임을 다시 시작합니다."));
            }
            else
            {
                // Redrawing re-enables the buttons of the listed accounts so the player can pick
                // again.
                UpdateList();
                Toast.Instance.Show(eToastType.NormalMessage, eToastMessage.OccurError, 2.3f);
            }
        }
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        if (messageBoxType == eMessageBoxType.SimpleOK)
        {
            // The only SimpleOK box this class opens is the change-complete message, so any answer
            // to it quits.
            GameManager.Instance.Quit();
        }
    }
}
