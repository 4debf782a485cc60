/*
 * Holds the device ID. The first SetDeviceID call stores it, starts the GameManager and logs it;
 * later calls are ignored.
 */
using UnityEngine;

public class MsgManager : SingletonMono<MsgManager>
{
    private bool inited = false;

    [HideInInspector]
    public string deviceID = string.Empty;

    public void Init()
    {
    }

    public void SetDeviceID(string s)
    {
        if (inited)
            return;
        inited = true;
        deviceID = s;
        SingletonMono_Destroyable<GameManager>.Instance.DoStart();
        Debug.Log("deviceID:" + deviceID);
    }
}
