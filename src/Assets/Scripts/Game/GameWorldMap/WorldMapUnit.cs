/*
 * Places a dungeon monster on the world map. Init plays the unit's idle animation, records where
 * the map sat on screen, subscribes to map moves and spawns a RemainProgressItem bound to this
 * unit. LateUpdate keeps the unit pinned to the scrolling map and hides its model outside the map
 * boundary. Update counts a press and a release that both land inside the collider as a tap, and a
 * tap opens the dungeon message box. A Confirm result from that box starts the dungeon battle, and
 * a map move in between cancels a pending press.
 */
using UnityEngine;
using System.Collections.Generic;
using Sysanex;

// 월드맵 위의 던전 몬스터. 누르면 월드맵 던전 창을 띄우고, 준비가 끝나면 던전 전투를 시작한다.
public class WorldMapUnit : MonoBehaviour, iMessageBox
{
	public GameObject model;
	public BoxCollider boxCollider;
	public tk2dSprite unitSprite;
	public tk2dSpriteAnimator animator;

	public List<ArmyUserInfoClass> startBattleFriendList = new List<ArmyUserInfoClass>();
	public List<UserData> startBattleFriendUserDataList = new List<UserData>();
	public WorldMapBattleFriendListClass worldMapBattleFriend;

	private WorldMapDungeonInfo dungeonInfo;
	private Vector3 initPos;
	private Vector3 orgMapScrPos;
	private Vector3 zeroPos;
	private bool inited;
	private bool down;

	public void Init(WorldMapDungeonInfo dungeonInfo)
	{
		this.dungeonInfo = dungeonInfo;

		gameObject.name = string.Format("WorldMapUnit{0}", dungeonInfo.level);
		transform.localScale = Vector3.one;

		animator.Play(string.Format("{0}Idle", dungeonInfo.representationUnit));

		initPos = transform.position;
		// This is the map's screen position at Init. LateUpdate measures how far the map has
		// scrolled by comparing against it.
		orgMapScrPos = SingletonMono_Destroyable<WorldMap>.Instance.uiCamera.WorldToScreenPoint(SingletonMono_Destroyable<WorldMap>.Instance.mapObject.transform.position);
		// This is the world point of the screen origin. Subtracting it turns a converted screen
		// offset into a world offset.
		zeroPos = SingletonMono_Destroyable<WorldMap>.Instance.unitCamera.ScreenToWorldPoint(Vector3.zero);

		// The handler clears the pending press, so dragging the map does not end in a tap.
		// OnDestroy removes the subscription.
		WorldMap.mapMoveEvent += WorldMap_mapMoveEvent;

		GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "RemainProgressItem");
		go.transform.SetParent(SingletonMono_Destroyable<WorldMap>.Instance.stageSpotContainer.transform);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		go.GetComponent<RemainProgressItem>().Init(this);

		inited = true;
	}

	void WorldMap_mapMoveEvent()
	{
		down = false;
	}

	void OnDestroy()
	{
		WorldMap.mapMoveEvent -= WorldMap_mapMoveEvent;
	}

	void Update()
	{
		if (!GameManager.inited)
			return;

		if (!inited)
			return;

		if (!model.activeSelf)
			return;

		// While any message box is open, taps on the unit are ignored.
		if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
			return;

		if (Input.GetMouseButtonDown(0))
		{
			Vector3 pos = SingletonMono_Destroyable<WorldMap>.Instance.unitCamera.ScreenToWorldPoint(Input.mousePosition);
			pos.z = 0.0f;

			// A tap needs this press and the release below to both fall inside the collider.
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

			// The press is cleared on every release, whether or not the release was inside.
			down = false;
		}
	}

	void LateUpdate()
	{
		if (!inited)
			return;

		// This is the map's on-screen shift since Init. If the map moved 100 px right, scrPos.x is
		// -100, and subtracting its world equivalent moves the unit right by the same distance.
		Vector3 scrPos = orgMapScrPos - SingletonMono_Destroyable<WorldMap>.Instance.uiCamera.WorldToScreenPoint(SingletonMono_Destroyable<WorldMap>.Instance.mapObject.transform.position);
		transform.position = initPos - (SingletonMono_Destroyable<WorldMap>.Instance.unitCamera.ScreenToWorldPoint(scrPos) - zeroPos);

		scrPos = SingletonMono_Destroyable<WorldMap>.Instance.unitCamera.WorldToScreenPoint(transform.position);
		Vector3 localPos = SingletonMono_Destroyable<WorldMap>.Instance.uiCamera.ScreenToWorldPoint(scrPos);
		localPos.z = 0.0f;

		// The model shows only while the unit, mapped into UI camera space, lies within the map
		// boundary. While the model is hidden, Update ignores input.
		model.SetActive(SingletonMono_Destroyable<WorldMap>.Instance.boundary.bounds.Contains(localPos));
	}

	void DoTouch()
	{
		SoundManager.PlayButtonClick();

		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.WorldMapDungeon, this);
	}

	public WorldMapDungeonInfo GetDungeonInfo()
	{
		return dungeonInfo;
	}

	public List<UserData> GetFriendUserDataList()
	{
		return startBattleFriendUserDataList;
	}

	public string GetTeamMemberNickname()
	{
		List<string> nicknameList = new List<string>();
		for (int i = 0; i < startBattleFriendUserDataList.Count; i++)
		{
			nicknameList.Add(startBattleFriendUserDataList[i].GetNickName());
		}

		// Returns an empty string when no friends are listed.
		return string.Join(", ", nicknameList.ToArray());
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
		// Only a Confirm on the dungeon box starts the battle; any other result does nothing.
		if (messageBoxType == eMessageBoxType.WorldMapDungeon && result == eMessageBoxResult.Confirm)
		{
			SingletonMono_Destroyable<GameManager>.Instance.StartWorldMapDungeon(this);
		}
	}
}
