/*
 * Marker for one user's army on the world map, showing a portrait, a nickname, a reward progress
 * gauge and a gold icon. Each map covers STAGE_PER_MAP stages, and the stage's progress within its
 * map picks a node from that map's node list. UpdatePos stores the layer index and stage, then
 * either snaps the marker to a node or, for smaller stage changes, walks it along an A* path in
 * the coMove coroutine. For other users, forward stage gains build up clearedStageCount until the
 * gauge fills and the gold icon appears. GetGift or ProcessGetGold then resets the count. The
 * touch delay counts down in Update and blocks taps on the user info.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sysanex;

public class MapArmy : MonoBehaviour, iMessageBox, iWWWResult
{
    public UISprite icon;
    public UILabel nickname;
    public GameObject[] arrow;
    public GameObject userInfo;
    public UISprite spot;
    public UIWidget[] widgets;
    public UISprite progress;
    public GameObject gold;

    Node startNode;
    Node goalNode;
    Vector2 goalPos;

    /// <summary>
    /// Holds a map's node list and is then replaced by the A* path that coMove walks.
    /// </summary>
    List<Node> nodeList; // 이동로직에 사용

    ArmyUserInfoClass userData;

    /// <summary>
    /// Stages per map: stages 0–799 belong to map 0, 800–1599 to map 1, and so on.
    /// </summary>
    public const int STAGE_PER_MAP = 800;

    /// <summary>
    /// Stays false until the first snap placement, so the first move always snaps and does not add
    /// to the cleared count.
    /// </summary>
    bool inited = false;
    IEnumerator ieMove;
    /// <summary>
    /// Starts at 0, so an UpdatePos for stage 0 before any other stage returns immediately and
    /// places nothing.
    /// </summary>
    int prevStage = 0;
    IEnumerator ieUpdatePos;

    #region Awake
    void Awake()
    {
        arrow[0].SetActive(false);
        arrow[1].SetActive(false);
        gold.SetActive(false);
    }

    /// <summary>
    /// Builds the data for the local user from DataManager and puts it on layer index 0, the front.
    /// </summary>
    public void Init()
    {
        // 자기 자신인 경우
        userData = new ArmyUserInfoClass();
        userData.userID = Singleton<DataManager>.Instance.GetUserID();
        userData.userNo = Singleton<DataManager>.Instance.GetUserNo();
        userData.nickname = Singleton<DataManager>.Instance.userData.GetNickName();
        userData.portrait = (int)Singleton<DataManager>.Instance.userData.userSaveData.portraitIndex;
        userData.badgeLevel = (int)Singleton<DataManager>.Instance.userData.userSaveData.badgeLevel;

        Init(userData, 0);
    }

    public void Init(ArmyUserInfoClass userData, int index)
    {
        this.userData = userData;

        icon.spriteName = Util.GetPortrait(userData.portrait);
        nickname.text = userData.nickname;

        UpdateUserInfo(index);
    }
    #endregion

    #region Update
    /// <summary>
    /// Counts the touch delay down by frame time and clamps it at zero.
    /// </summary>
    void Update()
    {
        if (sumTimeForTouchDelay > 0.0f)
        {
            sumTimeForTouchDelay -= Time.deltaTime;
        }
        else
        {
            sumTimeForTouchDelay = 0.0f;
        }
    }

    /// <summary>
    /// Index 0 gets widget depths from 3000 upward so it draws above the other markers. Index n
    /// gets 10n+i, so index 2 uses 20, 21, and so on. Other users' spots are drawn at alpha
    /// 163/255.
    /// </summary>
    void UpdateUserInfo(int index)
    {
        // 나는 앞에
        if (index == 0)
        {
            for (int i = 0; i < widgets.Length; i++)
            {
                widgets[i].depth = 3000 + i;
            }

            spot.color = Color.white;
        }
        else
        {
            for (int i = 0; i < widgets.Length; i++)
            {
                widgets[i].depth = 10 * index + i;
            }

            spot.color = Util.ToColor(255, 255, 255, 163);
        }

        arrow[0].SetActive(false);
        arrow[1].SetActive(false);

        // Even indices show arrow[0] with the info box 82.4 units to the right. Odd indices show
        // arrow[1] with the box on the left.
        if (index % 2 == 0)
        {
            arrow[0].SetActive(true);
            userInfo.transform.localPosition = new Vector3(82.4f, 0f);
        }
        else
        {
            arrow[1].SetActive(true);
            userInfo.transform.localPosition = new Vector3(-82.4f, 0f);
        }
    }

    int index;
    int stage;

    int currentMapIndex = 0;
    public bool UpdatePos(int index, int stage, bool checkNeedToMoveToArmy = true)
    {
        this.index = index;
        this.stage = stage;

        // For the local user, the old currentMapIndex is compared with the new stage's map before
        // it is overwritten, and the world map moves to this army if they differ.
        if (IsMe() && checkNeedToMoveToArmy)
        {
            if (currentMapIndex != GetMapIndex(stage))
            {
                WorldMap.Instance.MoveToMyArmy();
            }
        }

        currentMapIndex = GetMapIndex(stage);
        UpdateUserInfo(index);
        UpdatePos();

        return true;
    }

    public void UpdateStage(int stage)
    {
        this.userData.stage = stage;
        this.stage = stage;
    }

    bool UpdatePos()
    {
        // If the stage is unchanged, nothing moves.
        if (prevStage == stage)
        {
            return true;
        }

        bool needToMove = false;
        bool movePlus = stage > prevStage ? true : false;
        int diffStage = Mathf.Abs(stage - prevStage);

        // A change of fewer than 200 stages is animated. Larger changes snap: 150→300 walks, while
        // 0→1000 jumps.
        if (diffStage < 200)
        {
            needToMove = true;
        }

        prevStage = stage;

        // Only other users moving forward after the first placement add the stage difference to
        // the gauge and raise needToUpdate.
        if (!IsMe() && movePlus && inited)
        {
            IncreaseCount(diffStage);
            needToUpdate = true;
        }

        if (needToMove && inited)
        {
            // prevStage has already been updated, so a marker that is inactive now stays where it
            // is until the stage changes again.
            if (this.gameObject.activeInHierarchy == false)
            {
                return true;
            }

            startNode = NodeManager.Instance.GetNearestNodeInLocal(this.transform.localPosition);

            nodeList = WorldMap.Instance.GetNodeList(currentMapIndex);

            int mapIndex = GetMapIndex(stage);
            nodeList = WorldMap.Instance.GetNodeList(mapIndex);

            // The goal node is chosen by progress within the target map. For example, stage 1200
            // on map 1 gives (1200-800)/800 = 0.5, and with 101 nodes that is floor(100*0.5) =
            // node 50.
            int index = Mathf.FloorToInt((nodeList.Count - 1) * GetStageProgress(stage, mapIndex));
            goalNode = nodeList[index];

            AStar aStar = new AStar(AStar.eAStarType.BestFirstSearch, AStar.eHeuristicType.Manhatan);
            nodeList = aStar.FindPath(startNode, goalNode);

            // coMove starts at path index 1, so a path of fewer than two nodes leaves nothing to
            // walk.
            if (nodeList.Count < 2)
            {
                return true;
            }

            // Any running move is stopped so that only one coroutine drives the position.
            if (ieMove != null)
            {
                StopCoroutine(ieMove);
            }

            ieMove = coMove(diffStage);
            StartCoroutine(ieMove);
        }
        else
        {
            // The snap uses currentMapIndex, which the public UpdatePos sets before calling here,
            // and it places the marker in world space.
            nodeList = WorldMap.Instance.GetNodeList(currentMapIndex);

            if (nodeList == null)
            {
                return true;
            }

            int index = Mathf.FloorToInt((nodeList.Count - 1) * this.GetStageProgress(stage));
            this.transform.position = nodeList[index].GetWorldPos();
            inited = true;
            // With the default count of 0, this only refreshes the gauge and gold icon.
            IncreaseCount();
        }

        return true;
    }

    /// <summary>
    /// Speed is 10 plus diffStage/4 capped at 10. A diff of 20 gives 15 units per second, and 100
    /// or more gives 20.
    /// </summary>
    IEnumerator coMove(int diffStage)
    {
        int curMoveIndex = 1;
        float velocity = 10f + Mathf.Clamp((float)diffStage / 4f, 0f, 10f);

        while (true)
        {
            if (curMoveIndex >= nodeList.Count)
            {
                break;
            }

            Vector3 goal = nodeList[curMoveIndex].GetLocalPos();
            Vector3 curPos = this.transform.localPosition;

            Vector3 toMoveDir = (goal - curPos).normalized;
            Vector3 toMovePos = curPos + toMoveDir * velocity * Time.deltaTime;
            Vector3 toGoalDir = (goal - toMovePos).normalized;

            // If the direction to the goal flips after a step (dot below -0.9), the step overshot.
            // The marker snaps onto the node and heads for the next one.
            float dot = Vector3.Dot(toMoveDir, toGoalDir);
            if (dot < -0.9f)
            {
                curMoveIndex++;
                this.transform.localPosition = goal;
            }
            else
            {
                this.transform.localPosition = toMovePos;
            }

            yield return null;
        }

        ieMove = null;
    }
    #endregion

    #region Count
    /// <summary>
    /// The local user's own marker never shows gold.
    /// </summary>
    void IncreaseCount(int count = 0)
    {
        // 자기 자신이라면 보여줄 필요 없다.
        if (userData.userNo == Singleton<DataManager>.Instance.GetUserNo())
        {
            gold.SetActive(false);
            return;
        }

        // Adds count and clamps the result to 0..GetMaxCount().
        userData.clearedStageCount = Mathf.Clamp(userData.clearedStageCount + count, 0, GetMaxCount());

        float p = GetProgress();
        progress.fillAmount = p;

        // The gold icon is only turned on here. GetGift and ProcessGetGold turn it off.
        if (p >= 1.0f)
        {
            gold.SetActive(true);
        }
    }

    /// <summary>
    /// One tenth of realMaxStage, rounded up, with a minimum of 1. For example, 95 gives 10 and 0
    /// gives 1.
    /// </summary>
    int GetMaxCount()
    {
        return Mathf.Clamp(Mathf.CeilToInt((float)userData.realMaxStage * 0.1f), 1, int.MaxValue);
    }

    float GetProgress()
    {
        return Mathf.Clamp((float)userData.clearedStageCount / (float)GetMaxCount(), 0f, 1f);
    }

    /// <summary>
    /// The reward for GetMaxCount() stages divided by 60, converted to long, with a floor of 100.
    /// </summary>
    long GetGoldAmount()
    {
        long returnValue = Util.ToLong(GameManager.Instance.GetRewardGoldAmount(GetMaxCount()) / 60f);

        if (returnValue < 100)
        {
            return 100;
        }

        return returnValue;
    }
    #endregion

    #region Stage
    /// <summary>
    /// Integer division picks the map (1599 gives 1, 1600 gives 2), which is then clamped to the
    /// last map the world map has.
    /// </summary>
    int GetMapIndex(int stage)
    {
        return Mathf.Clamp(Mathf.CeilToInt((float)(stage / STAGE_PER_MAP)), 0, WorldMap.Instance.GetMapCount() - 1);
    }

    /// <summary>
    /// Progress within the given map, clamped to 0–1. Stage 1200 on map 1 gives 0.5, and stage 2000
    /// on map 1 gives 1.
    /// </summary>
    public static float GetStageProgress(int stage, int mapIndex)
    {
        return Mathf.Clamp((stage - (STAGE_PER_MAP * mapIndex)) / (float)STAGE_PER_MAP, 0f, 1f);
    }

    /// <summary>
    /// Same as the static version, but uses the marker's currentMapIndex.
    /// </summary>
    float GetStageProgress(int stage)
    {
        return Mathf.Clamp((stage - (STAGE_PER_MAP * currentMapIndex)) / (float)STAGE_PER_MAP, 0f, 1f);
    }
    #endregion

    #region Get Info
    /// <summary>
    /// Taps are ignored before GameManager is initialized, while a message box is open, or while
    /// the touch delay is running.
    /// </summary>
    public void OnClick_UserInfo()
    {
        if (GameManager.inited == false)
        {
            return;
        }

        if (MessageBoxManager.Instance.IsActiveMessageBox())
        {
            return;
        }

        if (sumTimeForTouchDelay > 0.0f)
        {
            return;
        }

        SoundManager.PlayButtonClick();
        MessageBoxManager.Instance.Show(this, eMessageBoxType.ShowUserInfo, userData.userNo);
    }

    public int GetUserNo()
    {
        return userData.userNo;
    }

    public ArmyUserInfoClass GetUserData()
    {
        return userData;
    }

    /// <summary>
    /// Set on forward stage gains and after collecting gold. Callers read and clear it through the
    /// accessors.
    /// </summary>
    bool needToUpdate = false;
    public bool GetNeedToUpdate()
    {
        return needToUpdate;
    }

    public void SetNeedToUpdate(bool needToUpdate)
    {
        this.needToUpdate = needToUpdate;
    }

    public bool IsMe()
    {
        return userData.userNo == Singleton<DataManager>.Instance.GetUserNo();
    }

    /// <summary>
    /// Seconds left before user-info taps are accepted again.
    /// </summary>
    float sumTimeForTouchDelay;
    public void SetTouchDelay(float delay = 5f)
    {
        sumTimeForTouchDelay = delay;
    }

    public void OnClick_GetGift()
    {
        if (MessageBoxManager.Instance.IsActiveMessageBox())
        {
            return;
        }

        SoundManager.PlayButtonClick();
        GetGift();
    }

    /// <summary>
    /// Returns 0 unless the gold icon is showing.
    /// </summary>
    public long GetGiftGoldAmount()
    {
        if (gold.activeSelf == false)
        {
            return 0;
        }

        return GetGoldAmount();
    }

    /// <summary>
    /// Resets the gauge the same way as GetGift, but grants no gold and shows no toast.
    /// </summary>
    public void ProcessGetGold()
    {
        SetNeedToUpdate(true);
        progress.fillAmount = 0f;
        gold.SetActive(false);
        userData.clearedStageCount = 0;
        WorldMap.Instance.SetSumTimeForStageCountUpdate(5f);
    }

    /// <summary>
    /// Grants GetGoldAmount gold with a toast and a sound, empties the gauge, and sets 5-second
    /// delays on world-map touches and stage-count updates.
    /// </summary>
    void GetGift()
    {
        WorldMap.Instance.SetTouchDelay(5f);
        SetNeedToUpdate(true);
        Toast.Instance.Show(eToastType.WorldMapMessage,
            string.Format(Locale.Text("{0} {1}{2}을 획득했습니다"),
            Util.GetAssetString(eAssetType.Gold),
            GetGoldAmount().ToNumberFormat(),
            Util.GetAssetAmountString(eAssetType.Gold)), 0, 2.3f);
        Singleton<DataManager>.Instance.UpdateAsset(eAssetType.Gold, GetGoldAmount());

        SoundManager.Instance.PlaySound("gold");

        progress.fillAmount = 0f;
        gold.SetActive(false);
        userData.clearedStageCount = 0;
        WorldMap.Instance.SetSumTimeForStageCountUpdate(5f);
    }
    #endregion

    /// <summary>
    /// Message box and server results are both ignored.
    /// </summary>
    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        return;
    }

    public void OnResult(eServerAPIType apiType, eServerResult result, System.Object data)
    {
        return;
    }
}
