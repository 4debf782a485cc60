/*
 * Shows the cube's three-second crafting progress bar. Show sends a connection check to the server
 * and starts the coroutine. At 70 percent the coroutine has MagicCube consume the materials and
 * forces a save. Once the bar is full it waits for a successful reply before asking MagicCube for
 * the result item and showing it. Cancel works only until the bar reaches 60 percent.
 */
using System.Collections;
using UnityEngine;

public class MagicCubeProgress : MonoBehaviour, iWWWResult
{
    public UIProgressBar progress;
    public GameObject result;
    public Item itemContainer;
    public GameObject button;
    public UILabel buttonLabel;
    public GameObject buttonCancel;
    public UILabel buttonCancelLabel;
    public UIButton buttonCancelFrame;

    MagicCube parent;

    public void Show(MagicCube parent)
    {
        this.parent = parent;

        GameManager.Instance.SetPause(true, false);

        this.buttonCancelFrame.isEnabled = true;
        this.buttonLabel.text = Locale.Text("확인");
        this.buttonCancelLabel.text = Locale.Text("취소");

        this.progress.value = 0.0f;
        this.progress.gameObject.SetActive(true);
        this.result.SetActive(false);
        this.button.SetActive(false);
        this.buttonCancel.SetActive(true);
        // Reset on each Show, because the coroutine waits on this flag after the bar fills.
        this.checkedConnection = false;

        var requestClass = new Sysanex.RequestCheckConnectClass();
        requestClass.package = Global.PACKAGE;
        requestClass.userID = DataManager.Instance.GetUserID();
        requestClass.clientOS = Util.GetOS();
        requestClass.requestMailList = false;

        WWWManager.Instance.CallServerAPI(this, eServerAPIType.CheckConnect, requestClass.ToJson());

        StartCoroutine(coUpdateProgress());
    }

    IEnumerator coUpdateProgress()
    {
        float aniTime = 3.0f;
        float sumTime = 0.0f;
        bool saved = false;

        while (true)
        {
            // Clamping makes sumTime reach exactly aniTime, and the equality test below relies on
            // that to end the loop.
            sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0.0f, aniTime);
            this.progress.value = sumTime / aniTime;

            // Both thresholds are checked in the same pass, so the cancel button is always
            // disabled no later than the frame where materials are spent. Once that happens, the
            // run can no longer be cancelled.
            if(this.progress.value >= 0.6f)
                this.buttonCancelFrame.isEnabled = false;

            if (this.progress.value >= 0.7f && saved == false)
            {
                saved = true;
                parent.ConsumeMaterial();
                DataManager.Instance.ForceSaveData(true, false, false);
            }

            yield return null;

            if (aniTime == sumTime)
                break;
        }

        // On a failed check an error popup is shown and this flag stays false, so the result is
        // never displayed.
        while (checkedConnection == false)
            yield return null;

        this.progress.gameObject.SetActive(false);
        this.result.SetActive(true);
        this.button.SetActive(true);
        this.buttonCancel.SetActive(false);

        var item = parent.GetResultItem();
        this.itemContainer.SetItem(item, false, false, true);

        if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.ItemReinforce)
        {
            SelectArrow.Instance.DoHide();
            MissionManager.Instance.SetCompleteCurrentMission(true);
        }

        // Range(0, 5) returns an int from 0 to 4, so this extra save happens on about one run in
        // five.
        if (UnityEngine.Random.Range(0, 5) == 0)
            DataManager.Instance.ForceSaveData(true, false, true);
    }

    bool checkedConnection;

    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if(apiType == eServerAPIType.CheckConnect)
        {
            if (result == eServerResult.Success)
            {
                this.checkedConnection = true;
            }
            else
            {
                SystemPopupManager.Instance.Show(Sysanex.eSystemPopupType.ErrorConnectToServer);
            }
        }
    }

    public void OnClick_Cancel()
    {
        SoundManager.PlayButtonClick();

        StopAllCoroutines();
        MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Cancel);
    }
}
