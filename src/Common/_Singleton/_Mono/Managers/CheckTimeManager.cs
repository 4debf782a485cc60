/*
 * Polls the server clock every 30 seconds of local game time to catch a sped-up client. Update
 * counts Time.deltaTime once GameManager.inited is set and calls GetServerTime when a tick has
 * passed. The requested flag lets only one request run at a time. OnResult compares the returned
 * server time with the previous one: a normal gap stores it and resumes polling. A gap under half
 * a tick sends a SetBlock report, shows a one-time notice, and quits when the report succeeds.
 */
using UnityEngine;
using Sysanex;

public class CheckTimeManager : MonoBehaviour, iWWWResult, iMessageBox {
    System.DateTime prevServerTime;

    float sumTime = 0.0f;

    bool requested = false;

    float tick = 30.0f;

    void Start() {
        sumTime = 0.0f;
    }
	
	// Update is called once per frame
    public void Update() {
        if (GameManager.inited == false) {
            return;
        }

        if (requested) {
            return;
        }

        // Counting stops while a request is pending, so a new 30-second window starts only after
        // the previous answer was accepted.
        if (sumTime < tick) {
            sumTime += Time.deltaTime;
        } else {
            sumTime = 0.0f;
            GetServerTime();
        }
    }

    public void GetServerTime() {
        if (requested) {
            return;
        }

        requested = true;

        WWWManager.Instance.CallServerAPI(this, eServerAPIType.GetServerTime);
    }

    #region iWWWResult implementation

    public void OnResult(eServerAPIType apiType, eServerResult result, object data) {
        if (apiType == eServerAPIType.GetServerTime) {
            if (result == eServerResult.Success) {
                System.DateTime serverTime = System.DateTime.Parse((string)data);

                // Local time drives the 30-second tick, so if the server time moved less than 15
                // seconds (tick / 2) in that window the client clock is running fast. In that
                // case, or on a failed request, requested stays true and polling stops.
                if (Util.GetDiffSec(serverTime, prevServerTime) < (tick / 2)) {
                    WWWManager.Instance.CallServerAPI(this, eServerAPIType.SetBlock, Sysanex.eHackType.SpeedHack, string.Empty);

                    // The PlayerPrefs flag keeps the notice to one showing per device, and it is
                    // skipped when another message box is already open.
                    if (MessageBoxManager.Instance.IsActiveMessageBox() == false && PlayerPrefs.GetInt("SpeedHackUserAlert") == 0) {
                        PlayerPrefs.SetInt("SpeedHackUserAlert", 1);
                        MessageBoxManager.Instance.Show(this, eMessageBoxType.SimpleConfirm, Locale.Text("스피드핵 사용 시 블럭처리 됩니다."));
                    }
                } else {
                    prevServerTime = serverTime;
                    requested = false;
                }
            } else {
                SystemPopupManager.Instance.Show(eSystemPopupType.RetryConnectToServer);
            }
        } else if (apiType == eServerAPIType.SetBlock) {
            if (result == eServerResult.Success) {
                DeviceManager.Quit();
            }
        }
    }

    #endregion

    #region iMessageBox implementation

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go) {
    }

    #endregion
}
