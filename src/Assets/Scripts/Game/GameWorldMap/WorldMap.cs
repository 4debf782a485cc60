/*
 * Drives a world map screen built from six stacked background maps: it lays the pages out, scrolls
 * them with a spring when the player drags vertically, and places stage spots, dungeon units,
 * NPCs, the player's army and other players' armies on them. Init must run first, because it sets
 * the scroll limits, scale factors and node grid that InitObject and the army methods rely on.
 * Update runs timers that call the server, and the replies come back through OnResult, which
 * rebuilds or moves the other-user armies. Other buttons switch the shared container between the
 * map, mine and guild views.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

using Sysanex;

/// <summary>
/// Raised from Update while a drag has moved far enough from its start point.
/// </summary>
public delegate void MapMoveEventHandler();

/// <summary>
/// One instance per scene through the singleton base. It receives server replies as iWWWResult and
/// message box results as iMessageBox.
/// </summary>
public class WorldMap : SingletonMono_Destroyable<WorldMap>, iWWWResult, iMessageBox
{
	/// <summary>
	/// Pixel height of one map page (ORG_MAP_HEIGHT) sets the scroll step between pages and the
	/// lower scroll limit.
	/// </summary>
	private const int ORG_MAP_WIDTH = 700;
	private const int ORG_MAP_HEIGHT = 602;
	public const int MAP_COUNT = 6;
	public const int MAP_DIVISION = 4;
	// 4 x 6
	public const int MAP_WIDTH = 175;
	public const int MAP_HEIGHT = 150;

	/// <summary>
	/// Static, so subscribers are not tied to one instance and must unsubscribe themselves.
	/// </summary>
	public static event MapMoveEventHandler mapMoveEvent;

	public GameObject main;
	public Camera uiCamera;
	public Camera unitCamera;
	public UIPanel[] uiPanel;
	public GameObject mapObject;
	public GameObject bgObject;
	public BoxCollider boundary;
	public GameObject enemyContainer;
	public GameObject npcContainer;
	public GameObject uiRoot;
	public GameObject pivot;
	public AnimationCurve curve;

	public MapArmy myArmy;
	public GameObject stageOtherUserContainer;
	public UISprite worldMapShadow;
	public GameObject stageSpotContainer;
	
	private Vector3[] baseCampPos;

	public SpringPanel spring;
	public UILabel changeOtherUserListAmount;
	public UIButton chageOtherUserListButton;
	public UISprite changeOtherUserListProgress;
	public UILabel changeOtherUserListRemainTime;

	public GameObject menuContainer;
	public GameObject effectContainer;
	public GameObject mineEffectContainer;

	/// <summary>
	/// Drag state: the pointer position and map position captured when the press began. Each
	/// frame's spring target is measured from these, not from the previous frame.
	/// </summary>
	private bool startDrag;
	private Vector3 startDragPos;
	private Vector3 startMapPos;

	/// <summary>
	/// Vertical scroll limits for mapObject's local y. Every drag, jump and animation clamps to
	/// this range.
	/// </summary>
	private float maxYPos;
	private float minYPos;

	/// <summary>
	/// Inverse of the UI root scale, used to turn world-space drag distances back into the map's
	/// local units.
	/// </summary>
	private float scaleXFactor;
	private float scaleYFactor;

	private float mapOrgPosY;

	private Vector3 dragPos;
	private Vector3 deltaDragPos;

	/// <summary>
	/// Handles of running coroutines, kept so that a new request can stop the previous one.
	/// </summary>
	private IEnumerator ieUpdateStageUser;
	private IEnumerator ieMoveMap;

	private Vector3 prevMapPos = Vector3.zero;

	private IEnumerator ieMoveToMyArmy;

	private bool initedMyArmyPos = false;
	
	/// <summary>
	/// Armies of other players, kept sorted by stage ascending after each rebuild or update. An
	/// army's index + 1 is its slot number on the map.
	/// </summary>
	private List<MapArmy> stageOtherUserList = new List<MapArmy>();

	private List<WorldMapUnit> enemyList = new List<WorldMapUnit>();

	private List<WorldMapNPC> npcList = new List<WorldMapNPC>();

	/// <summary>
	/// One A* path per map page, filled by InitStageSpot and read through GetNodeList.
	/// </summary>
	private List<Node>[] nodeList;

	/// <summary>
	/// Last other-user list from the server. It also supplies the countdown until the list may be
	/// reset.
	/// </summary>
	private ArmyUserDataClass otherUserData;
	/// <summary>
	/// Timers that count up in Update. When a timer reaches its delay it resets to zero and sends a
	/// request.
	/// </summary>
	private float sumTimeForUpdate = 0f;
	private const float UPDATE_DELAY = 10f;

	/// <summary>
	/// Set only by a successful other-user reply. While it is false, the position poll and the
	/// clear-count upload stop.
	/// </summary>
	private bool initOtherStageUserList = false;

	private float sumTimeForStageCountUpdate = 0f;
	private const float STAGE_COUNT_UPDATE_DELAY = 20f;

	/// <summary>
	/// The other-user data sorted by stage, shared with battle code through GetBattleFriendList.
	/// </summary>
	private List<ArmyUserInfoClass> friendList = new List<ArmyUserInfoClass>();

	private float sumTimeForSendStageProgress = 0f;

	public WorldMapUI worldMapUI;

	public GameObject worldMapContainer;
	public GameObject worldMapMineContainer;

	public WorldMapMine worldMapMine;

	public GameObject worldMapGuildContainer;

	public WorldMapGuild worldMapGuild;

	public GameObject worldMapObjectContainer;
	
	/// <summary>
	/// Lays out the pages, fits panels to the letterbox, sets scroll limits and scale factors, and
	/// clears objects from any earlier run. Call it once before InitObject.
	/// </summary>
	public void Init()
	{
		int mapCount = GetMapCount();
		for(int i = 0; i < mapCount; ++i) {
			// Page i sits at y = i * 601 (600 plus a 1 pixel gap), so page 2 is at 1202.
			bgObject.transform.GetChild(i).localPosition = new Vector3(0f, i * (MAP_HEIGHT * 4) + i, 0f);
		}
		nodeList = new List<Node>[mapCount];
		// With 6 maps: -(5 * 602) + 12 = -2998, the furthest the map can scroll.
		minYPos = -(mapCount - 1) * ORG_MAP_HEIGHT + mapCount * 2;
		
		SingletonMono<NodeManager>.Instance.Init(MAP_WIDTH, MAP_HEIGHT, GetMapCount(), GetPivot());

		int screenYOffsetSize = UIManager.Instance.screenYOffsetSize;
		Vector3 tempVec = Vector3.zero;
		// For each panel, the panel moves down by the letterbox offset, its clip centre moves up
		// by half of it, and its clip height grows by all of it, so the visible area fills the
		// taller screen. boundary is rewritten on each pass, so the last panel decides the drag
		// area.
		for(int i = 0; i < uiPanel.Length; ++i) {
			// 레터박스 처리
			tempVec = uiPanel[i].gameObject.transform.localPosition;
			tempVec.y -= screenYOffsetSize;
			uiPanel[i].gameObject.transform.localPosition = tempVec;

			uiPanel[i].clipOffset = new Vector2(uiPanel[i].clipOffset.x, uiPanel[i].clipOffset.y + screenYOffsetSize * 0.5f);
			uiPanel[i].baseClipRegion = new Vector4(uiPanel[i].baseClipRegion.x, uiPanel[i].baseClipRegion.y, uiPanel[i].baseClipRegion.z, uiPanel[i].baseClipRegion.w + screenYOffsetSize);
			// The drag area is the clip region less 50 wide and 80 high. Presses outside it never
			// start a drag.
			boundary.size = new Vector3(uiPanel[i].baseClipRegion.z - 50f, uiPanel[i].baseClipRegion.w - 80f, 1f);
			boundary.center = new Vector3(0f, screenYOffsetSize / 2f, 0f);
		}
		// 하단 그림자
		tempVec = worldMapShadow.transform.localPosition;
		tempVec.y += screenYOffsetSize;
		worldMapShadow.transform.localPosition = tempVec;
		worldMapShadow.height += screenYOffsetSize;

		// Read after the letterbox changes. A later change to the root scale would need these to
		// be set again.
		scaleXFactor = 1f / uiRoot.transform.localScale.x;
		scaleYFactor = 1f / uiRoot.transform.localScale.y;

		mapOrgPosY = mapObject.transform.position.y;

		prevMapPos = mapObject.transform.localPosition;

		// 메뉴 컨테이너
		tempVec = menuContainer.transform.localPosition;
		tempVec.y += screenYOffsetSize;
		menuContainer.transform.localPosition = tempVec;

		// Removes spots, units and NPCs from a previous Init, so that InitObject does not stack
		// duplicates.
		Util.DestroyChild(stageSpotContainer, true);
		Util.DestroyChild(enemyContainer, true);
		Util.DestroyChild(npcContainer, true);
		
		// Stays disabled until the first other-user reply arrives in OnResult.
		chageOtherUserListButton.isEnabled = false;

		changeOtherUserListAmount.text = 200.ToString();

		worldMapGuild.Init();
	}
	
	/// <summary>
	/// The order matters. Server timers run even while the map is hidden, but dragging, the reset
	/// countdown and NPC updates run only while main is active and no message box is open.
	/// </summary>
	private void Update()
	{
		if(!GameManager.inited) {
			return;
		}

		if (!GameManager.allInited) {
			return;
		}

		if (MessageBoxManager.Instance.IsActiveMessageBox())
		{
			return;
		}

		// The other-user poll (every 10 s) and the clear-count upload (every 20 s) run only after
		// the list is loaded.
		if (initOtherStageUserList)
		{
			if (sumTimeForUpdate < UPDATE_DELAY)
			{
				sumTimeForUpdate += Time.deltaTime;
			}
			else
			{
				sumTimeForUpdate = 0f;
				WWWManager.Instance.CallServerAPI(this, eServerAPIType.RequestOtherStageUserUpdate);
			}

			if (sumTimeForStageCountUpdate < STAGE_COUNT_UPDATE_DELAY)
			{
				sumTimeForStageCountUpdate += Time.deltaTime;
			}
			else
			{
				sumTimeForStageCountUpdate = 0f;
				UpdateOtherUserStageClearCount();
			}
		}

		// Stage progress is sent every 10 s whether or not the list is loaded or the map is shown.
		if (sumTimeForSendStageProgress < UPDATE_DELAY)
		{
			sumTimeForSendStageProgress += Time.deltaTime;
		}
		else
		{
			sumTimeForSendStageProgress = 0f;
			WWWManager.Instance.CallServerAPI(this, eServerAPIType.RequestStageProgress);
		}
		
		if(!main.activeSelf) {
			return;
		}

		if (MessageBoxManager.Instance.IsActiveMessageBox())
		{
			return;
		}

		if(!startDrag) {
			if(Input.GetMouseButtonDown(0)) {
				// A press counts only inside boundary, measured in UI camera world space.
				if(!boundary.bounds.Contains(uiCamera.ScreenToWorldPoint(Input.mousePosition))) {
					return;
				}
				dragPos = Vector3.zero;
				SetStartDrag(Input.mousePosition);
			}

		}
		else {
			if(Input.GetMouseButtonUp(0)) {
				SetFinishDrag();
			}
			else {
				// Distance measured from the press point, so the target map y is startMapPos.y +
				// delta * scale * 1.8, clamped to the scroll limits.
				Vector3 temp1 = Input.mousePosition - startDragPos;

				if(temp1.sqrMagnitude > 0f) {
					// A manual drag cancels any animated move to the player's army so the two
					// don't fight over the position.
					if(ieMoveToMyArmy != null)
					{
						StopCoroutine(ieMoveToMyArmy);
						ieMoveToMyArmy = null;
					}

					// Converting both the delta and the screen origin and subtracting them gives
					// the world-space length of the delta without the camera offset.
					Vector3 temp2 = uiCamera.ScreenToWorldPoint(temp1) - uiCamera.ScreenToWorldPoint(Vector3.zero);
					temp2.y *= scaleYFactor;

					float springPower = 1.8f;
					spring.target = new Vector3(mapObject.transform.localPosition.x, Mathf.Clamp(startMapPos.y + temp2.y * springPower, minYPos, maxYPos), mapObject.transform.localPosition.z);
					spring.enabled = true;

					// A squared length above 500, about 22 pixels, counts as a real move and
					// raises mapMoveEvent on every such frame.
					if(temp1.sqrMagnitude > 500f) {
						if(mapMoveEvent != null) {
							mapMoveEvent();
						}
					}
				}
			}
		}

		UpdateResetTimeInfo();

		UpdateWorldMapNPC();
	}

	private void UpdateWorldMapNPC()
	{
		for (int i = 0; i < npcList.Count; i++)
		{
			npcList[i].BattleUpdate();
		}
	}

	/// <summary>
	/// NPCs get both per-frame battle calls, Update and LateUpdate, from here rather than from
	/// their own components.
	/// </summary>
	private void LateUpdate()
	{
		for (int i = 0; i < npcList.Count; i++)
		{
			npcList[i].BattleLateUpdate();
		}
	}

	/// <summary>
	/// Refreshes the reset progress bar and countdown, and starts a list reset once the server data
	/// says one is allowed.
	/// </summary>
	private void UpdateResetTimeInfo()
	{
		// Runs only on every 60th frame, and only while data exists and the button is enabled
		// (that is, no reset is pending).
		if (Time.frameCount % 60 != 0) return;
		if (otherUserData == null) return;
		if (!chageOtherUserListButton.isEnabled) return;

		changeOtherUserListProgress.fillAmount = 1f - otherUserData.GetRemainProgress();
		changeOtherUserListRemainTime.text = otherUserData.GetRemainTime();
		if (otherUserData.CanUpdate())
		{
			// The load time is stamped before the reset request so that CanUpdate does not fire
			// again while the reply is pending.
			otherUserData.loadedStageUserDataTime = Util.Now();
			ChangeOtherUserList();
		}
	}

	public void InitOtherStageUserList()
	{
		WWWManager.Instance.CallServerAPI(this, eServerAPIType.RequestOtherStageUser);
	}

	/// <summary>
	/// Needs Init first, because spots read nodeList and units use the cameras.
	/// </summary>
	public void InitObject()
	{
		InitStageSpot();
		InitStageUnit();
		InitStageNPC();
	}

	/// <summary>
	/// 스테이지 스팟을 초기화 한다.
	/// </summary>
	private void InitStageSpot()
	{
		// Each page holds 16 stage steps (800 / 50). startStage keeps counting across pages, so
		// page 0 covers 0..750 and page 1 covers 800..1550.
		int spotSize = 50;
		int toMoveAmount = 800 / spotSize;
		int startStage = -spotSize;
		
		for (int j = 0; j < GetMapCount(); ++j) {
			// Page j's path runs from base camp j to camp j + 1, so NodeManager must give camps 0
			// through MAP_COUNT.
			Node startNode = SingletonMono<NodeManager>.Instance.GetNearestNode(GetBaseCampPos(j));
			Node endNode = SingletonMono<NodeManager>.Instance.GetNearestNode(GetBaseCampPos(j + 1));
			AStar aStar = new AStar(AStar.eAStarType.BestFirstSearch, AStar.eHeuristicType.Manhatan);
			List<Node> path = aStar.FindPath(startNode, endNode);
			nodeList[j] = path;

			for (int i = 0; i < toMoveAmount; ++i)
			{
				// Step i sits i/16 of the way along the path. For a 40 node path, step 10 uses
				// node ceil(40 * 0.625) = 25.
				float clampValue = Mathf.Clamp((i*spotSize)/(800f), 0f, 1f);
				int nodeIndex = Mathf.CeilToInt(path.Count * clampValue);
				startStage += spotSize;

				// Boss spots appear at stages 500, 1000, 1500 and so on. Stage 500 is page 0 step
				// 10, stage 1000 is page 1 step 4.
				if (startStage % 500 == 0 && startStage > 0)
				{
					GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "StageSpotBossItem");
					go.transform.SetParent(stageSpotContainer.transform);
					go.transform.localScale = new Vector3(1f, 1f, 1f);
					go.transform.localPosition = Vector3.zero;
					go.transform.position = path[nodeIndex].GetWorldPos();
					StageSpotBossItem item = go.GetComponent<StageSpotBossItem>();
					item.Init(startStage);
				}
			}
		}
	}

	/// <summary>
	/// 스테이지 유닛을 초기화 한다.
	/// </summary>
	private void InitStageUnit()
	{
		List<WorldMapDungeonInfo> worldMapDungeonInfoList = Singleton<DataManager>.Instance.userData.worldMapDungeonData.dungeonList;
		for (int i = 0; i < worldMapDungeonInfoList.Count; ++i)
		{
			GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "WorldMapUnit");
			go.transform.SetParent(enemyContainer.transform);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			go.transform.localPosition = Vector3.zero;
			// The stored position is in UI camera space. Passing it through screen space
			// re-expresses it for unitCamera, and z is flattened.
			Vector3 temp = uiCamera.WorldToScreenPoint(worldMapDungeonInfoList[i].pos);
			temp.z = 0f;
			Vector3 unitPos = unitCamera.ScreenToWorldPoint(temp);
			unitPos.z = 0f;
			go.transform.position = unitPos;

			WorldMapUnit worldMapUnit = go.GetComponent<WorldMapUnit>();
			worldMapUnit.Init(worldMapDungeonInfoList[i]);

			enemyList.Add(worldMapUnit);
		}
	}

	/// <summary>
	/// 스테이지 NPC를 초기화 한다.
	/// </summary>
	private void InitStageNPC()
	{
		List<WorldMapNPCInfo> worldMapNPCInfoList = Singleton<DataManager>.Instance.userData.worldMapNPCData.npcList;
		for (int i = 0; i < worldMapNPCInfoList.Count; ++i) {
			GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "WorldMapNPC");
			go.transform.SetParent(npcContainer.transform);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			go.transform.localPosition = Vector3.zero;
			Vector3 temp = uiCamera.WorldToScreenPoint(worldMapNPCInfoList[i].pos);
			temp.z = 0f;
			Vector3 unitPos = unitCamera.ScreenToWorldPoint(temp);
			unitPos.z = 0f;
			go.transform.position = unitPos;

			WorldMapNPC worldMapNPC = go.GetComponent<WorldMapNPC>();
			worldMapNPC.Init(worldMapNPCInfoList[i]);

			npcList.Add(worldMapNPC);
		}
	}

	public void RequestMoveNPCToObject(eNPCID npcID, eWorldMapObjectType objectType, int mapIndex)
	{
		WorldMapNPC worldMapNPC = GetIdleNpc(npcID);
		if(worldMapNPC != null) {
			worldMapNPC.DoMove(objectType, mapIndex);
		}
	}
	
	/// <summary>
	/// Returns the first NPC in spawn order that has this ID and is idle, or null.
	/// RequestMoveNPCToObject then does nothing.
	/// </summary>
	public WorldMapNPC GetIdleNpc(eNPCID npcID)
	{
		for (int i = 0; i < npcList.Count; ++i)
		{
			WorldMapNPC worldMapNPC = npcList[i];

			if (worldMapNPC.GetNPCID() != npcID)
			{
				continue;
			}

			if (!worldMapNPC.IsIDLE())
			{
				continue;
			}

			return worldMapNPC;
		}

		return null;
	}

	public int GetMapCount()
	{
		return MAP_COUNT;
	}

	public GameObject GetPivot()
	{
		return pivot;
	}

	/// <summary>
	/// Hiding also closes the mine and guild views, and input is routed to the world map UI layer
	/// only while the map is shown.
	/// </summary>
	public void SetShow(bool show)
	{
		main.SetActive(show);

		if(show) {
			worldMapContainer.SetActive(true);
		}
		else {
			worldMapContainer.SetActive(false);
			worldMapMineContainer.SetActive(false);
			worldMapGuildContainer.SetActive(false);
		}

		if (show)
		{
			UIManager.Instance.SetUICameraEventMask(eLayerType.WorldMapUI);
			
			UpdateUnitVisible();
		}
		else {
			UIManager.Instance.SetUICameraEventMask(eLayerType.UI);
		}
	}
	
	private void SetStartDrag(Vector3 pos)
	{
		startDrag = true;
		startDragPos = pos;
		deltaDragPos = pos;
		startMapPos = mapObject.transform.localPosition;
	}

	private void SetFinishDrag()
	{
		startDrag = false;
		dragPos = Vector3.zero;
	}

	/// <summary>
	/// Keeps enemyContainer level with the map. It exits early when the map has not moved since the
	/// last call.
	/// </summary>
	private void MoveUnit()
	{
		if(mapObject.transform.localPosition == prevMapPos) {
			return;
		}

		prevMapPos = mapObject.transform.localPosition;

		// The map's local position is treated as a screen point here, and the difference from the
		// origin gives its offset in unitCamera world units.
		Vector3 temp2 = unitCamera.ScreenToWorldPoint(mapObject.transform.localPosition) - unitCamera.ScreenToWorldPoint(Vector3.zero);
		enemyContainer.transform.localPosition = new Vector3(0f, temp2.y, 0f);

		UpdateUnitVisible();
	}

	private void UpdateUnitVisible()
	{
	}

	public void UpdateMapPos(int index)
	{
		StartCoroutine(coUpdateMapPos(index));
	}

	/// <summary>
	/// Scrolls to page index over about 0.5 s. Page 3 targets y = -1806, and this target is not
	/// clamped.
	/// </summary>
	IEnumerator coUpdateMapPos(int index)
	{
		Vector3 toMoveY = new Vector3(mapObject.transform.localPosition.x, -index * ORG_MAP_HEIGHT, mapObject.transform.localPosition.z);

		Vector3 velocity = Vector3.zero;

		float smoothTime = 0.5f;

		while (true) {
			mapObject.transform.localPosition = Vector3.SmoothDamp(mapObject.transform.localPosition, toMoveY, ref velocity, smoothTime);
			MoveUnit();
			yield return null;

			// Unity's Vector3 == compares approximately, so SmoothDamp's tail counts as arrival.
			if (mapObject.transform.localPosition == toMoveY)
			{
				break;
			}
		}

		yield return null;
	}

	/// <summary>
	/// How far the map has scrolled in world space since Init.
	/// </summary>
	public float GetMapOffsetY()
	{
		return mapObject.transform.position.y - mapOrgPosY;
	}

	public float GetMapOrgPosY()
	{
		return mapOrgPosY;
	}

	public bool IsShow()
	{
		return main.activeSelf && worldMapContainer.activeSelf;
	}

	public Vector3 GetBaseCampPos(int index)
	{
		return SingletonMono<NodeManager>.Instance.GetBaseCampPos(index);
	}

	public void MyArmyInit()
	{
		myArmy.Init();
	}

	/// <summary>
	/// Own army takes slot 0. The first call also snaps the map so that the army is centred, within
	/// the scroll limits.
	/// </summary>
	public void UpdateMyArmyPos()
	{
		myArmy.UpdatePos(0, Singleton<DataManager>.Instance.userData.GetCurrentStageLevel(), initedMyArmyPos);

		if (!initedMyArmyPos) {
			initedMyArmyPos = true;
			mapObject.transform.localPosition = new Vector3(mapObject.transform.localPosition.x, Mathf.Clamp(-myArmy.transform.localPosition.y, minYPos, maxYPos), mapObject.transform.localPosition.z);
		}
	}

	/// <summary>
	/// Ignores empty input, and stops a rebuild already running so that only the newest list is
	/// placed.
	/// </summary>
	public void UpdateStageUser(ArmyUserInfoClass[] armyUsers)
	{
		if(!GameManager.inited) {
			return;
		}
		if(armyUsers == null) {
			return;
		}
		if(armyUsers.Length == 0) {
			return;
		}

		if(ieUpdateStageUser != null) {
			StopCoroutine(ieUpdateStageUser);
		}

		ieUpdateStageUser = coUpdateStageUser(armyUsers);
		StartCoroutine(ieUpdateStageUser);
	}

	/// <summary>
	/// Rebuilds the other-user armies from nothing, sorted by stage. Each army is placed in turn.
	/// </summary>
	IEnumerator coUpdateStageUser(ArmyUserInfoClass[] armyUsers)
	{
		if(armyUsers == null) {
			yield break;
		}

		Util.DestroyChild(stageOtherUserContainer, true);
		stageOtherUserList.Clear();
		friendList.Clear();
		friendList.AddRange(armyUsers);
		// Ascending stage order, so slot 1 is the lowest stage.
		friendList.Sort(delegate(ArmyUserInfoClass left, ArmyUserInfoClass right) {
			return left.stage.CompareTo(right.stage);
		});

		for(int i = 0; i < friendList.Count; ++i) {
			GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "MapArmy");
			go.transform.SetParent(stageOtherUserContainer.transform);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			go.transform.localPosition = Vector3.zero;

			MapArmy mapArmy = go.GetComponent<MapArmy>();
			stageOtherUserList.Add(mapArmy);
			mapArmy.Init(friendList[i], i + 1);

			// Waits frame by frame until this army reports that it is placed, before spawning the
			// next one.
			while(!mapArmy.UpdatePos(i + 1, friendList[i].stage, true)) {
				yield return null;
			}
		}

		ieUpdateStageUser = null;
	}

	/// <summary>
	/// The spring is turned off first, otherwise it would keep pulling the map back to the last
	/// drag target.
	/// </summary>
	public void MoveToMyArmy()
	{
		spring.enabled = false;
		
		// Performance option 0 jumps straight to the army. Any other value animates with
		// SmoothDamp.
		if(GameOption.GetOptionValue(eOptionType.GamePerformance) == 0) {
			mapObject.transform.localPosition = new Vector3(mapObject.transform.localPosition.x, Mathf.Clamp(-myArmy.transform.localPosition.y, minYPos, maxYPos), mapObject.transform.localPosition.z);
		} else {
			if(ieMoveToMyArmy != null) {
				StopCoroutine(ieMoveToMyArmy);
			}
			ieMoveToMyArmy = coMoveToMyArmy();
			StartCoroutine(ieMoveToMyArmy);
		}
	}

	private IEnumerator coMoveToMyArmy()
	{
		Vector3 toMoveY = new Vector3(mapObject.transform.localPosition.x, Mathf.Clamp(-myArmy.transform.localPosition.y, minYPos, maxYPos), mapObject.transform.localPosition.z);
		Vector3 velocity = Vector3.zero;
		float smoothTime = 0.5f;

		while(true) {
			mapObject.transform.localPosition = Vector3.SmoothDamp(mapObject.transform.localPosition, toMoveY, ref velocity, smoothTime);
			MoveUnit();

			yield return null;

			if(mapObject.transform.localPosition == toMoveY) {
				break;
			}
		}

		ieMoveToMyArmy = null;

		yield return null;
	}

	public List<Node> GetNodeList(int mapIndex)
	{
		return nodeList[mapIndex];
	}
	
	/// <summary>
	/// Armies flagged as having changed since the last upload.
	/// </summary>
	private List<MapArmy> GetUpdatedOtherUserList()
	{
		List<MapArmy> tempList = new List<MapArmy>();
		for (int i = 0; i < stageOtherUserList.Count; ++i)
		{
			MapArmy mapArmy = stageOtherUserList[i];
			if (!mapArmy.GetNeedToUpdate()) continue;
			tempList.Add(mapArmy);
		}

		return tempList;
	}

	/// <summary>
	/// Also called directly, so it resets its own timer. Flags are cleared before sending, so each
	/// change is sent once.
	/// </summary>
	public void UpdateOtherUserStageClearCount()
	{
		sumTimeForStageCountUpdate = 0f;
		List<MapArmy> tempList = GetUpdatedOtherUserList();
		if (tempList.Count == 0) return;

		RequestArmyUserClearedStageDataClass requestData = new RequestArmyUserClearedStageDataClass();
		requestData.userID = Singleton<DataManager>.Instance.GetUserID();
		requestData.otherUsers = new RequestArmyUserClearedStageInfoClass[tempList.Count];
		for (int i = 0; i < tempList.Count; ++i)
		{
			tempList[i].SetNeedToUpdate(false);
			ArmyUserInfoClass armyUserData = tempList[i].GetUserData();
			requestData.otherUsers[i] = new RequestArmyUserClearedStageInfoClass();
			requestData.otherUsers[i].userNo = armyUserData.userNo;
			requestData.otherUsers[i].clearedStage = armyUserData.clearedStageCount;
		}
		WWWManager.Instance.CallServerAPI(this, eServerAPIType.RequestOtherStageUserClearStageUpdate, requestData.ToJson());
	}

	/// <summary>
	/// Stops both timers and disables the button until OnResult handles the reset reply.
	/// </summary>
	public void ChangeOtherUserList()
	{
		initOtherStageUserList = false;
		chageOtherUserListButton.isEnabled = false;
		sumTimeForUpdate = 0f;
		sumTimeForStageCountUpdate = 0f;
		WWWManager.Instance.CallServerAPI(this, eServerAPIType.RequestResetOtherStageUser);
	}

	/// <summary>
	/// With the default of 5 s, the next clear-count upload comes 15 s later instead of 20 s.
	/// </summary>
	public void SetSumTimeForStageCountUpdate(float time = 5f)
	{
		sumTimeForStageCountUpdate = time;
	}

	// 터치 처리되는 딜레이를 설정한다.
	public void SetTouchDelay(float delay = 5f)
	{
		myArmy.SetTouchDelay(delay);

		for (int i = 0; i < stageOtherUserList.Count; ++i)
		{
			stageOtherUserList[i].SetTouchDelay(delay);
		}
	}

	/// <summary>
	/// List or reset replies re-enable the button on any result. Only success replaces the data,
	/// rebuilds the armies and starts the timers.
	/// </summary>
	public void OnResult(eServerAPIType apiType, eServerResult result, object data)
	{
		if (apiType == eServerAPIType.RequestOtherStageUser || apiType == eServerAPIType.RequestResetOtherStageUser)
		{
			chageOtherUserListButton.isEnabled = true;
			if (result == eServerResult.Success)
			{
				otherUserData = (ArmyUserDataClass)data;
				UpdateResetTimeInfo();
				UpdateStageUser(otherUserData.armyUserList);
				initOtherStageUserList = true;
			}
		}
		else if (apiType == eServerAPIType.RequestOtherStageUserUpdate)
		{
			if (result == eServerResult.Success)
			{
				ArmyUserUpdateDataClass resultData = (ArmyUserUpdateDataClass)data;
				// Matches every army against the reply by userNo. Armies missing from the reply
				// keep their stage.
				for (int i = 0; i < stageOtherUserList.Count; ++i)
				{
					MapArmy mapArmy = stageOtherUserList[i];
					for (int j = 0; j < resultData.armyUserList.Length; ++j)
					{
						ArmyUserUpdateInfoClass armyUserUpdateInfo = resultData.armyUserList[j];
						if (mapArmy.GetUserNo() == armyUserUpdateInfo.userNo)
						{
							mapArmy.UpdateStage(armyUserUpdateInfo.stage);
							break;
						}
					}
				}

				// Re-sorted by the new stages, so slots and positions follow the current ranking.
				stageOtherUserList.Sort(delegate(MapArmy left, MapArmy right) {
					return left.GetUserData().stage.CompareTo(right.GetUserData().stage);
				});

				for (int i = 0; i < stageOtherUserList.Count; ++i)
				{
					MapArmy mapArmy = stageOtherUserList[i];
					mapArmy.UpdatePos(i + 1, mapArmy.GetUserData().stage, true);
				}
			}

			// Runs on failure too, so the next poll waits a full 10 s.
			sumTimeForUpdate = 0f;
		}
	}

	public List<ArmyUserInfoClass> GetBattleFriendList()
	{
		return friendList;
	}

	/// <summary>
	/// Units per page: page 1 has 6, all others have 4.
	/// </summary>
	public static int GetMapPerUnit(int mapIndex)
	{
		switch(mapIndex) {
			case 1: return 6;
			default: return 4;
		}
	}

	public long GetAllGoldAmount()
	{
		long amount = 0L;

		for (int i = 0; i < stageOtherUserList.Count; ++i)
		{
			MapArmy mapArmy = stageOtherUserList[i];
			amount += mapArmy.GetGiftGoldAmount();
		}

		return amount;
	}

	public void GetAllGold()
	{
		// The total is read before ProcessGetGold, so the toast and asset update use the amount
		// collected.
		long amount = GetAllGoldAmount();

		for (int i = 0; i < stageOtherUserList.Count; ++i)
		{
			MapArmy mapArmy = stageOtherUserList[i];
			mapArmy.ProcessGetGold();
		}

		SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.WorldMapMessage, string.Format(Locale.Text("{0} {1}{2}을 획득했습니다"), Util.GetAssetString(eAssetType.Gold), amount.ToNumberFormat(), Util.GetAssetAmountString(eAssetType.Gold)), 0, 2.3f);
		Singleton<DataManager>.Instance.UpdateAsset(eAssetType.Gold, amount);
		SoundManager.Instance.PlaySound("gold");

		// Resets the poll timer and pushes changed clear counts straight away.
		sumTimeForUpdate = 0f;
		UpdateOtherUserStageClearCount();
	}

	public void OnClick_EnterInfinityDungeon1()
	{
		if(!worldMapContainer.activeSelf) {
			return;
		}

		if(!GameManager.inited) {
			return;
		}

		SoundManager.PlayButtonClick();

		// The infinity dungeon opens once the highest cleared stage is at least 500. Otherwise a
		// message gives the requirement.
		int needStageLevel = 500;
		if(Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() >= needStageLevel) {
			MessageBoxManager.Instance.Show(this, eMessageBoxType.WorldMapInfinityDungeon);
		}
		else {
			MessageBoxManager.Instance.Show(this, eMessageBoxType.SimpleOK, string.Format(Locale.Text("{0} 스테이지를 클리어해야\r\n무한 던전 입장이 가능합니다."), needStageLevel));
		}
	}

	public void OnClick_EnterMine1()
	{
		if(!worldMapContainer.activeSelf) {
			return;
		}

		if(!GameManager.inited) {
			return;
		}

		SoundManager.PlayButtonClick();

		int mineType = 1;
		// The required level comes from the mine data for mine type 1.
		int needStageLevel = Singleton<DataManager>.Instance.userData.worldMapMinerData.GetNeedLevelToEnter(mineType);
		if(Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() >= needStageLevel) {
			worldMapMine.Show(mineType);
			worldMapContainer.SetActive(false);
			worldMapMineContainer.SetActive(true);
		} else {
			MessageBoxManager.Instance.Show(this, eMessageBoxType.SimpleOK, string.Format(Locale.Text("{0} 스테이지를 클리어해야\r\n광산 입장이 가능합니다."), needStageLevel));
		}
	}

	/// <summary>
	/// Works only from the main map view. It hides the map and mine views and opens the guild on
	/// showTab after resetting its tab selection.
	/// </summary>
	public void EnterGuild(int showTab = 0)
	{
		if (!worldMapContainer.activeSelf) {
			return;
		}

		if (!GameManager.inited) {
			return;
		}

		SoundManager.PlayButtonClick();
		worldMapContainer.SetActive(false);
		worldMapMineContainer.SetActive(false);
		worldMapGuildContainer.SetActive(true);

		worldMapGuild.ResetSelectedTabIndex();
		worldMapGuild.Show(showTab);
	}

	public void OnClick_ReturnWorldMap()
	{
		SoundManager.PlayButtonClick();
		ReturnWorldMap();
	}

	/// <summary>
	/// Shows the map view and hides mine and guild without touching main.
	/// </summary>
	public void ReturnWorldMap()
	{
		worldMapContainer.SetActive(true);
		worldMapMineContainer.SetActive(false);
		worldMapGuildContainer.SetActive(false);
	}

	#region iMessageBox 멤버
	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
	}
	#endregion
}
