using System.Collections;
using UnityEngine;

public class UIManager : SingletonMono_Destroyable<UIManager>
{
	public Camera mainCamera;
	public Camera uiCamera;
	public Camera uiEffectCamera;
	public Camera messageBoxCamera;

	public UIAtlas uiIcon;
	public UIAtlas shopIcon;
	public UIAtlas itemIcon;
	public UIAtlas spellIcon1;
	public UIAtlas spellIcon2;
	public UIAtlas spellIcon3;
	public UIAtlas etcIcon;
	public UIAtlas userPortraitIcon;
	public UIAtlas guildMarkIcon;

	public Font defaultBoldFont;
	public Font trajanTextFont;
	public Font combatTextFont;
	public Font arialFont;

	public GameObject uiEffectContainer;
	public GameObject battleUI_UnitContainer;
	public GameObject topRightMenu;
	public GameObject newMessageIcon;

	public GameObject defaultEnvironment;
	public GameObject worldMapDungeonEnvironment;
	public GameObject guildBattleEnvironment;

	public PvPInfoUI pvpInfoUI;
	public DungeonInfoUI dungeonInfoUI;

	public int screenYOffsetSize;

	public float popupAnimationTime = 0.15f;

	private const float DESIGN_WIDTH = 720f;
	private const float DESIGN_HEIGHT = 1280f;

	private bool pause;
	private float dontPauseTime;
	private int popupAnimatingCount;
	private eActivePopupType currentActivePopupType = eActivePopupType.None;

	public void Init()
	{
		// What the scene (not written here) hands on: the screens of MainMenu's tabs, in eMainManu order,
		// and the world-map dungeon windows, which are hidden message boxes.
		MainMenu.Instance.menuContent = new GameObject[] { WorldMap.Instance.worldMapUI.gameObject, HeroUI.Instance.gameObject, QuestUI.Instance.gameObject,
			InventoryUI.Instance.gameObject, ArtifactUI.Instance.gameObject, PvPUI.Instance.gameObject, StoreUI.Instance.gameObject };
		Transform messageBox = GameObject.Find("/UI Root/MessageBox/").transform;
		foreach (MonoBehaviour window in new MonoBehaviour[] { GameManager.Instance.worldMapDungeonWindow, GameManager.Instance.worldMapInfinityDungeonWindow })
		{
			window.transform.SetParent(messageBox);
			window.name = window.GetType().Name;
			window.gameObject.SetActive(false);
		}

		MainMenu.Instance.Init();
		HeroUI.Instance.Init();
		InventoryUI.Instance.Init();
		AssetUI.Instance.Init();
		QuestUI.Instance.Init();
		ArtifactUI.Instance.Init();
		PvPUI.Instance.Init();
		GuideManager.Instance.Init();
		TipMassageManager.Instance.Init();

		ResetEnvironment();
		SetShowNewMessageIcon(false);
	}

	void Update()
	{
		if (dontPauseTime > 0f)
		{
			dontPauseTime -= Time.unscaledDeltaTime;
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (GameManager.inited == false)
			return;

		if (dontPauseTime > 0f)
			return;

		if (pauseStatus)
		{
			SetPause(true);
		}
		else
		{
			SetPause(false);
			TimeManager.Instance.DoPing(true);
		}
	}

	public void BattleUpdate()
	{
		QuestUI.Instance.BattleUpdate();
		HeroUI.Instance.BattleUpdate();
		CharacterInventoryUI.Instance.BattleUpdate();
		PvPUI.Instance.BattleUpdate();
	}

	public void SetPause(bool pause)
	{
		this.pause = pause;
	}

	public bool IsPause()
	{
		return pause;
	}

	public void SetDontPause(float sec)
	{
		dontPauseTime = sec;
	}

	public void SetScreenOffsetSize()
	{
		float height = DESIGN_WIDTH * Screen.height / Screen.width;
		screenYOffsetSize = Mathf.Max(0, Mathf.RoundToInt(height - DESIGN_HEIGHT));
	}

	public void SetUICameraEventMask(eLayerType layer)
	{
		uiCamera.GetComponent<UICamera>().eventReceiverMask = 1 << (int)layer;
	}

	public void SetCurrentActivePopupType(eActivePopupType popupType)
	{
		currentActivePopupType = popupType;
	}

	public void HideAllInfoMessage()
	{
		ToolTip.Instance.Hide();
	}

	public void ShowTopRightMenu(bool show)
	{
		topRightMenu.SetActive(show);
	}

	public void SetShowNewMessageIcon(bool show)
	{
		newMessageIcon.SetActive(show);
	}

	public void SetEnvironmentToWorldMapDungeon()
	{
		defaultEnvironment.SetActive(false);
		worldMapDungeonEnvironment.SetActive(true);
		guildBattleEnvironment.SetActive(false);
	}

	public void SetEnvironmentToGuildBattle()
	{
		defaultEnvironment.SetActive(false);
		worldMapDungeonEnvironment.SetActive(false);
		guildBattleEnvironment.SetActive(true);
	}

	public void ResetEnvironment()
	{
		defaultEnvironment.SetActive(true);
		worldMapDungeonEnvironment.SetActive(false);
		guildBattleEnvironment.SetActive(false);
	}

	public bool IsPopupAnimating()
	{
		return popupAnimatingCount > 0;
	}

	public void PopupAnimation(GameObject popup, GameObject window, PopupAnimationType animationType = PopupAnimationType.Open)
	{
		StartCoroutine(coPopupAnimation(popup, window, animationType));
	}

	IEnumerator coPopupAnimation(GameObject popup, GameObject window, PopupAnimationType animationType)
	{
		popupAnimatingCount++;

		float from = 0.8f;
		float to = 1f;
		if (animationType == PopupAnimationType.Open)
		{
			popup.SetActive(true);
		}
		else
		{
			from = 1f;
			to = 0.8f;
		}

		float sumTime = 0f;
		window.transform.localScale = Vector3.one * from;

		while (sumTime < popupAnimationTime)
		{
			yield return null;
			sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0f, popupAnimationTime);
			window.transform.localScale = Vector3.one * Mathf.Lerp(from, to, sumTime / popupAnimationTime);
		}

		if (animationType == PopupAnimationType.Close)
		{
			popup.SetActive(false);
			window.transform.localScale = Vector3.one;
		}

		popupAnimatingCount--;
	}
}
