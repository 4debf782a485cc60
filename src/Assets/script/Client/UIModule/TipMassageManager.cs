/*
 * Runs a one-line ticker in a single UILabel that alternates randomly chosen localised tips with
 * queued event messages. Init fills the tip lists and starts the chain. From then on, each display
 * coroutine ends by calling ShowNext, which starts the next coroutine, so exactly one runs at a
 * time. The PlayerPrefs key "ShowEventMessage" decides whether queued events are played and what a
 * click on the ticker opens. An empty label text together with a null currentEventMessage means no
 * coroutine is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TipMassageManager : SingletonMono_Destroyable<TipMassageManager>, iMessageBox
{
    public UILabel message;
    public AnimationCurve curve;

    public GameObject colliderObject;
    public GameObject frame;
    public GameObject arrow;

    /// <summary>
    /// False until the first message has been placed; the first message appears in place, and later
    /// ones slide up from below.
    /// </summary>
    bool inited = false;
    List<string> messageList = new List<string>();

    EventMessage currentEventMessage;

    public List<string> messageDetailList = new List<string>();

    private Queue<EventMessage> eventMessageList = new Queue<EventMessage>();

    /// <summary>
    /// Index of the tip on screen. It also indexes messageDetailList and is sent to the tip detail
    /// box.
    /// </summary>
    int curMessageIndex = -1;

    /// <summary>
    /// Rest height of the label; startPosY is the lower height that later messages slide up from.
    /// </summary>
    float initPosY = -6f;
    float startPosY = -36.44f;

    public void Init()
    {
        // Each tip adds exactly one entry to both lists in the same order, so one index selects a
        // tip and its detail text.
        ShowArrow();
        string text = string.Empty;
        text = Locale.Text("환생을 하면 영웅 레벨과 퀘스트, 그리고 보유 실버가 초기화 됩니다.");
        messageList.Add(text);
        messageDetailList.Add(string.Format("{0}\r\n{1}", text, Locale.Text("하지만 이외의 데이터는 그대로 유지되며, 특히 환생 후 얻는 환생 포인트로 영웅을 영구적으로 강화 할 수 있습니다.")));

        text = Locale.Text("축약 단위로 표시되는 값들중 a는 1,000 단위, b는 1,000,000 단위, c는 1,000,000,000 단위등으로 축약되어 표시됩니다.");
        messageList.Add(text);
        messageDetailList.Add(string.Format("{0}\r\n{1}", text, Locale.Text("예를 들어 10.2a는 10,200, 50.0b는 50,000,000값을 축약해서 나타냅니다.")));

        text = Locale.Text("퀘스트를 통해 실버를 얻고 영웅 레벨업을 시켜 보세요.");
        messageList.Add(text);
        messageDetailList.Add(string.Format("{0}", text));

        // The stage number is filled into the localised text at run time.
        text = string.Format(Locale.Text("환생은 {0} 스테이지 이상에서 무료로 환생 할 수 있습니다."), 30);
        messageList.Add(text);
        messageDetailList.Add(string.Format("{0}", text));

        text = Locale.Text("스테이지에서 모든 영웅이 전멸하면 이전 스테이지로 돌아가고 모든 영웅이 부활합니다.");
        messageList.Add(text);
        messageDetailList.Add(string.Format("{0}", text));

        text = Locale.Text("스테이지에서 죽은 영웅은 다음 스테이지에서 체력 10%를 회복한 상태로 부활합니다.");
        messageList.Add(text);
        messageDetailList.Add(string.Format("{0}\r\n{1}", text, Locale.Text("부활 시 체력 회복량은 유물 아이템으로 증가시킬 수 있습니다.")));

        text = Locale.Text("환생 시 클리어한 스테이지 레벨에 따라 환생 포인트를 더 많이 얻을 수 있습니다.");
        messageList.Add(text);
        messageDetailList.Add(string.Format("{0}", text));

        text = Locale.Text("아이템의 종류는 룬 아이템, 장비 아이템, 재료 아이템이 있습니다.");
        messageList.Add(text);
        messageDetailList.Add(string.Format("{0}\r\n{1}", text, Locale.Text("룬 아이템은 룬 슬롯에 장착하면 모든 영웅에게 효과가 적용되며, 장비 아이템은 영웅별로 장착할 수 있습니다. 그리고 재료 아이템은 영웅 승급, 아이템 제작 및 업그레이드 등에 사용됩니다.")));
        
        text = Locale.Text("아이템의 등급 순서는 [FFFFFF]C등급[-] → [00FF00]B등급[-] → [FFDB00]A등급[-] → [BD00FF]S등급[-]이 있습니다.");
        messageList.Add(text);
        messageDetailList.Add(string.Format("{0}\r\n{1}", text, Locale.Text("아이템 등급 업그레이드는 합성 및 승급을 통해 가능합니다.")));

        text = Locale.Text("방어구의 종류는 천, 가죽, 사슬, 판금이 있고 머리, 가슴, 다리, 손, 발 부위별로 착용 가능합니다.");
        messageList.Add(text);
        messageDetailList.Add(string.Format("{0}\r\n{1}\r\n{2}\r\n{3}\r\n{4}", text, Locale.Text("- 마법사, 힐러: 천 계열 방어구 착용 가능"), Locale.Text("- 사냥꾼, 버퍼: 천, 가죽 계열 착용 가능"), Locale.Text("- 전사, 어쌔신: 천, 가죽, 사슬 계열 착용 가능"), Locale.Text("- 탱커, 나이트: 모든 계열 착용 가능")));

        text = Locale.Text("월드맵의 유저 목록은 24시간 이후 자동 변경되며, 최근 5분내에 접속한 20명의 유저들 목록으로 갱신됩니다.");
        messageList.Add(text);
        messageDetailList.Add(string.Format("{0}", text));

        text = Locale.Text("월드맵의 유저들이 스테이지를 클리어하면 스테이지 클리어 횟수에 비례해 골드 선물을 받을 수 있습니다.");
        messageList.Add(text);
        messageDetailList.Add(string.Format("{0}", text));

        text = Locale.Text("월드맵의 던전 진입 시 팀 구성은 나와 최고 스테이지 클리어 레벨이 비슷한 월드맵 유저로 구성됩니다.");
        messageList.Add(text);
        messageDetailList.Add(string.Format("{0}", text));

        // Starts the display chain; from here on each coroutine starts the next one.
        ShowNext();
    }

    void ShowArrow()
    {
        // PlayerPrefs.GetInt returns 0 when the key was never set, so the arrow and event messages
        // stay off unless something stores a non-zero value.
        if (PlayerPrefs.GetInt("ShowEventMessage") == 0)
        {
            arrow.SetActive(false);
        }
        else
        {
            arrow.SetActive(true);
        }
    }

    public void AddEventMessage(EventMessage em)
    {
        // While event messages are off, new events are dropped rather than queued.
        if (PlayerPrefs.GetInt("ShowEventMessage") == 0)
        {
            //기능 끔
            return;
        }
        ShowArrow();

        eventMessageList.Enqueue(em);

        // Starts the chain only when it is idle; otherwise the running coroutine picks up the
        // queue when it ends.
        if (currentEventMessage == null && message.text == string.Empty)
        {
            ShowNext();
        }
    }

    /// <summary>
    /// Queued event messages take priority over tips whenever events are enabled.
    /// </summary>
    private void ShowNext()
    {
        if (PlayerPrefs.GetInt("ShowEventMessage") == 0)
        {
            StartCoroutine(coShowNext());
        }
        else
        {
            if (eventMessageList.Count == 0)
            {
                StartCoroutine(coShowNext());
            }
            else
            {
                StartCoroutine(coShowEventMessage());
            }
        }
    }

    IEnumerator coShowNext()
    {
        float startPosX = 0;
        float endPosX = 0;
        float sumTime = 0;

        if (!inited)
        {
            // The first tip may be any index; later tips are drawn again until they differ from
            // the current one.
            curMessageIndex = Random.Range(0, messageList.Count);

            message.text = messageList[curMessageIndex];
            // Centres the label by moving it left by half its width, capped at -348.99. For
            // example, width 400 gives -200, and width 1000 gives -500, which is clamped to
            // -348.99.
            startPosX = Mathf.Clamp(-message.width / 2f, -348.99f, 999);
            
            message.transform.localPosition = new Vector3(startPosX, initPosY, 0);
        }
        else
        {
            while(true)
            {
                // Ends only if messageList holds at least two tips.
                int rnd = Random.Range(0, messageList.Count);
                if (rnd != curMessageIndex)
                {
                    curMessageIndex = rnd;
                    break;
                }
            }

            message.text = messageList[curMessageIndex];
            startPosX = Mathf.Clamp(-message.width / 2f, -348.99f, 999);

            message.transform.localPosition = new Vector3(startPosX, startPosY, 0);

            float playTime = 1f;
            sumTime = 0;
            // The slide distance is -6 - (-36.44) = 30.44, so at curve value 1 the label rests at
            // y = -6.
            float toPos = initPosY - startPosY;
            while (true)
            {
                // Time is clamped to playTime, so the exact equality check below always ends the
                // slide after one second.
                sumTime = Mathf.Clamp(sumTime + GameManager.Instance.GetDeltaTime(false), 0, playTime);
                float v = curve.Evaluate(sumTime / playTime);

                Vector3 pos = message.transform.localPosition;
                pos.y = startPosY + (toPos * v);
                message.transform.localPosition = pos;

                yield return null;

                if (sumTime == playTime)
                {
                    break;
                }
            }
        }
        
        inited = true;
        
        // Keeps the tip still for two seconds before it starts scrolling.
        yield return new WaitForSeconds(2f);

        sumTime = 0;
        while (true)
        {
            // Tips scroll left at 50 units per second; while the game is paused the label stops,
            // but the exit check below still runs.
            if (GameManager.Instance.IsPause() == false)
            {
                sumTime += Time.deltaTime;
                float xPos = -sumTime * 50f;
                Vector3 pos = message.transform.localPosition;
                pos.x = startPosX + xPos;
                message.transform.localPosition = pos;
            }

            yield return null;
            // Scrolling ends when colliderObject's local x passes 20 units beyond the left half of
            // the screen, for example below -660 on a 1280 pixel wide screen.
            if (colliderObject.transform.localPosition.x < -(Screen.width / 2f + 20f))
            {
                break;
            }
        }

        // The next message waits until every message box has closed.
        while (MessageBoxManager.Instance.IsActiveMessageBox())
        {
            yield return null;
        }
        // The label is emptied before ShowNext so the idle test in AddEventMessage holds for this
        // brief gap.
        message.text = string.Empty;
        ShowNext();
    }

    IEnumerator coShowEventMessage()
    {
        // With an empty queue the coroutine ends without restarting the chain.
        if (eventMessageList.Count == 0)
        {
            yield break;
        }

        float startPosX = 0;
        float endPosX = 0;
        float sumTime = 0;

        // Holding the dequeued event here lets OnClick_Item reach its userNo while it is on
        // screen.
        currentEventMessage = eventMessageList.Dequeue();

        if (!inited)
        {
            message.text = currentEventMessage.message;
            startPosX = Mathf.Clamp(-message.width / 2f, -348.99f, 999);

            message.transform.localPosition = new Vector3(startPosX, initPosY, 0);
        }
        else
        {
            message.text = currentEventMessage.message;
            startPosX = Mathf.Clamp(-message.width / 2f, -348.99f, 999);

            message.transform.localPosition = new Vector3(startPosX, startPosY, 0);

            float playTime = 1f;
            sumTime = 0;
            float toPos = initPosY - startPosY;
            while (true)
            {
                sumTime = Mathf.Clamp(sumTime + GameManager.Instance.GetDeltaTime(false), 0, playTime);
                float v = curve.Evaluate(sumTime / playTime);

                Vector3 pos = message.transform.localPosition;
                pos.y = startPosY + (toPos * v);
                message.transform.localPosition = pos;

                yield return null;

                if (sumTime == playTime)
                {
                    break;
                }
            }
        }

        inited = true;

        // Events wait one second before scrolling, instead of two, and then move at 100 units per
        // second.
        yield return new WaitForSeconds(1f);

        sumTime = 0;
        while (true)
        {
            if (GameManager.Instance.IsPause() == false)
            {
                sumTime += Time.deltaTime;
                float xPos = -sumTime * 100f;
                Vector3 pos = message.transform.localPosition;
                pos.x = startPosX + xPos;
                message.transform.localPosition = pos;
            }

            yield return null;
            if (colliderObject.transform.localPosition.x < -(Screen.width / 2f + 20f))
            {
                break;
            }
        }

        while (MessageBoxManager.Instance.IsActiveMessageBox())
        {
            yield return null;
        }
        message.text = string.Empty;
        // Cleared together with the label text, so the ticker reads as idle again.
        currentEventMessage = null;
        ShowNext();
    }

    public void OnClick_ShowEventMessage()
    {
        SoundManager.PlayButtonClick();
        //오늘은 그만보기
        PlayerPrefs.SetInt("ShowEventMessage", 0);
        // Events already queued are discarded along with the setting change.
        eventMessageList.Clear();
        ShowArrow();

        if (currentEventMessage == null && message.text == string.Empty)
        {
            //현재 메시지 상태가 아니면 바로 보여준다
            ShowNext();
        }
    }

    /// <summary>
    /// Clicks are ignored while the inventory or team management screen is open.
    /// </summary>
    public void OnClick_Item()
    {
        if (CharacterInventoryUI.Instance.IsShow())
        {
            return;
        }
        
        if (HeroUI.Instance.IsShowTeamManagementUI())
        {
            return;
        }

        SoundManager.PlayButtonClick();

        // With events off, the click opens the detail text of the current tip.
        if (PlayerPrefs.GetInt("ShowEventMessage") == 0)
        {
            MessageBoxManager.Instance.Show(this, eMessageBoxType.TipDetailInfo, curMessageIndex);
        }
        else
        {
            // With events on, a click during a tip does nothing; only a playing event opens that
            // user's info.
            if (currentEventMessage == null)
            {
                return;
            }

            MessageBoxManager.Instance.Show(this, eMessageBoxType.ShowUserInfo, currentEventMessage.userNo);
        }
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
    }

}
