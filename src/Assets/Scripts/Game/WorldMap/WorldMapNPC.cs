using UnityEngine;
using System.Collections.Generic;
using Sysanex;

/// <summary>
/// Map NPC. Tapping it opens a message box chosen by its allocated NPC. A worker also walks an A*
/// path from its base to a map object and back.
/// </summary>
public class WorldMapNPC : MonoBehaviour, iMessageBox
{
	public GameObject model;
	public BoxCollider boxCollider;
	public tk2dSprite unitSprite;
	public tk2dSpriteAnimator animator;

	private float velocity = 0.1f;
	private eNPCState npcState;
	private List<Vector3> movePosList = new List<Vector3>();

	private Vector3 initPos;
	private Vector3 orgMapScrPos;
	private Vector3 zeroPos;
	private Vector3 scrPos;
	private bool inited;
	private WorldMapNPCInfo npcInfo;
	private eWorkerState workerState;
	private eGetMoveDirection moveDirection;
	private bool down;
	private bool hide;
	private Node startNode;
	private Node goalNode;
	private List<Node> nodeList;
	private Vector3 goalPos = Vector3.zero;
	private bool startedMove;
	private int moveIndex;
	private int mapIndex;
	private bool moved;
	private eWorldMapObjectType gettingObjectType;
	private bool mapMoved;

	/// <summary>
	/// Subscribes to WorldMap.mapMoveEvent. Remove must be called to unsubscribe before the object
	/// goes away.
	/// </summary>
	public void Init(WorldMapNPCInfo npcInfo)
	{
		this.npcInfo = npcInfo;

		gameObject.name = npcInfo.spotIndex.ToString();
		transform.localScale = Vector3.one;

		SetHide(npcInfo.IsEmpty());

		if (npcInfo.direction == ePosDirection.Left)
		{
			SetFlip(true);
		}
		else
		{
			SetFlip(false);
		}

		initPos = transform.position;

		// These are baselines: the map's screen position now, and the world point under the screen
		// origin. LateUpdate turns later map scrolling into a world offset from initPos.
		orgMapScrPos = SingletonMono_Destroyable<WorldMap>.Instance.uiCamera.WorldToScreenPoint(SingletonMono_Destroyable<WorldMap>.Instance.mapObject.transform.position);
		zeroPos = SingletonMono_Destroyable<WorldMap>.Instance.unitCamera.ScreenToWorldPoint(Vector3.zero);

		WorldMap.mapMoveEvent += WorldMap_mapMoveEvent;

		inited = true;

		npcState = eNPCState.Idle;
		// A worker stays hidden until StartMove sends it out.
		if (GetNPCID() == Sysanex.eNPCID.Worker)
		{
			SetHide(true);
		}
	}

	private void SetFlip(bool flip)
	{
		unitSprite.FlipX = flip;
	}

	public void Remove()
	{
		WorldMap.mapMoveEvent -= WorldMap_mapMoveEvent;
		Destroy(gameObject);
	}

	void WorldMap_mapMoveEvent()
	{
		// A map scroll cancels a pending press, so dragging the map never counts as a tap on the
		// NPC.
		down = false;

		if (startedMove)
		{
			mapMoved = true;
		}
	}

	void Update()
	{
		if (!GameManager.inited)
			return;

		if (!inited)
			return;

		if (!model.activeSelf)
			return;

		if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
			return;

		// A touch needs both the press and the release inside the collider.
		if (Input.GetMouseButtonDown(0))
		{
			Vector3 pos = SingletonMono_Destroyable<WorldMap>.Instance.unitCamera.ScreenToWorldPoint(Input.mousePosition);
			// Z is zeroed so the bounds test works in the map plane, not at the camera's depth.
			pos.z = 0.0f;

			if (boxCollider.bounds.Contains(pos))
			{
				down = true;
			}
		}

		if (down && Input.GetMouseButtonUp(0))
		{
			Vector3 pos = SingletonMono_Destroyable<WorldMap>.Instance.unitCamera.ScreenToWorldPoint(Input.mousePosition);
			pos.z = 0.0f;

			if (boxCollider.bounds.Contains(pos))
			{
				DoTouch();
			}

			down = false;
		}
	}

	void LateUpdate()
	{
		if (!inited)
			return;

		// Nothing here clears moved, so once the NPC has walked, only BattleLateUpdate positions
		// it.
		if (moved)
			return;

		// scrPos is how far the map has scrolled in pixels since the baseline. If the map moved
		// 100 px left, scrPos is +100 px, and the NPC shifts left by the same amount in
		// unit-camera space.
		scrPos = orgMapScrPos - SingletonMono_Destroyable<WorldMap>.Instance.uiCamera.WorldToScreenPoint(SingletonMono_Destroyable<WorldMap>.Instance.mapObject.transform.position);
		transform.position = initPos - (SingletonMono_Destroyable<WorldMap>.Instance.unitCamera.ScreenToWorldPoint(scrPos) - zeroPos);

		UpdateVisible();
	}

	public void BattleUpdate()
	{

	}

	public void BattleLateUpdate()
	{
		if (!moved)
			return;

		scrPos = orgMapScrPos - SingletonMono_Destroyable<WorldMap>.Instance.uiCamera.WorldToScreenPoint(SingletonMono_Destroyable<WorldMap>.Instance.mapObject.transform.position);
		transform.position = initPos - (SingletonMono_Destroyable<WorldMap>.Instance.unitCamera.ScreenToWorldPoint(scrPos) - zeroPos);

		DoMove();
		UpdateVisible();
	}

	/// <summary>
	/// Steps toward the current path node at velocity units per second.
	/// </summary>
	private void DoMove()
	{
		if (!startedMove)
			return;
	
		goalPos = GetCurrentGoalPos();
		Vector3 now = this.transform.position;

		if (goalPos != now)
		{
			Vector3 v1 = (goalPos - now).normalized;
			Vector3 pos = now + v1 * velocity * Time.deltaTime;
			Vector3 v2 = (goalPos - pos).normalized;

			float dot = Vector3.Dot(v1, v2);

			// The direction after the step points back (dot below -0.9), so the step passed the
			// node. Snap onto the node and take the next one.
			if (dot < -0.9f)
			{
				transform.position = goalPos;
				moveIndex++;

				if (moveIndex == nodeList.Count)
				{
					SetReached();
				}
			}
			else
			{
				transform.position = pos;

				if (goalPos.x < now.x)
				{
					SetFlip(true);
				}
				else
				{
					SetFlip(false);
				}

				// Rebase on the new spot. BattleLateUpdate rebuilds the position from initPos
				// every frame, so without this the NPC would snap back to where it started.
				orgMapScrPos = SingletonMono_Destroyable<WorldMap>.Instance.uiCamera.WorldToScreenPoint(SingletonMono_Destroyable<WorldMap>.Instance.mapObject.transform.position);
				initPos = transform.position;
			}
		}
		else
		{
			moveIndex++;

			if (moveIndex == nodeList.Count)
			{
				SetReached();
			}
		}
	}

	/// <summary>
	/// There are two legs. If the worker arrives while Empty, it has reached the object: it empties
	/// the object and walks back after 1 s. Otherwise it has reached the base: it stores the item,
	/// hides, and turns Empty after 1 s. IsIDLE stays false until then.
	/// </summary>
	private void SetReached()
	{
		moveIndex = 0;
		startedMove = false;

		if (workerState == eWorkerState.Empty)
		{
			workerState = eWorkerState.Working;
			// Invoke finds the method by name, so renaming DoReturn or SetFinishedMove breaks this
			// without a compile error.
			Invoke("DoReturn", 1.0f);
			SingletonMono_Destroyable<WorldMapObjectManaer>.Instance.SetEmpty(gettingObjectType, mapIndex);

			npcState = eNPCState.Idle;
			PlayAni();
		}
		else
		{
			GettingMaterial();
			SetHide(true);

			npcState = eNPCState.Idle;
			PlayAni();
			Invoke("SetFinishedMove", 1.0f);
		}
	}

	/// <summary>
	/// Each trip adds exactly one random item of the object's kind, whatever the object's stack
	/// size.
	/// </summary>
	private void GettingMaterial()
	{
		ItemInfo item = null;

		switch (gettingObjectType)
		{
			case eWorldMapObjectType.LumberBox:
				item = Singleton<ItemData>.Instance.GetRandomLumber();
				break;

			case eWorldMapObjectType.FlowerBox:
				item = Singleton<ItemData>.Instance.GetRandomFlower();
				break;

			case eWorldMapObjectType.MineWagon:
				item = Singleton<ItemData>.Instance.GetRandomMine();
				break;
		}

		SingletonMono_Destroyable<StorageManager>.Instance.AddItem(item, 1);
		SingletonMono_Destroyable<WorldMapObjectManaer>.Instance.GetObjectItem(gettingObjectType, mapIndex).UpdateFull();

		// The gain effect plays at the base only while the world map is shown.
		if (SingletonMono_Destroyable<WorldMap>.Instance.IsShow())
		{
			SingletonMono_Destroyable<AssetUpdateEffectManager>.Instance.Show(SingletonMono_Destroyable<WorldMapObjectManaer>.Instance.GetPos(
				eWorldMapObjectType.WorkerBase, mapIndex), item, 1L, 0.0f, SingletonMono_Destroyable<WorldMap>.Instance.effectContainer.transform);
		}
	}

	private void SetFinishedMove()
	{
		workerState = eWorkerState.Empty;

		npcState = eNPCState.Idle;
		PlayAni();
	}

	private void UpdateVisible()
	{
		// Skipped while hidden so this check never re-activates a hidden worker.
		if (hide)
			return;

		// Node and boundary positions are in UI-camera space, so the position is converted through
		// screen space before the boundary test.
		scrPos = SingletonMono_Destroyable<WorldMap>.Instance.unitCamera.WorldToScreenPoint(transform.position);
		Vector3 localPos = SingletonMono_Destroyable<WorldMap>.Instance.uiCamera.ScreenToWorldPoint(scrPos);
		localPos.z = 0.0f;

		model.SetActive(SingletonMono_Destroyable<WorldMap>.Instance.boundary.bounds.Contains(localPos));
	}

	private void SetHide(bool hide)
	{
		this.hide = hide;
		model.SetActive(!hide);

		if (!hide)
		{
			PlayAni();
		}
	}

	private void PlayAni()
	{
		// Names are built from the unit's animation prefix. Forest, Castle and Smithy spots loop
		// "AttackSE". A worker's name is the prefix, then (int)workerState, then "Idle" or "Move",
		// and the direction while moving.
		string aniName = string.Format("{0}Idle", npcInfo.GetUnitAniName());

		if (npcInfo.spotID == eNPCSpotID.Forest || npcInfo.spotID == eNPCSpotID.Castle || npcInfo.spotID == eNPCSpotID.Smithy)
		{
			aniName = string.Format("{0}AttackSE", npcInfo.GetUnitAniName());
		}
		else
		if (npcInfo.spotID == eNPCSpotID.WorkerBase)
		{
			if (npcState == eNPCState.Idle)
			{
				aniName = string.Format("{0}{1}{2}", npcInfo.GetUnitAniName(), (int)GetWorkerState(), GetWorkerStateAni());
			}
			else
			{
				aniName = string.Format("{0}{1}{2}{3}", npcInfo.GetUnitAniName(), (int)GetWorkerState(), GetWorkerStateAni(), moveDirection);
			}
		}
			
		animator.DefaultClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;
		animator.Play(aniName);
	}

	private eWorkerState GetWorkerState()
	{
		return workerState;
	}

	private string GetWorkerStateAni()
	{
		switch (npcState)
		{
			case eNPCState.Idle: return "Idle";
			case eNPCState.Move: return "Move";
		}

		return "Idle";
	}

	private void DoTouch()
	{
		if (!GameManager.inited)
			return;

		if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
			return;

		if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsShowMessageBox(eMessageBoxType.AlchemistCamp))
			return;

		if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsShowMessageBox(eMessageBoxType.WorldMapNPCUpgrade))
			return;

		if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsShowMessageBox(eMessageBoxType.Smithy))
			return;

		SoundManager.PlayButtonClick();

		switch (npcInfo.allocatedNPC)
		{
			case Sysanex.eNPCID.Alchemist:
				SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.AlchemistCamp);
				break;

			case Sysanex.eNPCID.Merchant:
				SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.SpecialMarket);
				break;

			case Sysanex.eNPCID.Smith:
				SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.Smithy);
				break;

			case Sysanex.eNPCID.Logger:
			case Sysanex.eNPCID.Gardener:
				SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.WorldMapNPCUpgrade, Singleton<DataManager>.Instance.userData.worldMapNPCData.GetNPC(npcInfo.allocatedNPC));
				break;
		}
	}

	public Sysanex.eNPCID GetNPCID()
	{
		return npcInfo.allocatedNPC;
	}

	private void DoReturn()
	{
		npcState = eNPCState.Move;

		// The path runs from the node nearest the worker back to the base with the same mapIndex.
		// Nodes live in UI-camera space.
		Vector3 uiScrPos = SingletonMono_Destroyable<WorldMap>.Instance.unitCamera.WorldToScreenPoint(this.transform.position);
		Vector3 startUIWorldPos = SingletonMono_Destroyable<WorldMap>.Instance.uiCamera.ScreenToWorldPoint(uiScrPos);
		startUIWorldPos.z = 0.0f;
		startNode = SingletonMono<NodeManager>.Instance.GetNearestNode(startUIWorldPos);

		Vector3 goalUIWorldPos = SingletonMono_Destroyable<WorldMapObjectManaer>.Instance.GetPos(eWorldMapObjectType.WorkerBase, mapIndex);
		goalNode = SingletonMono<NodeManager>.Instance.GetNearestNode(goalUIWorldPos);

		AStar aStar = new AStar(AStar.eAStarType.BestFirstSearch, AStar.eHeuristicType.Manhatan);
		nodeList = aStar.FindPath(startNode, goalNode);

		StartMove();
	}

	/// <summary>
	/// Sends the worker to an object. objectType and mapIndex are kept so the object can be emptied
	/// and the base found on arrival.
	/// </summary>
	public void DoMove(eWorldMapObjectType objectType, int mapIndex)
	{
		gettingObjectType = objectType;
		this.mapIndex = mapIndex;
		npcState = eNPCState.Move;

		// 시작점 설정
		Vector3 uiScrPos = SingletonMono_Destroyable<WorldMap>.Instance.unitCamera.WorldToScreenPoint(this.transform.position);
		Vector3 startUIWorldPos = SingletonMono_Destroyable<WorldMap>.Instance.uiCamera.ScreenToWorldPoint(uiScrPos);
		startUIWorldPos.z = 0.0f;
		startNode = SingletonMono<NodeManager>.Instance.GetNearestNode(startUIWorldPos);

		// 목적지를 설정
		Vector3 goalUIWorldPos = SingletonMono_Destroyable<WorldMapObjectManaer>.Instance.GetPos(objectType, mapIndex);
		goalNode = SingletonMono<NodeManager>.Instance.GetNearestNode(goalUIWorldPos);

		// AStar에서 사용할 탐색 방법 설정.
		AStar aStar = new AStar(AStar.eAStarType.BestFirstSearch, AStar.eHeuristicType.Manhatan);
		nodeList = aStar.FindPath(startNode, goalNode);
		StartMove();
	}

	private void StartMove()
	{
		startedMove = true;
		moveIndex = 0;
		// moved hands positioning over to BattleLateUpdate, which also drives the walk.
		moved = true;

		PlayAni();
		SetHide(false);
	}

	private Vector3 GetCurrentGoalPos()
	{
		// The clamp keeps the index inside the path once moveIndex reaches the count.
		int clamedIndex = Mathf.Clamp(moveIndex, 0, nodeList.Count - 1);
		return GetUIPosToUnitPos(nodeList[clamedIndex].GetWorldPos());
	}

	private Vector3 GetUIPosToUnitPos(Vector3 uiWorldPos)
	{
		Vector3 uiScrPos = SingletonMono_Destroyable<WorldMap>.Instance.uiCamera.WorldToScreenPoint(uiWorldPos);
		Vector3 unitWorldPos = SingletonMono_Destroyable<WorldMap>.Instance.unitCamera.ScreenToWorldPoint(uiScrPos);
		unitWorldPos.z = 0.0f;
		return unitWorldPos;
	}

	/// <summary>
	/// True only when the worker stands still and is not partway through a round trip.
	/// </summary>
	public bool IsIDLE()
	{
		if ((npcState == eNPCState.Idle) && (workerState == eWorkerState.Empty))
		{
			return true;
		}

		return false;
	}

	public eNPCState GetNPCState()
	{
		return npcState;
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
	}
}
