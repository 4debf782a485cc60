/*
 * Singleton toast display with two channels. Normal, center and world-map toasts show one at a
 * time: Show hides the previous one and pops the label in with the curve, and Update hides it once
 * sumTime reaches waitForHideTime. Event messages are queued instead, and Update scrolls each one
 * leftward until it is past the left edge, then takes the next. Both Show overloads do nothing
 * until the prologue is finished; event messages are also dropped while AllHeroList is open, and
 * they are held back once the player has turned them off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Toast : SingletonMono_Destroyable<Toast> ,iMessageBox
{
    public GameObject normalMessage;
    public GameObject centerMessage;
    public GameObject worldMapMessage;
    public GameObject eventMessage;

    public UILabel normalLabel;
    public UILabel centerLabel;
    public UILabel worldLabel;
    public UILabel eventLabel;
    
    public AnimationCurve curve;
    public GameObject arrow;

    /// <summary>
    /// Time elapsed for the current non-event toast; Show and Hide reset it to zero.
    /// </summary>
    float sumTime = 0;
    float sumTimeForShowMessage = 0f;
    EventMessage currentMessage;
    /// <summary>
    /// True while an event message is scrolling; Update dequeues the next one only when this is
    /// false.
    /// </summary>
    bool startedAnimatingUserMessage;
    string userID;
    
    GameObject messageObject;
    eToastType toastType;
    /// <summary>
    /// Values above 9999 keep a toast up until a mouse press or a click on it, which also unpauses
    /// UIManager.
    /// </summary>
    float waitForHideTime;
    /// <summary>
    /// Starting x of scrolling event text; it also pads the end point past the left side.
    /// </summary>
    float initPosX = 285;

    Queue<EventMessage> userMessageQueue = new Queue<EventMessage>();

    /// <summary>
    /// Enum overload: it turns the message into text through GetMessage and passes userNo 0. When
    /// event messages are switched off it returns here, so the string overload never forwards this
    /// message to TipMassageManager.
    /// </summary>
    public void Show(eToastType toastType, eToastMessage toastMessage, float waitForHideTime = 2.3f)
    {
        if (Singleton<DataManager>.Instance.userData.IsFinishedShowPrologue() == false)
            return;

        if (Singleton<Locale>.Instance.GetCurrentSupportLanguage() == Sysanex.eSupportLanguage.Russian)
        {
            Util.SetFont(this.transform);
        }

        arrow.SetActive(SingletonMono_Destroyable<MissionManager>.Instance.CompletedAllMission());

        if (toastType == eToastType.EventMessage)
        {
            if (SingletonMono_Destroyable<AllHeroList>.Instance.IsShow())
                return;
            if (PlayerPrefs.GetInt("ShowEventMessage") == 1)
                return;
        }
        else
        {
            this.waitForHideTime = waitForHideTime;
        }
        Hide();

        Show(toastType, GetMessage(toastMessage), 0, waitForHideTime);
    }

    public void Show(eToastType toastType, string text, int userNo = 0, float waitForHideTime = 2.3f)
    {
        if (Singleton<DataManager>.Instance.userData.IsFinishedShowPrologue() == false)
            return;

        if (Singleton<Locale>.Instance.GetCurrentSupportLanguage() == Sysanex.eSupportLanguage.Russian)
        {
            Util.SetFont(this.transform);
        }

        arrow.SetActive(SingletonMono_Destroyable<MissionManager>.Instance.CompletedAllMission());

        if (toastType == eToastType.EventMessage)
        {
            if (SingletonMono_Destroyable<AllHeroList>.Instance.IsShow())
                return;
            // Once the player has hidden event messages, new ones go to TipMassageManager instead
            // of the banner.
            if (PlayerPrefs.GetInt("ShowEventMessage") == 1)
            {
                EventMessage eMessage = new EventMessage();
                eMessage.userNo = userNo;
                eMessage.message = text;
                SingletonMono_Destroyable<TipMassageManager>.Instance.AddEventMessage(eMessage);
                return;
            }
        }
        else
        {
            // Only non-event toasts store a duration and replace the previous toast; event
            // messages leave the current toast alone.
            this.waitForHideTime = waitForHideTime;
            Hide();
        }

        Util.SetLayer(this.gameObject.transform, eLayerType.MessageBox);

        this.toastType = toastType;

        // Resetting this restarts the hide countdown in Update for the new toast.
        sumTime = 0f;

        // Stops a pop-in that may still be running on the previous label.
        StopAllCoroutines();

        if (toastType == eToastType.NormalMessage)
        {
            normalMessage.SetActive(true);

            normalLabel.text = text;

            messageObject = normalMessage;

            StartCoroutine(coAniText(normalLabel));
        }
        else if (toastType == eToastType.CenterMessage)
        {
            centerMessage.SetActive(true);

            centerLabel.text = text;

            messageObject = centerMessage;

            StartCoroutine(coAniText(centerLabel));
        }
        else if (toastType == eToastType.WorldMapMessage)
        {
            worldMapMessage.SetActive(true);

            worldLabel.text = text;

            messageObject = worldMapMessage;

            StartCoroutine(coAniText(worldLabel));
        }
        else if (toastType == eToastType.EventMessage)
        {
            EventMessage newEventMessage = new EventMessage();
            newEventMessage.userNo = userNo;
            newEventMessage.message = text;
            // Event messages are only queued here; Update shows and scrolls them.
            userMessageQueue.Enqueue(newEventMessage);
        }
    }

    IEnumerator coAniText(UILabel label)
    {
        label.transform.localScale = Vector3.zero;

        float playTime = 0.1f;
        // This local shadows the field, so the pop-in does not touch the hide timer.
        float sumTime = 0f;

        while (true)
        {
            // sumTime 시간이 올라간다. 
            sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0f, playTime);
            // 리턴값을 받아서 그 값만큼 해주면된다. 
            // curve의 J곡선
            // play bar을보면서 제한된 시간으로 부터 현재시각까지의 시간비율을 파악하여 그 비율만큼
            // 위 곡선을 보고 곡선에대한 비율을 찾아낸다. 그렇게해서 나온 비율을 로컬스케일에 적용해주면 아름다운곡선운동을 만들어낸다.
            float v = curve.Evaluate(sumTime / playTime);

            label.transform.localScale = new Vector3(v, v, v);

            yield return null;

            // The check comes after the yield, so the frame at curve(1) is drawn before the loop
            // ends; the clamp makes the exact equality reachable, for example after about 6 frames
            // at 60 fps.
            if (sumTime == playTime)
            {
                break;
            }
        }
    }

    void Update()
    {
        if (GameManager.inited == false)
        {
            return;
        }
        // Any held mouse button ends a toast with a duration above 9999 and lifts the UI pause.
        if (Input.GetMouseButton(0) && waitForHideTime > 9999f)
        {
            Hide();

            SingletonMono_Destroyable<UIManager>.Instance.SetPause(false);
        }

        // 유저메세지 팝업가능한 상태
        if (userMessageQueue.Count > 0 && startedAnimatingUserMessage == false)
        {
            eventMessage.SetActive(true);
            startedAnimatingUserMessage = true;

            // A new message starts at initPosX, to the right.
            currentMessage = userMessageQueue.Dequeue();
            eventLabel.text = currentMessage.message;
            eventLabel.transform.localPosition = new Vector3(initPosX, 0, 0);
        }

        //유저메세지 있다면
        if (startedAnimatingUserMessage)
        {
            eventMessage.SetActive(true);

            // The text is done when it has moved left by its own width plus initPosX. For example,
            // a width of 400 gives an end of -685, reached from 285 in about 9.7 seconds at 100
            // units per second.
            float endPosX = -(initPosX + Util.GetTextSize(eventLabel).x);
            if (eventLabel.transform.localPosition.x < endPosX)
            {
                // The banner is hidden only when nothing is waiting; otherwise the next frame
                // dequeues the next message.
                if (userMessageQueue.Count == 0)
                {
                    eventMessage.SetActive(false);
                }
                startedAnimatingUserMessage = false;
            }
            else
            {
                Vector3 newPos = eventLabel.transform.localPosition;
                newPos.x -= Time.deltaTime * 100f;
                eventLabel.transform.localPosition = newPos;
            }
        }

        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsShowMessageBox(eMessageBoxType.AllHeroList)
            || SingletonMono_Destroyable<MessageBoxManager>.Instance.IsShowMessageBox(eMessageBoxType.Notice)
            || SingletonMono_Destroyable<MessageBoxManager>.Instance.IsShowMessageBox(eMessageBoxType.Community)
            || SingletonMono_Destroyable<MessageBoxManager>.Instance.IsShowMessageBox(eMessageBoxType.SearchGuild)
            || SingletonMono_Destroyable<MessageBoxManager>.Instance.IsShowMessageBox(eMessageBoxType.GuildBattleFormation))
        {
            if (currentMessage != null)
            {
                eventMessage.SetActive(false);
            }
        }
        else if (currentMessage != null && userMessageQueue.Count > 0)
        {
            eventMessage.SetActive(true);
        }

        // Stays null until the first normal, center or world-map toast has been shown.
        if (messageObject == null)
        {
            return;
        }

        // The countdown runs only while the current toast object is active.
        if (messageObject.activeSelf)
        {
            if (sumTime < waitForHideTime)
            {
                sumTime += Time.deltaTime;
            }
            else
            {
                Hide();
            }
        }
    }

    #region Event Message


    /// <summary>
    /// Hides only the banner; the queue and the scrolling flag stay as they are, so Update shows it
    /// again next frame while a message is still scrolling.
    /// </summary>
    public void HideEvent()
    {
        eventMessage.SetActive(false);
        if (messageObject == null)
        {
            return;
        }
    }
    #endregion
    

    /// <summary>
    /// hideAll also hides the event banner; by default only the three single toasts are hidden.
    /// </summary>
    public void Hide(bool hideAll = false)
    {
        sumTime = 0f;
        normalMessage.SetActive(false);
        centerMessage.SetActive(false);
        worldMapMessage.SetActive(false);

        if (hideAll)
        {
            eventMessage.SetActive(false);
        }

        if (messageObject == null)
        {
            return;
        }

        StopAllCoroutines();
    }

    /// <summary>
    /// Any other value returns an empty string.
    /// </summary>
    string GetMessage(eToastMessage toastMessage)
    {
        switch (toastMessage)
        {
            case eToastMessage.FullInventory:
                return Locale.Text("인벤토리가 가득 찼습니다. 인벤토리 정리 후 다시 시도해주세요.");
            case eToastMessage.FullStorage:
                return Locale.Text("창고가 가득 찼습니다. 창고 정리 후 다시 시도해주세요.");
            case eToastMessage.NotEnoughAsset:
                return Locale.Text("필요한 재화가 부족합니다.");
            case eToastMessage.NotEnoughMaterial:
                return Locale.Text("재료가 부족합니다.");
            case eToastMessage.OccurError:
                return Locale.Text("에러가 발생했습니다.");
            default:
                return string.Empty;
        }
    }

    public void OnClick_Message()
    {
        SingletonMono_Destroyable<SoundManager>.Instance.PlaySound("Button Click");

        Hide();

        // A toast with a duration above 9999 paused the UI, so dismissing it lifts the pause.
        if (waitForHideTime > 9999f)
        {
            SingletonMono_Destroyable<UIManager>.Instance.SetPause(false);
        }
    }

    /// <summary>
    /// Opens the sender's user info for the scrolling message; this is ignored while the
    /// WorldMapDungeon or ShowUserInfo box is already open.
    /// </summary>
    public void OnClick_EventMessage()
    {
        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsShowMessageBox(eMessageBoxType.WorldMapDungeon))
        {
            return;
        }
        SingletonMono_Destroyable<SoundManager>.Instance.PlaySound("Button Click");        

        if (currentMessage != null)
        {
            if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsShowMessageBox(eMessageBoxType.ShowUserInfo))
                return;
            SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.ShowUserInfo, currentMessage.userNo);
        }
    }

    public void OnClick_HideEventMessage()
    {
        SoundManager.PlayButtonClick();


        // The flag is kept in PlayerPrefs; from then on Show sends event messages to
        // TipMassageManager instead of the banner.
        PlayerPrefs.SetInt("ShowEventMessage", 1);

        ///리스트 비우기
        userMessageQueue.Clear();
        // The flag is cleared before HideEvent; otherwise Update would show the banner again next
        // frame.
        startedAnimatingUserMessage = false;
        HideEvent();
        Hide();
    }

    /// <summary>
    /// An empty callback; this class takes no action on message box results.
    /// </summary>
    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        
    }
}

/// <summary>
/// One queued event banner entry: the text and the sender number that OnClick_EventMessage uses to
/// open user info.
/// </summary>
public class EventMessage
{
    public int userNo;
    public string message;
}
