using UnityEngine;
using Sysanex;

/// <summary>
/// Map object. Production boxes fill a stack from 0 to MAX_STACK_COUNT over time. A WorkerBase
/// shows a marker when storage is full.
/// </summary>
public class WorldMapObjectItem : MonoBehaviour, iMessageBox
{
	public UISprite sprite;
	public UIButton button;
	public GameObject full;

	private eWorldMapObjectType objectType;
	private int mapIndex;

	private int level;
	private int stackAmount;
	private float sumTimeForStack;
	private const int MAX_STACK_COUNT = 4;

	private bool requestedCollecting;

	public void Init(eWorldMapObjectType objectType, int mapIndex, int level)
	{
		this.objectType = objectType;
		this.mapIndex = mapIndex;
		this.level = level;

		full.SetActive(false);

		switch (objectType)
		{
			case eWorldMapObjectType.MineWagon:
				sprite.spriteName = "gold_box_00";
				sprite.width = 30;
				sprite.height = 30;
				break;

			case eWorldMapObjectType.WorkerBase:
				sprite.spriteName = "worker_base";
				sprite.width = 97;
				sprite.height = 62;
				break;

			case eWorldMapObjectType.FlowerBox:
				sprite.spriteName = "flower_00";
				sprite.width = 30;
				sprite.height = 30;
				break;

			case eWorldMapObjectType.LumberBox:
				sprite.spriteName = "lumber_00";
				sprite.width = 30;
				sprite.height = 30;
				break;
		}

		button.normalSprite = sprite.spriteName;
	}

	void Update()
	{
		if (!GameManager.inited)
			return;

		if (objectType != eWorldMapObjectType.WorkerBase)
			return;

		// Checked once every 60 frames rather than every frame.
		if (Time.frameCount % 60 != 0)
			return;

		UpdateFull();
	}

	public void UpdateFull()
	{
		if (objectType != eWorldMapObjectType.WorkerBase)
			return;

		full.SetActive(SingletonMono_Destroyable<StorageManager>.Instance.IsFullInventory());
	}

	public void BattleUpdate()
	{
		UpdateProductionItem();
	}

	private void UpdateProductionItem()
	{
		if (IsProductionObject() == false)
			return; // 생산하는 유닛이 아니면 그냥 넘어간다.

		if (IsMaxStack())
			return; // stack이 max일때도 그냥 넘어간다.

		// The mine wagon produces nothing until mine 1 is open.
		if ((objectType == eWorldMapObjectType.MineWagon) &&
			(Singleton<DataManager>.Instance.userData.worldMapMinerData.IsOpenMine(1) == false))
		{
			return; // 아직 개방하지 않았다면 넘어가야 한다.
		}

		// Once the timer reaches the production time, the next call resets it and adds one stack.
		// With 30 s per stack, a wagon fills 4 stacks in about 2 minutes.
		if (sumTimeForStack < GetProductTime())
		{
			sumTimeForStack = sumTimeForStack + Time.deltaTime;
		}
		else
		{
			sumTimeForStack = 0.0f;
			// The clamp keeps the stack at MAX_STACK_COUNT even if this is reached at the cap.
			stackAmount = Mathf.Clamp(stackAmount + 1, 0, MAX_STACK_COUNT);
			UpdateSprite();
		}
	}

	private bool IsProductionObject()
	{
		if (objectType == eWorldMapObjectType.WorkerBase)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Also clears the collecting request so the object can be asked for again.
	/// </summary>
	public void SetEmpty()
	{
		sumTimeForStack = 0.0f;
		stackAmount = 0;
		requestedCollecting = false;
		UpdateSprite();
	}

	private void UpdateSprite()
	{
		switch (objectType)
		{
			case eWorldMapObjectType.MineWagon:
				// The stack count becomes the sprite's last digit, 0 to 4, so 3 gives
				// "gold_box_03".
				sprite.spriteName = string.Format("gold_box_0{0}", stackAmount);
				break;

			case eWorldMapObjectType.FlowerBox:
				sprite.spriteName = string.Format("flower_0{0}", stackAmount);
				break;

			case eWorldMapObjectType.LumberBox:
				sprite.spriteName = string.Format("lumber_0{0}", stackAmount);
				break;
		}

		button.normalSprite = sprite.spriteName;
	}

	public bool IsMaxStack()
	{
		if (IsProductionObject() == false)
		{
			return false;
		}

		return stackAmount == MAX_STACK_COUNT;
	}

	public void RequestMove()
	{
		// WorldMap chooses and sends the worker. This object only passes its type and mapIndex.
		SingletonMono_Destroyable<WorldMap>.Instance.RequestMoveNPCToObject(eNPCID.Worker, GetObjectType(), mapIndex);
	}

	public int GetMapIndex()
	{
		return mapIndex;
	}

	public eWorldMapObjectType GetObjectType()
	{
		return objectType;
	}

	public bool IsRequestedCollecting()
	{
		return requestedCollecting;
	}

	public void SetRequestCollecting(bool requested)
	{
		requestedCollecting = requested;
	}

	public int GetLevel()
	{
		return level;
	}

	private float GetProductTime()
	{
		switch (objectType)
		{
			case eWorldMapObjectType.MineWagon:
				return 30.0f;

			case eWorldMapObjectType.LumberBox:
				return Singleton<DataManager>.Instance.userData.worldMapNPCData.GetNPC(eNPCID.Logger).GetProductSpeed(0);

			case eWorldMapObjectType.FlowerBox:
				return Singleton<DataManager>.Instance.userData.worldMapNPCData.GetNPC(eNPCID.Gardener).GetProductSpeed(0);
		}

		// WorkerBase gets 0, but it never reaches the production timer.
		return 0.0f;
	}

	public Vector3 GetPos()
	{
		return transform.position;
	}

	public void OnClick_Object()
	{
		if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsActiveMessageBox())
			return;

		if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsShowMessageBox(eMessageBoxType.SimpleOK))
			return;

		SoundManager.PlayButtonClick();

		switch (objectType)
		{
			case eWorldMapObjectType.LumberBox:
				SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.SimpleOK, Locale.Text("목재\r\n\r\n목재가 가득차면 일꾼이 수거합니다."));
				break;

			case eWorldMapObjectType.FlowerBox:
				SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.SimpleOK, Locale.Text("화초 바구니\r\n\r\n화초가 가득차면 일꾼이 수거합니다."));
				break;

			case eWorldMapObjectType.WorkerBase:
				SingletonMono_Destroyable<WorldMap>.Instance.worldMapUI.ShowWorldMapMenu(eWorldMapMenu.Storage);
				break;
		}
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
	}
}
