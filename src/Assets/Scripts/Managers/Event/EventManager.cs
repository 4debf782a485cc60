/*
 * Polls the server for recent player events and shows them one at a time as toast messages. Update
 * runs two timers: every 10 seconds it requests the event list, and every 5 seconds while the
 * queue has entries it shows the front one. OnResult feeds new events into a pending queue and
 * into a received history used to drop repeats. ShowUserEvent consumes the queue from the front.
 * Nothing runs before GameManager is initialised or while a system popup is open.
 */
using System.Collections.Generic;
using Sysanex;

public class EventManager : SingletonMono_Destroyable<EventManager>, iWWWResult
{
    const float DELAY_CHECK_EVENT_TIME = 10;
    const float SHOW_EVENT_TIME = 5;

    List<EventInfoClass> receivedUserEventList = new List<EventInfoClass>();
    List<EventInfoClass> userEventList = new List<EventInfoClass>();

    /// <summary>
    /// Seconds accumulated toward the next server poll; it is reset to zero each time a request is
    /// sent.
    /// </summary>
    float sumTime = 0;
    float sumTimeForShowEventTime = 0;

    public void Update()
    {
        if (GameManager.inited == false)
        {
            return;
        }

        // Returning here freezes both timers, so polling and toasts resume where they left off
        // once the popup closes.
        if (SystemPopupManager.isShow)
        {
            return;
        }
        if (sumTime < DELAY_CHECK_EVENT_TIME)
        {
            sumTime += UnityEngine.Time.deltaTime;
        }
        else
        {
            sumTime = 0;
            SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.GetEventList);
        }

        // The show timer only advances while events are queued, so the first toast comes about 5
        // seconds after an event arrives.
        if (userEventList.Count == 0)
            return;

        if (sumTimeForShowEventTime < SHOW_EVENT_TIME)
        {
            sumTimeForShowEventTime += UnityEngine.Time.deltaTime;
        }
        else
        {
            sumTimeForShowEventTime = 0;
            ShowUserEvent();
        }
    }

    /// <summary>
    /// Only a successful GetEventList response is handled; any other API type or result leaves both
    /// lists unchanged.
    /// </summary>
    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if (apiType == eServerAPIType.GetEventList && result == eServerResult.Success)
        {
            EventDataClass getEventInfo = (EventDataClass)data;

            for (int i = 0; i < getEventInfo.eventInfoList.Length; i++)
            {
                EventInfoClass eventInfo = getEventInfo.eventInfoList[i];

                bool isAdd = true;

                // Each incoming event is compared with the received history. A matching eventNo
                // marks a repeat, and while the history is non-empty an event from the local user
                // is also rejected.
                for (int j = 0; j < receivedUserEventList.Count; j++)
                {
                    EventInfoClass receivedInfo = receivedUserEventList[j];
                    if (eventInfo.eventNo == receivedInfo.eventNo)
                    {
                        isAdd = false;
                        break;
                    }
                    else if(eventInfo.userNo == Singleton<DataManager>.Instance.GetUserNo())
                    {
                        isAdd = false;
                        break;
                    }
                }

                if (isAdd)
                {
                    userEventList.Add(eventInfo);
                    // Adding the event to the history as well as the queue keeps it from being
                    // queued again after it has been shown and removed.
                    receivedUserEventList.Add(eventInfo);
                }
            }
        }
    }

    /// <summary>
    /// Shows the front event as a toast and removes it; events from the local user, or naming an
    /// item ItemData cannot find, are removed without a toast.
    /// </summary>
    void ShowUserEvent()
    {
        if (userEventList.Count == 0)
            return;

        EventInfoClass eventInfo = userEventList[0];

        if (eventInfo == null)
            return;

        if (eventInfo.userNo == Singleton<DataManager>.Instance.GetUserNo())
        {
            userEventList.RemoveAt(0);
            return;
        }

        switch (eventInfo.eventType)
        {
            case eEventType.Reinforce:
                ItemInfo item = Singleton<ItemData>.Instance.GetItem(eventInfo.itemID);
                if (item == null)
                {
                    userEventList.RemoveAt(0);
                    return;
                }

                // The item is given the event's quality and refreshed with SetData before its name
                // is formatted.
                item.itemQuality = eventInfo.itemQuality;
                item.SetData();

                string reinforceResultString = Locale.Text("성공");

                // The result text is the localised success text unless the event reports
                // ReinforceFail.
                if (eventInfo.eventResult == eEventResult.ReinforceFail)
                {
                    reinforceResultString = Locale.Text("실패");
                }

                string itemString = string.Empty;

                if (item.itemType == eItemType.Rune)
                {
                    itemString = string.Format("{0}({1})", item.GetItemNameBBCode(), item.GetRuneStatString());
                }
                else
                {
                    itemString = item.GetItemNameBBCode();
                }

                // The level shown is eventValue plus one, so an eventValue of 4 reads as 5; the
                // event's user number is passed along with the message.
                SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.EventMessage, string.Format(Locale.Text("[u]{0}[/u]님이 {1} {2} 강화에 {3} 했습니다"),
                    eventInfo.userNickName, itemString, eventInfo.eventValue + 1, reinforceResultString), eventInfo.userNo);
                break;

            case eEventType.StageClear:         
                   
                  SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.EventMessage, string.Format(Locale.Text("[u]{0}[/u]님이 {1} 스테이지를 클리어 했습니다."),
                    eventInfo.userNickName, eventInfo.eventValue.ToNumberFormat()), eventInfo.userNo);
                break;

            case eEventType.ItemGet:
                ItemInfo currItem = Singleton<ItemData>.Instance.GetItem(eventInfo.itemID);
                if (currItem == null)
                {
                    userEventList.RemoveAt(0);
                    return;
                }
                currItem.itemQuality = eventInfo.itemQuality;
                currItem.SetData();

                SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.EventMessage, string.Format(Locale.Text("[u]{0}[/u]님이 {1}를 획득했습니다."),
                    eventInfo.userNickName, currItem.GetItemNameBBCode()), eventInfo.userNo);
                break;

            case eEventType.Rebirth:
                SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.EventMessage, string.Format(Locale.Text("[u]{0}[/u]님이 {1} 스테이지에서 환생했습니다."),
                    eventInfo.userNickName, eventInfo.eventValue.ToNumberFormat()), eventInfo.userNo);
                break;
                
            case eEventType.Dungeon:
                // For dungeon events itemID holds the dungeon type rather than an item id.
                SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.EventMessage, string.Format(Locale.Text("[u]{0}[/u]님이 {1}({2}) {3}레벨을 클리어 했습니다."),
                    eventInfo.userNickName, Locale.Text("던전"), DungeonInfo.GetDungeonName((eDungeonType)eventInfo.itemID), eventInfo.eventValue.ToNumberFormat()), eventInfo.userNo);
                break;

            case eEventType.WorldMapDungeon:
                // Here eventValue is both the level shown and the key for the representative unit
                // name, and addData fills the member slot.
                SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.EventMessage, string.Format(Locale.Text("[u]{0}[/u]님이 {1} {2}레벨({3})을 클리어 했습니다. ({4}:{5})"),
                    eventInfo.userNickName, Locale.Text("월드맵 던전"), eventInfo.eventValue.ToNumberFormat(), Singleton<DataManager>.Instance.userData.worldMapDungeonData.GetRepresentationUnitName(eventInfo.eventValue), Locale.Text("멤버"), eventInfo.addData), eventInfo.userNo);
                break;

        }

        // Event types without a case reach this line and are dropped without a toast.
        userEventList.RemoveAt(0);
    }
}
