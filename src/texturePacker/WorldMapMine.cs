/*
 * Displays a mine level as a scrolling grid of MinerItem entries plus animated miner figures
 * sorted into three containers by miner type. A wagon appears when offline-mined gold can be
 * collected. Show rebuilds everything only when the level changes and otherwise just refreshes
 * item progress. The rebuild destroys the old children and then schedules AddItem and AddUnit 0.1
 * seconds later. AddItem finishes by resetting the scroll panel to the top.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldMapMine : MonoBehaviour, iMessageBox {
	public UIPanel panel;
	public UIGrid grid;
	public GameObject[] minerContainer;
	public GameObject wagonContainer;
	public UISprite wagon;
	public Camera unitCamera;
	public Camera uiCamera;

	private int mineLevel;
	private SpringPanel springPanel;
	private bool inited = false;
	private List<MinerItem> minerItemList = new List<MinerItem>();

	public void Show(int mineLevel) {
		// Asking again for the level already shown keeps the existing objects and only updates
		// their progress. mineLevel starts at 0.
		if (this.mineLevel == mineLevel) {
			for (int i = 0; i < minerItemList.Count; i++) {
				minerItemList[i].UpdateProgress();
			}
		}
		else {
			this.mineLevel = mineLevel;
			wagonContainer.SetActive(Singleton<DataManager>.Instance.userData.worldMapMinerData.CanGetOfflineAccureGold());

			Util.DestroyChild(minerContainer[(int)eMinerType.ExpertMinder].gameObject, true);
			Util.DestroyChild(minerContainer[(int)eMinerType.Miner].gameObject, true);
			Util.DestroyChild(minerContainer[(int)eMinerType.ProbationaryMiner].gameObject, true);
			Util.DestroyChild(grid.gameObject, true);

			// These methods are invoked by name, so renaming AddItem or AddUnit breaks the rebuild
			// without a compile error.
			Invoke("AddItem", 0.1f);
			Invoke("AddUnit", 0.1f);
		}
	}

	private void AddUnit() {
		List<WorldMapMinerInfo> minerList = Singleton<DataManager>.Instance.userData.worldMapMinerData.GetMinerList(mineLevel);
		for (int i = 0; i < minerList.Count; i++) {
			WorldMapMinerInfo miner = minerList[i];
			// Every miner gets a grid entry in AddItem, but only purchased miners get a figure
			// here.
			if (miner.purchased == false) {
				continue;
			}

			AddMiner(miner);
		}
	}

	public void AddMiner(WorldMapMinerInfo miner) {
		GameObject minerObject = Util.CreateGameObject(eGamePrefabType.UI, "WorldMapMiner");
		// The container array is indexed by eMinerType cast to int, so it must have one entry per
		// type.
		minerObject.transform.SetParent(minerContainer[(int)miner.GetMinerType()].transform);

		minerObject.transform.localScale = new Vector3(1f, 1f, 1f);
		minerObject.transform.localPosition = Vector3.zero;

		WorldMapMiner minerView = minerObject.GetComponent<WorldMapMiner>();
		minerView.Init(miner);

		// Links the data object to its view so that the view can be reached from the miner info.
		miner.SetMiner(minerView);
	}

	private void AddItem() {		
		minerItemList.Clear();
		List<WorldMapMinerInfo> minerList = Singleton<DataManager>.Instance.userData.worldMapMinerData.GetMinerList(mineLevel);
		for (int i = 0; i < minerList.Count; i++) {
			GameObject item = Util.CreateGameObject(eGamePrefabType.UI, "MinerItem");
			item.transform.SetParent(grid.transform);

			item.transform.localScale = new Vector3(1f, 1f, 1f);
			item.transform.localPosition = Vector3.zero;

			MinerItem minerItem = item.GetComponent<MinerItem>();
			minerItem.Init(minerList[i]);
			minerItemList.Add(minerItem);
		}

		ResetView();
	}

	private void ResetView() {
		grid.Reposition();

		panel.transform.localPosition = new Vector3(0f, 0f, 0f);
		// Moving the panel back to the origin and resetting the clip offset scrolls the list back
		// to its start.
		panel.clipOffset = new Vector2(0f, -162.300f);

		if (springPanel == null) {
			springPanel = panel.transform.GetComponent<SpringPanel>();
		}

		// Any running spring is stopped and retargeted to the reset position, so it cannot drag
		// the panel back to an old scroll position.
		if (springPanel != null) {
			springPanel.StopAllCoroutines();
			springPanel.target = panel.transform.localPosition;
		}
	}

	public void OnClick_Help() {
		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.SimpleOK, Locale.Text("광부들은 채광 시 골드와 각종 원석을 채광할 수 있습니다.\r\n오프라인 모드에서도 광부들은 작업을 계속하지만 골드만 채광 가능합니다.\r\n오프라인 모드에서 채광된 골드는 접속 시 광산내 골드 바구니에서 수거할 수 있습니다."));
	}

	public void OnClick_Wagon() {
		SoundManager.PlayButtonClick();
		// Collects the offline gold and hides the wagon right away, without checking availability
		// again.
		Singleton<DataManager>.Instance.userData.worldMapMinerData.GetOfflineAccureGold();
		wagonContainer.SetActive(false);
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go) {
	}

	public bool IsShow() {
		return gameObject.activeSelf;
	}

	public void Hide() {
		SingletonMono_Destroyable<WorldMap>.Instance.ReturnWorldMap();
	}
}
