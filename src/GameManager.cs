/*
 * Runs the client session from one scene object, from first boot to every battle mode. coInit
 * walks through login, main-server choice, connection checks, optional sub-server choice and
 * manager initialisation, while driving the loading bar; it then starts either the prologue or the
 * regular stage loop. Update ticks the battle managers each frame unless the game is paused, the
 * frame limiter holds the frame back, or stopBattle is set. Side modes (PvP, test match, dungeons,
 * infinity dungeon, world-map dungeon, guild battles) follow one pattern: a StartX method sets the
 * game type and fades out, OnComplete picks coStartX or coFinishX from finishedBattle, and
 * FinishX/DoFinishX lead back to the stage loop through RestartStage. Background sprites come from
 * one array loaded in coInit, so GetSprite only works after that point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Sysanex;

/// <summary>
/// Scene-wide battle and boot controller. It also receives fade completions (OnComplete), server
/// API replies and message-box results (the two OnResult overloads), so several flows resume from
/// those callbacks rather than from direct calls.
/// </summary>
public class GameManager : SingletonMono_Destroyable<GameManager>, iFadeInOut, iWWWResult, iMessageBox {
	/// <summary>
	/// Set once the prologue or the stage loop starts running; until then Update returns early and
	/// IsPause reports true.
	/// </summary>
	public static bool	inited;
	/// <summary>
	/// Set at the end of coRunStartStage, after the first regular stage has been started.
	/// </summary>
	public static bool	allInited;
	
	/// <summary>
	/// Declaration order matches stage background indices 0..6 (bg1..bg7), so (eBGTheme)curBgIndex
	/// selects the environment set for the current stage background.
	/// </summary>
	private enum eBGTheme {Forest1, Forest2, Desert, Swamp, Winter1, Winter2, RockArea};

	public GameObject		initObject;
	public Camera			battleCamera;
	public Camera			uiCamera;
	public MagicalFX.FX_Camera fxCamera;
	public tk2dTextMesh	stage;
	public AnimationCurve	curve;
	public GameObject		bg;
	public SpriteRenderer	bgCurrent;
	public SpriteRenderer	bgRight;
	public SpriteRenderer	bgLeft;
	public GameObject		battleField;
	public GameObject[]	envForestList;
	public GameObject[]	envDesertList;
	public GameObject[]	envSwampList;
	public GameObject[]	envWinterList;								
	public GameObject[]	envRockAreaList;
	public GameObject		start;
	public UISprite		loadingProgress;
	public UILabel		loadingProgressPercentage;

	public UILabel		status;
	public UILabel		version;

	private FadeInOut						fade;

	/// <summary>
	/// Target frames per second for the optional frame limiter; GetFrameRate turns it into seconds
	/// per frame.
	/// </summary>
	int		fps = 60;
	int		prevFps = -1;
	private bool 							pause;
	/// <summary>
	/// Multiplier applied to battle time, to Invoke delays through GetTime and to background slide
	/// durations.
	/// </summary>
	float									gameSpeed = 1.5f;		
	/// <summary>
	/// Leftover time carried between frames by the limiter in Update.
	/// </summary>
	float									sumTimeForFrame;
	/// <summary>
	/// When true, Update only ticks battle logic once per 1/fps seconds and GetDeltaTime returns a
	/// fixed step.
	/// </summary>
	bool									limitFrame;
	float									prevFrameRate;

	public GameObject		fpsObject;
	private eGameType						currentGameType;
	private int								currentStage;
	private int								currentInfinityStage;
	/// <summary>
	/// Suspends per-frame battle updates while units are rebuilt or the background slides; separate
	/// from pause, which also stops DataManager.Update.
	/// </summary>
	private bool							stopBattle;
	/// <summary>
	/// Tells OnComplete whether a fade-out should enter a side mode (false) or return from one
	/// (true).
	/// </summary>
	private bool							finishedBattle;
	/// <summary>
	/// Index 0..6 of the current stage background; kept while side modes run so their finish
	/// coroutines can restore it.
	/// </summary>
	private int								curBgIndex;
	private int								curInfinityBgIndex;
	private Vector3							orgBGPos = Vector3.zero;
	/// <summary>
	/// Stopped and cleared by StopStartCoroutine.
	/// </summary>
	private IEnumerator[]					ieStartBattle = new IEnumerator[3];
	/// <summary>
	/// Parallel to texturesNames: GetSprite finds a name's index there and reads the sprite at the
	/// same index here.
	/// </summary>
	private Sprite[]						textures;
	private string[]						texturesNames;
	private float							deltaTime;
	
	public GameObject[]   prologueHideObject;

	public WorldMapDungeon worldMapDungeonWindow;
	public WorldMapInfinityDungeon worldMapInfinityDungeonWindow;
	
	const int								TOTAL_STAGE_BG_COUNT = 7;
	/// <summary>
	/// Infinity dungeon backgrounds are named infinitydungeonbg1..infinitydungeonbg14.
	/// </summary>
	const int								TOTAL_INFINITY_DUNGEON_BG_COUNT = 14;

	private Sysanex.eBattleResult			battleResult;
	private DungeonInfo						dungeon;
	private SearchPvPResultClass			pvp;
	private ePvPType						pvpType;
	private int								dungeonLevel;
	/// <summary>
	/// Shared reward buffer, cleared and refilled by each finish handler before it is mailed and
	/// handed to dungeonInfoUI.
	/// </summary>
	private List<AssetInfoClass> 			rewardItemlist = new List<AssetInfoClass>();			
	/// <summary>
	/// 1 for the first prologue fight, 2 for the second; FinishBattle advances it.
	/// </summary>
	private int								prolougeStep = 1;
	
	public UIGrid			potionBuffGrid;
	
	private IEnumerator						iePlayBGM;
	/// <summary>
	/// Battle time scaled by game speed; reset whenever a stage or side battle starts.
	/// </summary>
	private float							sumtimeForBattle;

	[Header("LOADING")]
	public GameObject		loading;
	public GameObject		selectServer;
	public GameObject		selectServerList;
	public UILabel[]		serverListTitle;
	public UILabel		serverListDesc;
	public GameObject		touchToScreen;
	public UILabel		selectServerLabel;
	public ServerAccountList[] serverAccountList;
	
	public GameObject mainServerContainer;
	public UILabel selectMainServerLabel;
	public UIScrollView serverListScrollView;
	public UIGrid serverListGrid;
	public GameObject infinityDungeonReward;
	public UILabel infinityDungeonRewardAmount;
	public UILabel beginnerServerHelpLabel;
	private IEnumerator						ieLoadingText;
	private WorldMapUnit worldMapDungeon;
	
	
	/// <summary>
	/// One selectable main server; serverIndex is 1-based and isEventServer is set from the
	/// GetEventServerInfo reply.
	/// </summary>
	public class MainServerInfo
	{
		public int serverIndex;
		public string serverName;
		public bool isNewServer;
		public bool isEventServer;
	}
	
	/// <summary>
	/// Filled with four entries in Awake; IsEventServer and the event-server reply index it with a
	/// 1-based server number minus one.
	/// </summary>
	private List<MainServerInfo> mainServerList = new List<MainServerInfo>();

	/// <summary>
	/// Polled by coInit; set only by a successful GetEventServerInfo reply.
	/// </summary>
	private bool							finishedGetServerInfo;
	/// <summary>
	/// Polled by coInit; set only by a successful GetMainServerURL reply.
	/// </summary>
	private bool							finishedGetServerURL;
	
	/// <summary>
	/// Guards DoStart so coInit runs at most once.
	/// </summary>
	private bool							calledInit;
	
	/// <summary>
	/// Save time read during boot, before coRunStartStage overwrites userSaveData.lastSaveTime with
	/// the current time, so it holds the previous session's value.
	/// </summary>
	private string 							lastSaveTime;
	
	/// <summary>
	/// Set by SetMainServer for main servers 1 and 2, which makes coInit show the normal/beginner
	/// server picker.
	/// </summary>
	private bool							needToShowSelectServer;
	
	private eGuildBattleType				guildBattleType;
	
	/// <summary>
	/// Puts the boot screen into its initial state before any manager initialises: loading panel
	/// shown, server pickers hidden, UI camera drawn above the battle camera, and the main server
	/// list built.
	/// </summary>
	void Awake() {
		Locale.Instance.Init();
		
		loading.SetActive(true);
		selectServer.SetActive(false);
		uiCamera.depth = 1;
		initObject.SetActive(false);
		infinityDungeonReward.SetActive(false);
		battleCamera.transform.localPosition = new Vector3(0,0,-10);
		uiCamera.transform.localPosition = new Vector3(0,0,0);
		beginnerServerHelpLabel.gameObject.SetActive(false);
		
		start.SetActive(true);
		Prologue.Instance.Show(false);
		WorldMap.Instance.SetShow(true);
		
		Util.DestroyChild (potionBuffGrid.gameObject);
		
		mainServerContainer.SetActive(false);
		
		// Count+1 is evaluated before Add, so the four entries get serverIndex 1, 2, 3 and 4; only
		// 3 and 4 are flagged as new servers.
		mainServerList.Add(new MainServerInfo() { serverIndex = mainServerList.Count+1, serverName = Util.GetMainServerName(mainServerList.Count+1), isNewServer = false });
		mainServerList.Add(new MainServerInfo() { serverIndex = mainServerList.Count+1, serverName = Util.GetMainServerName(mainServerList.Count+1), isNewServer = false });
		mainServerList.Add(new MainServerInfo() { serverIndex = mainServerList.Count+1, serverName = Util.GetMainServerName(mainServerList.Count+1), isNewServer = true });
		mainServerList.Add(new MainServerInfo() { serverIndex = mainServerList.Count+1, serverName = Util.GetMainServerName(mainServerList.Count+1), isNewServer = true });
		
		fpsObject.SetActive(false);
		
		version.text = string.Format("Version: {0}", Global.CLIENT_VERSION.GetVersion());
		loadingProgress.fillAmount = 0f;
		loadingProgressPercentage.text = "0%";
		status.text = "Connecting..";
	
		HideSelectServerList();

		// -1 is the default returned when no server choice has been saved, so "touch to start"
		// only appears once a server has been stored.
		if (PlayerPrefs.GetInt(Util.GetServerKey(), -1) == -1) {
			touchToScreen.SetActive(false);

		}
		else {
			touchToScreen.SetActive(true);
		}
		
		
	}
	void Start() {
		// Saved so every mode can snap the background back after a slide; ChangeBG moves bg
		// relative to this and then resets it.
		orgBGPos = bg.transform.position;
		fade = Util.GetFade();

		DoStart();
	}
	
	/// <summary>
	/// Order matters: DataManager.ForceUpdate runs even while paused, DataManager.Update and the
	/// battle clock only when unpaused, and the four battle managers only when the limiter lets the
	/// frame through and stopBattle is false.
	/// </summary>
	void Update() {
		if (inited == false) {
			return;
		}
		
		DataManager.Instance.ForceUpdate();
		
		if (IsPause()) {
			return;
		}
		
		DataManager.Instance.Update();
		sumtimeForBattle += GetGameSpeed() * Time.deltaTime;
		
		// With fps 60 a step is about 0.01667 s. Two 0.01 s frames: the first gives 0.01 < 0.01667
		// and skips; the second reaches 0.02, ticks, and carries 0.02 - 0.01667 = 0.00333 into the
		// next frame.
		if (limitFrame) {
			if (sumTimeForFrame + Time.deltaTime < GetFrameRate()) {
				sumTimeForFrame += Time.deltaTime;
				return;
			}
			
			// Clamped to one step so a long hitch cannot bank time for several catch-up ticks.
			sumTimeForFrame = Mathf.Clamp(sumTimeForFrame + Time.deltaTime - GetFrameRate(), 0, GetFrameRate());
		}
		
		if (stopBattle == false) {
			UnitManager.Instance.BattleUpdate();
			BulletManager.Instance.BattleUpdate();
			UIManager.Instance.BattleUpdate();
			CombatTextManager.Instance.BattleUpdate();
		}
	}
	
	/// <summary>
	/// Public entry to the boot sequence; calledInit makes repeated calls do nothing.
	/// </summary>
	public void DoStart() {
		if (calledInit) {
			return;
		}

		calledInit = true;
		StartCoroutine(coInit());
	}
	
	/// <summary>
	/// Boot sequence. Each phase waits on a flag set elsewhere (login, server replies, panel
	/// visibility, manager progress) before the next begins, so panels hidden by button handlers or
	/// replies are what let it advance.
	/// </summary>
	IEnumerator coInit() {
		status.text = GetLoadingMessage();
		
		GameOption.Init();	
		GPGSManager.Instance.Init();

		UIManager.Instance.SetUICameraEventMask (eLayerType.UI);

		// The status label shows its login text until GPGSManager reports finishLogin.
		while (!GPGSManager.Instance.finishLogin) {
			yield return null;
		}	
		status.text = "Connecting";
		
		selectMainServerLabel.text = Locale.Text("메인 서버를 선택해 주세요.");

		Util.DestroyChild(serverListGrid.gameObject);
		
		// The reply arrives in OnResult, which marks the event server and sets
		// finishedGetServerInfo.
		WWWManager.Instance.CallServerAPI (this, eServerAPIType.GetEventServerInfo);
		
		while (finishedGetServerInfo == false) {
			yield return null;
		}

		mainServerContainer.SetActive(true);	
		
		yield return null;
		
		// One list item per main server entry built in Awake.
		for (int i=0; i<mainServerList.Count; i++) {
			GameObject go = Util.CreateGameObject (eGamePrefabType.UI, "MainServerListItem");
			go.transform.SetParent (serverListGrid.transform);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			
			MainServerListItem item = go.GetComponent<MainServerListItem>();
			item.Init (mainServerList[i]);
		}
		
		// A frame is yielded before Reposition so the new items are in place when the grid lays
		// them out.
		yield return null;
		serverListGrid.Reposition();
		
		// Waits until the main server panel is closed; SetMainServer deactivates it.
		while (mainServerContainer.activeSelf == true) {
			yield return null;
		}
		
		serverListGrid.Reposition (); 

		status.text = "Connecting";
		
		SystemPopupManager.Instance.Init();
		// OnResult stores the URL through DataManager.SetServerURL and sets finishedGetServerURL;
		// a failed reply shows a critical-error popup and the loop below keeps waiting.
		WWWManager.Instance.CallServerAPI (this, eServerAPIType.GetMainServerURL);

		while (finishedGetServerURL == false) {
			yield return null;
		}

		SystemPopupManager.Instance.CheckConnect();
		DeviceManager.Instance.Init();
		
		DataManager.CheckPrefabVersion ();
		ItemData.Instance.Init();
		ieLoadingText = coLoadingText();
		StartCoroutine (ieLoadingText);
		
		// Re-issues CheckConnect(true) every 5 seconds until SystemPopupManager reports the check
		// finished.
		float sumTimeForRetryCheckConnect = 0f;
		while (SystemPopupManager.Instance.IsFinishCheck() == false) {
			yield return null;
			
			if (sumTimeForRetryCheckConnect < 5f) {
				sumTimeForRetryCheckConnect += Time.deltaTime;
			}
			else {
				sumTimeForRetryCheckConnect = 0f;
				SystemPopupManager.Instance.CheckConnect(true);
			}
		}
		
		// Only when SetMainServer chose main server 1 or 2: loads the account list, shows the
		// normal/beginner picker, and waits until selectServer is deactivated, which
		// OnClick_TouchToStart does once a server is stored.
		if (needToShowSelectServer) {
			ServerAccountManager.Instance.Init();
			while (ServerAccountManager.Instance.result == eLoadingDataResult.Loading) {
				yield return null;
			}

			serverAccountList[0].Init(0);
			serverAccountList[1].Init(1);

			loading.SetActive(false);
			selectServer.SetActive(true);

			serverListTitle[0].text = Locale.Text("일반 서버");
			serverListTitle[1].text = Locale.Text("초보자 서버");
			// The day count 30 is substituted into both localized descriptions.
			string desc1 = string.Format(Locale.Text("{0}일 동안 플레이 가능"), 30);
			string desc2 = string.Format(Locale.Text("{0}일 이후 일반 서버로 계정 자동 이동"), 30);
			serverListDesc.text = string.Format("* {0}\r\n* {1}", desc1, desc2);

			selectServerLabel.text = GetServerText();
			
			WorldMap.Instance.SetShow(false);
			
			yield return null;

			while (selectServer.activeSelf == true) {
				yield return null;
			}
		}
		
		WorldMap.Instance.SetShow(true);
		
		yield return null;

		DataManager.Instance.Init();
		SoundManager.Instance.Init();
		MsgManager.Instance.Init();
		
		// Pooling progress fills the bar from 0; the node phase below restarts it at 0.8 plus
		// NodeManager's progress.
		PoolingManager.Instance.Init();
		while (PoolingManager.Instance.finishedLoading == false) {
			loadingProgress.fillAmount = PoolingManager.Instance.GetProgress();
			loadingProgressPercentage.text = string.Format("{0}%", Mathf.CeilToInt(PoolingManager.Instance.GetProgress() * 100));
			yield return null;
		}
		
		PoolingManager.Instance.SetUIPoolingContainer();
		UIManager.Instance.SetScreenOffsetSize();
		
		TimeManager.Instance.DoPing(false);
		while (TimeManager.Instance.result == eLoadingDataResult.Loading) {
			yield return null;
		}
		
		// User data must have reported a load result before stage state, backgrounds and the world
		// map are set up.
		while (DataManager.Instance.userData.initLoadUserDataResult == UserData.eLoadingDataResult.NONE) {
			yield return null;
		}

		battleField.transform.localPosition = Vector3.zero;
		currentGameType	= eGameType.Stage;
		
		// All sprites under Resources/BG are loaded once; their names are copied into
		// texturesNames for GetSprite lookups.
		textures = Resources.LoadAll<Sprite>("BG");
		texturesNames = new string[textures.Length];
		for (int index=0; index<texturesNames.Length; index++) {
			texturesNames[index] = textures[index].name;
		}
		
		bgCurrent.sprite = GetSprite("bg1");
		bgRight.sprite = GetSprite("bg2");
		
		WorldMapTool.Instance.Init();
		
		WorldMap.Instance.Init();
		
		// Captured here, before coRunStartStage sets lastSaveTime to now.
		lastSaveTime = (string)DataManager.Instance.userData.userSaveData.lastSaveTime;

		float waitTime = 3;
		float sumTime = 0;
		
		while (NodeManager.Instance.FinishInit() == false) {
			float progress = 0.8f + NodeManager.Instance.GetProgress();
			loadingProgress.fillAmount = progress;
			loadingProgressPercentage.text = string.Format("{0}%", Mathf.CeilToInt(progress * 100));
			yield return null;
		}
		
		SeasonPvPBest.Instance.SetShow (false);
		
		UnitManager.Instance.Init();
		BulletManager.Instance.Init();
		BuffManager.Instance.Init();
		UIManager.Instance.Init();
		
		IAPManager.Instance.Init();

		MissionManager.Instance.Hide();
		Notice.Instance.Init();
		Community.Instance.Init();
		SyncToServer.Instance.Init();
		
		SetPause(false);
		UIManager.Instance.SetPause(false);

		waitTime = 1;
		sumTime = 0;
		// Runs the last 10% of the bar over 1 second: halfway through, progress = 0.9 + 0.1 * 0.5
		// = 0.95, shown as 95%. The break comes once the clamp lands exactly on waitTime.
		while (true) {
			sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0, waitTime);
			float progress = 0.9f + 0.1f * (sumTime / waitTime);
			loadingProgress.fillAmount = progress;
			loadingProgressPercentage.text = string.Format("{0}%", Mathf.CeilToInt(progress * 100));
			if (sumTime == waitTime) {
				break;
			}
			yield return null;
		}

		
		initObject.SetActive(true);
		
		yield return null;
		
		WorldMap.Instance.MyArmyInit();
		StorageUI.Instance.Init();
		
		WorldMapObjectManaer.Instance.Init();

		GuildChatManager.Instance.Init();
		
		// First launch plays the prologue; later launches mark it finished and go straight to the
		// stage loop.
		if (DataManager.Instance.userData.IsFinishedShowPrologue() == false) {
			PlayerPrefs.SetInt("InitShowProlouge10", 1);
			StartPrologue();
		}
		else {
			DataManager.Instance.userData.SetFinishedShowPrologue();
			RunStartStage();	
		}
		
		// Ends the animated status text once the game has handed off to the prologue or stage
		// loop.
		StopCoroutine (ieLoadingText);


		
		// Drops the UI camera below the battle camera now that loading is done.
		uiCamera.depth = -4;
		
		// On an event server, an account with real max stage under 50 and no active StageGold2x
		// buff is granted that buff.
		if (IsEventServer() && DataManager.Instance.userData.GetClearedRealMaxStageLevel() < 50 && BuffManager.Instance.GetBuffItem(eBuffMenuType.StageGold2x).IsRemainTime() == false) {
			BuffManager.Instance.AddBuff(eBuffMenuType.StageGold2x, 2592000, false);
		}
	}
	
	/// <summary>
	/// Every 0.3 s rewrites the status as the current phase message plus 0, 1 or 2 dots: cnt 0
	/// gives "Loading", 1 gives "Loading.", 2 gives "Loading..", then cnt wraps from 3 back to 0.
	/// </summary>
	IEnumerator coLoadingText() {
		float aniTime = 0.3f;
		float sumTime = 0;
		int cnt = 0;
		
		while (true) {
			sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0, aniTime);
			yield return null;
			
			if (sumTime == aniTime) {
				string message = GetLoadingMessage();
				for (int i=0; i<cnt; i++) {
					message += ".";
				}
				status.text = message;	
				cnt++;
				sumTime = 0;
				if (cnt == 3) {
					cnt = 0;
				}
			}
		}
	}
		
	/// <summary>
	/// The phase is picked by the first unfinished step: login first, then the connection check.
	/// </summary>
	string GetLoadingMessage() {
		if (GPGSManager.Instance.finishLogin == false) {
			return "Google Play Login";
		}
		else if (SystemPopupManager.Instance.IsFinishCheck() == false) {
			return "Connecting";
		}
		
		return "Loading";
	}

	public void StartPrologue(float delay = 0) {
		WorldMap.Instance.SetShow(false);
		StartCoroutine(coStartPrologue(delay));
	}
	
	/// <summary>
	/// Sets up one prologue fight. Pause stays on, because coStartStage only unpauses once the
	/// prologue is finished; the UI camera is moved to y = 1000 and the battle camera raised for
	/// the prologue framing.
	/// </summary>
	private IEnumerator coStartPrologue(float delay) {
		inited = true;
		SetPause(true);
		
		battleCamera.transform.localPosition = new Vector3(0,3.92f,-10);
		fxCamera.positionTemp = battleCamera.transform.localPosition;
		yield return null;
		
		uiCamera.transform.localPosition = new Vector3(0, 1000, 0);
		
		if (DataManager.Instance.userData.IsFinishedShowPrologue() == false) {
			for (int i=0; i<prologueHideObject.Length; i++ ) {
				GameObject obj = prologueHideObject[i];
				obj.SetActive(false);
			}
		}
		
		yield return new WaitForSeconds(delay);
		// Step 1 gives 28000 * 1 = 28000; step 2 gives 28000 * (1 + 15) = 448000. SetCurrentStage
		// shows "PROLOGUE" instead of the number while the prologue is unfinished.
		currentStage = (28000 * (1 + ((prolougeStep-1) * 15)));
		SetCurrentStage(currentStage);
		bgCurrent.sprite = GetSprite("dungeonbg3");
		
		Prologue.Instance.ShowStep(prolougeStep);
		
		// The first fight builds every unit; the second keeps the heroes, revives them and
		// replaces only the enemies.
		if (prolougeStep == 1) {
			StartStage (true);
		}
		else {
			StartStage (false);
		} 
		
		start.SetActive(false);
		initObject.SetActive(false);
		
		yield return new WaitForSeconds(0.4f);
	}
	
	void RunStartStage(float delay = 0.4f) {
		StartCoroutine(coRunStartStage(delay));
	}
	
	/// <summary>
	/// Enters the regular stage loop: restores cameras and hidden objects, initialises missions and
	/// world-map state, picks a start stage and starts it. A delay of exactly 1 (used after the
	/// prologue) also clears leftover units.
	/// </summary>
	private IEnumerator coRunStartStage(float delay) {
		inited = true;
		
		WorldMap.Instance.SetShow(true);
	
		initObject.SetActive(false);
		
		battleCamera.transform.localPosition = new Vector3(0,0,-10);
		fxCamera.positionTemp = battleCamera.transform.localPosition;

		uiCamera.transform.localPosition = new Vector3(0, 0, 0);
		
		Prologue.Instance.Show(false);
		
		MainMenu.Instance.ShowMenu(eMainManu.Hero, false);

		for (int i=0; i<prologueHideObject.Length; i++ ) {
			GameObject obj = prologueHideObject[i];
			obj.SetActive(true);
		}
	
		if (delay == 1f) {
			UnitManager.Instance.DestroyAll();
		}
		
		MainMenu.Instance.SetEnable(true);
		
		SetPause(true);
		
		start.SetActive(false);

		yield return new WaitForSeconds(delay);
		
		MissionManager.Instance.Init();
		
		SeasonPvPBest.Instance.Init();
		
		WorldMap.Instance.InitOtherStageUserList();


		ReviewUI.Instance.Init();

		WorldMap.Instance.InitObject();

		DataManager.Instance.userData.worldMapMinerData.SetStartMining();

		int diffMinRelogin = DataManager.Instance.userData.GetDiffMinRelogin();
		
		// After 10 or more minutes away, when AutoBattleResult allows a reward, the auto-battle
		// result box is shown and play resumes past the cleared max stage; otherwise it resumes 4
		// stages back, e.g. max 3 gives 3 - 4 = -1, clamped to 1. The attendance check in that
		// case runs from the message-box OnResult instead.
		if (diffMinRelogin >= 10 && AutoBattleResult.CanGetRewardForAutoBattle()) {
			MessageBoxManager.Instance.Show (this, eMessageBoxType.AutoBattleResult, diffMinRelogin);
			
			int stage = DataManager.Instance.userData.GetClearedMaxStageLevel() + AutoBattleResult.GetIncreaseStageForAutoBattle (true);
			currentStage = Mathf.Clamp (stage, 1, int.MaxValue);
			SetCurrentStage(currentStage);
		}
		else {
			int stage = DataManager.Instance.userData.GetClearedMaxStageLevel() - 4;
			currentStage = Mathf.Clamp (stage, 1, int.MaxValue);
			SetCurrentStage(currentStage);
			CheckShowAttendanceReward();
		}
		// Overwrites the stored save time only after the previous value was captured in coInit.
		DataManager.Instance.userData.userSaveData.lastSaveTime = Util.Now();
		
		
		MissionManager.Instance.UpdateInfo();
		
		StartStage (true);
		
		allInited = true;

		SetPause(false);
	}

	void CheckShowAttendanceReward() {
		if (DataManager.Instance.userData.CanGetAttendanceReward()) {
			MessageBoxManager.Instance.Show (this, eMessageBoxType.AttendanceReward);
		}
	}
	
	/// <summary>
	/// Runs only once per device because of the "Rebirth2" PlayerPrefs flag. maxStage is read
	/// before ResetMaxStageLevel so the SendEventInfo report carries the pre-reset stage.
	/// </summary>
	void Rebirth() {
		if (PlayerPrefs.GetInt("Rebirth2") == 1) {
			return;
		}
		
		PlayerPrefs.SetInt("Rebirth2", 1);
		
		int maxStage = DataManager.Instance.userData.GetClearedMaxStageLevel();
		
		long rebirthPoint = DataManager.Instance.userData.GetAmountRebirthPoint();
		// Adding the negative of the current amount brings Silver to zero.
		DataManager.Instance.UpdateAsset(Sysanex.eAssetType.Silver, -DataManager.Instance.GetAssetAmount(Sysanex.eAssetType.Silver));
		DataManager.Instance.UpdateAsset(Sysanex.eAssetType.RebirthPoint, rebirthPoint);
		DataManager.Instance.IncreaseArchivementCount(eArchivementID.RebirthPoint, rebirthPoint);

		DataManager.Instance.userData.ResetMaxStageLevel();
		
		DataManager.Instance.userData.questData.ResetQuest();
		
		List<UserCharacterInfo> pc = DataManager.Instance.userData.userCharacterData.GetPurchasedCharacterList(false);
		// Every purchased character goes back to level 1.
		for (int i=0; i<pc.Count; i++) {
			pc[i].level = 1;
		}
		
		QuestUI.Instance.ResetQuest();
		
		RestartStage();
		
		WorldMap.Instance.MoveToMyArmy();
		
		DataManager.Instance.IncreaseArchivementCount(eArchivementID.RebirthCount, 1);
		
		if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.Rebirth) {
			SelectArrow.Instance.DoHide();
			HeroUI.Instance.SetSelectFirstHero();
			MissionManager.Instance.SetCompleteCurrentMission (true);
		}
		
		RequestSendEventInfo request = new RequestSendEventInfo();
		request.userID = DataManager.Instance.GetUserID();
		request.eventType = eEventType.Rebirth;
		request.eventValue = maxStage;
		WWWManager.Instance.CallServerAPI (this, eServerAPIType.SendEventInfo, request.ToJson());
		
		MessageBoxManager.Instance.CloseMessageBox (eMessageBoxResult.Confirm);

		HeroUI.Instance.ResetAutoLevelUp();
		
		DataManager.Instance.ForceSaveData();
	}
	
	/// <summary>
	/// Seconds per frame for the limiter, e.g. fps 60 gives 1/60 ≈ 0.01667.
	/// </summary>
	private float GetFrameRate() {
		int fps = this.fps;
		return 1f / fps;
	}
	
	/// <summary>
	/// Battle delta for units and effects: 0 while paused and never above 0.2 s. With gameSpeed
	/// 1.5, a 0.05 s frame gives 0.075; a 0.2 s frame gives 0.3, clamped to 0.2. With the limiter
	/// on, frames shorter than a step return step * speed (0.01667 * 1.5 = 0.025).
	/// </summary>
	public float GetDeltaTime(bool applyGameSpeed=true) {
		if (IsPause()) {
			return 0;
		}
		
		float maxValue = .2f;

		if (limitFrame) {
			if (Time.deltaTime > GetFrameRate()) {
				return Mathf.Clamp(Time.deltaTime * GetGameSpeed(), 0, maxValue);
			}
			
			return Mathf.Clamp(GetFrameRate() * GetGameSpeed(), 0, maxValue);
		}
		
		if (applyGameSpeed) {
			return Mathf.Clamp(Time.deltaTime * GetGameSpeed(), 0, maxValue);
		}
		
		return Mathf.Clamp(Time.deltaTime, 0, maxValue);
	}
	
	public float GetGameSpeed() {
		return gameSpeed;
	}
	
	public void SetGameSpeed(float gameSpeed) {
		this.gameSpeed = gameSpeed;
	}
	
	public void SetPause(bool pause, bool force=false) {
		this.pause = pause;
	}
	
	/// <summary>
	/// Reports paused before boot completes and whenever UIManager reports a UI pause, whatever the
	/// local flag holds.
	/// </summary>
	public bool IsPause() {
		if (inited == false) {
			return true;
		}
		
		if (UIManager.Instance.IsPause()) {
			return true;
		}
		
		return pause;
	}
	
	public static bool IsInited() {
		return inited;
	}
	
	public void SetCurrentGameType(eGameType gameType) {
		currentGameType = gameType;
	}
	
	public eGameType GetCurrentGameType() {
		return currentGameType;
	}
	
	/// <summary>
	/// Resets the battle clock and clamps the stage to at least 1. In the infinity dungeon only
	/// currentInfinityStage and the label change; otherwise, once the prologue is finished, the
	/// cleared level is recorded as stage - 1 (clamped to 1, so stage 10 records 9 and stage 1
	/// records 1) and the world-map army is moved.
	/// </summary>
	public void SetCurrentStage(int stage) {
		sumtimeForBattle = 0f;
		
		if (currentGameType == eGameType.InfinityDungeon) {
			currentInfinityStage = Mathf.Clamp(stage, 1, int.MaxValue);	
			this.stage.text = string.Format("DUNGEON {0}", currentInfinityStage);
		}
		
		else {	
			currentStage = Mathf.Clamp(stage, 1, int.MaxValue);		
		
			if (DataManager.Instance.userData.IsFinishedShowPrologue() == false) {
				this.stage.text = string.Format("PROLOGUE");	
			}	
			else {
				DataManager.Instance.userData.SetClearedStageLevel(Mathf.Clamp(stage-1, 1, int.MaxValue));
				this.stage.text = string.Format("STAGE {0}", currentStage);	
			}

			if (DataManager.Instance.userData.IsFinishedShowPrologue()) {
				WorldMap.Instance.UpdateMyArmyPos ();
			}
		}
	}
	
	public int GetCurrentStage() {
		return currentStage;
	}
	
	public int GetCurrentInfinityDungeonStage() {
		return currentInfinityStage;
	}
	
	/// <summary>
	/// Resumes one below the cleared max stage (clamped to 1) with all units rebuilt; finishing
	/// side modes return to the stage loop through here.
	/// </summary>
	public void RestartStage() {
		finishedBattle = true;
		int stage = DataManager.Instance.userData.GetClearedMaxStageLevel() - 1;
		currentStage = Mathf.Clamp(stage, 1, int.MaxValue);
		SetCurrentStage(currentStage);
		
		StartStage(true);
	}

	/// <summary>
	/// Like RestartStage but the step back is chosen by the caller.
	/// </summary>
	public void StartPrevMaxStage (int prevStageLevel = 1) {
		int stage = DataManager.Instance.userData.GetClearedMaxStageLevel() - prevStageLevel;
		currentStage = Mathf.Clamp(stage, 1, int.MaxValue);
		SetCurrentStage(currentStage);

		StartStage(true);
	}

	/// <summary>
	/// CancelInvoke also drops any pending SetNextStage or SetPrevStage, so a newly started stage
	/// is not overridden by a scheduled one.
	/// </summary>
	private void StopStartCoroutine() {
		CancelInvoke();
		for (int i = 0; i < ieStartBattle.Length; i++) {
			if (ieStartBattle[i] != null) {
				StopCoroutine(ieStartBattle[i]);
				ieStartBattle[i] = null;
			}
		}
	}
	
	/// <summary>
	/// Single end-of-battle entry, dispatched on the current game type. In the prologue only step 1
	/// advances here, to step 2 after a 1 s delay; the later prologue end runs through
	/// FinishProlouge.
	/// </summary>
	public void FinishBattle(Sysanex.eBattleResult battleResult) {
		finishedBattle = true;
		
		switch (GetCurrentGameType()) {
			case eGameType.Stage:
				if (DataManager.Instance.userData.IsFinishedShowPrologue() == false) {
					if (prolougeStep == 1) {
						prolougeStep++;
						StartPrologue(1f);
					}
				}
				else {
					FinishStage(battleResult);
				}
				break;
			case eGameType.Dungeon:
				FinishDungeon(battleResult);
				break;
			case eGameType.PvP:
				FinishPvP(battleResult);
				break;
			case eGameType.TestMatch:
				FinishTestMatch(battleResult);
				break;
			case eGameType.WorldMapDungeon:
				FinishWorldMapDungeon (battleResult);
				break;
			case eGameType.GuildHeadHeroBattle:
			case eGameType.GuildEliteBattle:
				FinishGuildBattle (battleResult);
				break;
			case eGameType.InfinityDungeon:
				FinishInfinityDungeon (battleResult);
				break;
		}
	}
	
	public void FinishProlouge() {
		SetPause(true);
		StartCoroutine(coFinishProlouge());
	}
	
	/// <summary>
	/// Waits for the prologue's final step to report finished, then clears units, marks the
	/// prologue done and enters the stage loop with delay 1, which also destroys leftover units
	/// there.
	/// </summary>
	private IEnumerator coFinishProlouge() {
		Prologue.Instance.ShowStep(3);
		
		CombatTextManager.Instance.DestroyAll();
		
		while (true) {
			yield return null;
			
			if (Prologue.Instance.IsFinishedProlouge()) {
				break;
			}
		}
		
		SetPause(true);

		UnitManager.Instance.DestroyAll();
		HeroUI.Instance.skillUI.ResetUI();
		
		DataManager.Instance.userData.SetFinishedShowPrologue();
		
		bgCurrent.sprite = GetSprite("bg1");
	
		DPSManager.Instance.DoResetGuildData();
		
		HeroUI.Instance.UpdateHeroList();
		
		RunStartStage(1f);
	}
	
	/// <summary>
	/// Stops pending Invokes and the unit manager's process and cancels any fade before the stage
	/// coroutine rebuilds units.
	/// </summary>
	public void StartStage(bool createAllUnit=false) {
		CancelInvoke();
		StopStartCoroutine();
		
		UnitManager.Instance.StopProcess();
		fade.Stop();
		
		StartCoroutine(coStartStage(createAllUnit));
	}
		
	/// <summary>
	/// A win pays gold and moves on after GetTime(2) = 2 / 1.5 ≈ 1.33 s at default speed; a loss
	/// halts battle, clears units and steps back after the same delay.
	/// </summary>
	void FinishStage(Sysanex.eBattleResult battleResult) {
		this.battleResult = battleResult;
		
		if (battleResult == Sysanex.eBattleResult.Win) {
			DoRewardGold();
			Invoke ("SetNextStage", GetTime(2f));
		}		
		else {
			stopBattle = true;
			UnitManager.Instance.DestroyAll();
			Invoke ("SetPrevStage", GetTime(2f));
		}
	}
	
	/// <summary>
	/// Nothing is paid during the prologue. A stage above the real cleared max uses log base 1.2 of
	/// stage*20, e.g. stage 5: log1.2(100) ≈ 25.26, times 10 plus 2 ≈ 254.6 before ToLong. Guild
	/// quest gain and master research bonus are each applied as gold + gold*value, then the
	/// StageGold2x buff doubles the total.
	/// </summary>
	void DoRewardGold() {
		if (DataManager.Instance.userData.IsFinishedShowPrologue() == false) {
			return;
		}
		
		
		long gold = 0;
		if (DataManager.Instance.userData.GetClearedRealMaxStageLevel() < GetCurrentStage()) {
			gold = Util.ToLong((Mathf.Log(GetCurrentStage() * 20, 1.2f) * 10) + 2);
		}
		else {
			gold = GetGoldAmountCleardStage (GetCurrentStage());	
		}

		gold = Util.ToLong(gold + (gold * DataManager.Instance.userData.userGuildData.guildInfo.GetQuestGoldGain()));
		gold = Util.ToLong(gold + (gold * DataManager.Instance.userData.userGuildData.GetMasterEffectValue (eMasterResearchType.StageGoldIncrease)));

		if (BuffManager.Instance.GetBuffItem (eBuffMenuType.StageGold2x).IsEnable()) {
			gold *= 2;
		}
		
		DataManager.Instance.UpdateAsset (eAssetType.Gold, gold);
	}
	
	/// <summary>
	/// Gold for a stage at or below the cleared max. Below real max 1000: log1.3(stage*5)*5 + 2,
	/// e.g. stage 10: log1.3(50) ≈ 14.91, times 5 plus 2 ≈ 76.55; from 1000 on, the factors 5
	/// become 4.
	/// </summary>
	long GetGoldAmountCleardStage(int stage) {
		long gold = 0;
		if (DataManager.Instance.userData.GetClearedRealMaxStageLevel() < 1000) {
			gold += Util.ToLong((Mathf.Log(stage * 5, 1.3f) * 5f) + 2);
		}
		else {
			gold += Util.ToLong((Mathf.Log(stage * 4, 1.3f) * 4f) + 2);
		}        
		return gold;
	}
	
	public long GetRewardGoldAmount(int stage) {
		long gold = 0;
		
		while (true) {
			gold += Util.ToLong((Mathf.Log(GetCurrentStage() * 2, 1.3f) * 4f) + 2);
			stage--;
			
			if (stage <= 0) {
				break;
			}
		}
		
		return gold;
	}

	/// <summary>
	/// For a positive increaseStage, sums cleared-stage gold from clearedMax+increaseStage down to
	/// clearedMax+1; with cleared max 100 and increaseStage 3 that is stages 103, 102 and 101.
	/// </summary>
	public long GetAutoBattleClearStageReward(int increaseStage) {
		long gold = 0;

		while (true) {
			int stage = DataManager.Instance.userData.GetClearedMaxStageLevel() + increaseStage;
			gold += GetGoldAmountCleardStage (stage);

			increaseStage--;
			
			if (increaseStage == 0) {
				break;
			}
		}
		
		return gold;
	}
	
	/// <summary>
	/// Holds battle updates while units are built, waits until every unit reports ready plus 0.2 s,
	/// then releases battle. It unpauses only after the prologue is finished, so prologue fights
	/// stay paused until the prologue flow lifts it.
	/// </summary>
	private IEnumerator coStartStage(bool createAllUnit) {		
		stopBattle = true;
		yield return new WaitForSeconds(0.2f);
		
		SetCurrentGameType (eGameType.Stage);
		
		if (createAllUnit) {
			CombatTextManager.Instance.DestroyAll();
			UnitManager.Instance.CreateAllUnit ();
		}
		else {
			// Keeps the hero team and replaces only the enemies.
			UnitManager.Instance.DestroyTeam(eUnitTeam.Enemy);
			UnitManager.Instance.ReviveHero ();
			UnitManager.Instance.CreateUnit (eUnitTeam.Enemy, false);
		}
		
		UnitManager.Instance.ResetAllUnitAttackSumTime();

		while (UnitManager.Instance.IsAllReadyToBattle() == false) {
			yield return null;
		}

		yield return new WaitForSeconds(0.2f);
		
		stopBattle = false;
		finishedBattle = false;
		
		if (DataManager.Instance.userData.IsFinishedShowPrologue())
			SetPause(false);
	}
	
	/// <summary>
	/// Infinity-dungeon counterpart of coStartStage: a full build first, then only new monsters on
	/// each following floor. It never changes pause itself.
	/// </summary>
	private IEnumerator coStartInfinityDungeon(bool createAllUnit) {
		stopBattle = true;
		yield return new WaitForSeconds(0.2f);
		
		SetCurrentGameType (eGameType.InfinityDungeon);
		
		if (createAllUnit) {
			CombatTextManager.Instance.DestroyAll();
			UnitManager.Instance.CreateAllUnitForInfinityDungeon();
		}
		else {
			UnitManager.Instance.DestroyTeam(eUnitTeam.Enemy);
			UnitManager.Instance.CreateInfinityDungeonMonster ();
		}
		
		UnitManager.Instance.ResetAllUnitAttackSumTime();

		while (UnitManager.Instance.IsAllReadyToBattle() == false) {
			yield return null;
		}

		yield return new WaitForSeconds(0.2f);
		
		stopBattle = false;
		finishedBattle = false;
	}
	
	/// <summary>
	/// First half of PvP entry: stores the opponent, stops every coroutine and Invoke (including a
	/// background slide, whose offset coStartPvP undoes by resetting bg), clears the field and
	/// fades out. The fade-out completion runs coStartPvP through OnComplete.
	/// </summary>
	public void StartPvP(ePvPType pvpType, SearchPvPResultClass pvp) {
		SetPause(true);

		this.pvp = pvp;
		this.pvpType = pvpType;

		StopAllCoroutines();
		CancelInvoke ();
		
		UnitManager.Instance.StopProcess(false);
	
		SetCurrentGameType (eGameType.PvP);
		
		fade.Stop();
		
		stopBattle = true;
		finishedBattle = false;
		
		UnitManager.Instance.DestroyAll();
		BulletManager.Instance.DestroyAll();
		
		CombatTextManager.Instance.DestroyAll();
		
		fade.InitFade(eFadeType.FadeOut, eFadeEffectType.Mesh);
		fade.DoFadeOut(this, false);
		
		sumtimeForBattle = 0;
	}
	
	/// <summary>
	/// Runs after the fade-out: picks a background (fixed for total-server PvP, else one of three
	/// at random), builds both hero teams, fades in, unpauses and spends one PvP ticket.
	/// </summary>
	private IEnumerator coStartPvP() {
		UIManager.Instance.ShowTopRightMenu(false);
		
		bg.transform.position = orgBGPos;
		
		UIManager.Instance.pvpInfoUI.Show();
	
		if (pvpType == ePvPType.TotalServerPvP) {
			bgCurrent.sprite = GetSprite("guild_pvp03");
		}
		else {
			int randomBG = UnityEngine.Random.Range(0, 3);
			
			if (randomBG == 0) {
				bgCurrent.sprite = GetSprite("infinitydungeonbg1");
			}
			else if (randomBG == 1) {
				bgCurrent.sprite = GetSprite("infinitydungeonbg11");
			}
			else {
				bgCurrent.sprite = GetSprite("infinitydungeonbg8");
			}
		}
		
		
		ActiveRandomEnv(eBGTheme.RockArea);

		stage.text = "PvP";
		
		yield return null;

		UnitManager.Instance.CreateHero (eUnitTeam.Ally);
		UnitManager.Instance.CreateHero (eUnitTeam.Enemy);
	
		fade.DoFadeIn(this);
		
		sumtimeForBattle = 0;
		
		yield return null;
		
		SetPause(false);

		DataManager.Instance.UpdateAsset(Sysanex.eAssetType.PvPTicket, -1);
		DataManager.Instance.ForceSaveData();
	}
	
	/// <summary>
	/// Shows the result and counts a win toward the achievement for its PvP type; a win is reported
	/// to the server, and the reply refreshes PvP info in OnResult, while a loss refreshes it right
	/// away.
	/// </summary>
	public void FinishPvP(Sysanex.eBattleResult battleResult) {
		stopBattle = true;
		finishedBattle = true;
		
		SetPause(true);
		
		PvPUI.Instance.pvp.SetButtonEnable(true);
		
		UIManager.Instance.pvpInfoUI.ShowResult(pvpType, battleResult);
		
		if (pvpType == ePvPType.BeginnerDaily && MissionManager.Instance.GetCurrentMissionID() == eMissionID.BeginnerPvP) {
			SelectArrow.Instance.DoHide();
			MissionManager.Instance.SetCompleteCurrentMission (true);
		}

		if (battleResult == eBattleResult.Win) {
			switch (pvpType) {
				case ePvPType.Normal:
					DataManager.Instance.IncreaseArchivementCount(eArchivementID.NormalPvPWin, 1);
					break;
				case ePvPType.Season:
					DataManager.Instance.IncreaseArchivementCount(eArchivementID.SeasonPvPWin, 1);
					break;
				case ePvPType.BeginnerDaily:
					DataManager.Instance.IncreaseArchivementCount(eArchivementID.BeginnerPvPWin, 1);
					break;
				case ePvPType.IntermediateDaily:
					DataManager.Instance.IncreaseArchivementCount(eArchivementID.IntermediatePvPWin, 1);
					break;
				case ePvPType.ExpertDaily:
					DataManager.Instance.IncreaseArchivementCount(eArchivementID.ExpertPvPWin, 1);
					break;
			}
		
			RequestSendPvPWinClass request = new RequestSendPvPWinClass();
			request.userID = DataManager.Instance.GetUserID();
			request.pvpNo = pvp.pvpNo;
			
			WWWManager.Instance.CallServerAPI (this, eServerAPIType.SendPvPWin, request.ToJson());
			
			this.battleResult = battleResult;
		}
		else {
			DataManager.Instance.userData.userSaveData.UpdateMyPvPInfo();
		}
	}
	
	/// <summary>
	/// Called after the result screen; the fade-out completion reaches coFinishPvP because
	/// finishedBattle is already true.
	/// </summary>
	public void DoFinishPvP() {
		fade.DoFadeOut(this, false);
	}
	
	/// <summary>
	/// Clears the battle, restores the stage background and its environment from curBgIndex,
	/// restarts the stage loop and reopens the PvP menu tab.
	/// </summary>
	private IEnumerator coFinishPvP() {
		SetPause(true);
		
		stopBattle = false;
	
		UnitManager.Instance.DestroyAll();
		BulletManager.Instance.DestroyAll();
		
		CombatTextManager.Instance.DestroyAll();
		
		SetCurrentGameType(eGameType.Stage);
		
		bgCurrent.sprite = GetSprite(string.Format("bg{0}", curBgIndex + 1));
		
		eBGTheme theme = (eBGTheme)curBgIndex;
		ActiveRandomEnv(theme);
		
		RestartStage();
		
		MainMenu.Instance.SetEnable(true);
		MainMenu.Instance.ShowMenu(eMainManu.PvP, false);
		
		PvPUI.Instance.ShowTab(1);
		
		fade.DoFadeIn(this);
		
		UIManager.Instance.pvpInfoUI.Hide();
		UIManager.Instance.ShowTopRightMenu(true);
		
		SetPause(false);

		yield return null;
	}

	/// <summary>
	/// Same entry pattern as StartPvP but without an opponent record; coStartTestMatch runs when
	/// the fade-out completes.
	/// </summary>
	public void StartTestMatch() {
		SetPause(true);
		
		StopAllCoroutines();
		CancelInvoke ();
		
		UnitManager.Instance.StopProcess(false);
	
		SetCurrentGameType (eGameType.TestMatch);
		
		fade.Stop();
		
		stopBattle = true;
		finishedBattle = false;
		
		UnitManager.Instance.DestroyAll();
		BulletManager.Instance.DestroyAll();
		CombatTextManager.Instance.DestroyAll();
		
		fade.InitFade(eFadeType.FadeOut, eFadeEffectType.Mesh);
		fade.DoFadeOut(this, false);
		
		sumtimeForBattle = 0;
	}
	
	private IEnumerator coStartTestMatch() {
		UIManager.Instance.ShowTopRightMenu(false);
		
		bg.transform.position = orgBGPos;
		
		UIManager.Instance.pvpInfoUI.Show();

		bgCurrent.sprite = GetSprite("pvpbg1");
		
		ActiveRandomEnv(eBGTheme.RockArea);

		stage.text = "Test Match";
		
		yield return null;

		UnitManager.Instance.CreateHero (eUnitTeam.Ally);
		UnitManager.Instance.CreateHero (eUnitTeam.Enemy);

		fade.DoFadeIn(this);
		
		MainMenu.Instance.ShowMenu(eMainManu.Hero, false);
		MainMenu.Instance.SetEnable(false);
		DPSManager.Instance.DoClear(eGameType.PvP);
		HeroUI.Instance.ShowMenu (eHeroMenu.DPS, 1);
		
		sumtimeForBattle = 0;
		
		yield return null;
		
		SetPause(false);
	}
	
	/// <summary>
	/// Shows the result with ePvPType.Max as the type; nothing is reported or counted.
	/// </summary>
	public void FinishTestMatch(eBattleResult battleResult) {
		stopBattle = true;
		finishedBattle = true;
		
		SetPause(true);
		
		PvPUI.Instance.pvp.SetButtonEnable(true);
		
		UIManager.Instance.pvpInfoUI.ShowResult(ePvPType.Max, battleResult);
	}
	
	public void DoFinishTestMatch() {
		fade.DoFadeOut(this, false);
	}
	
	private IEnumerator coFinishTestMatch() {
		SetPause(true);
		
		stopBattle = false;
	
		UnitManager.Instance.DestroyAll();
		BulletManager.Instance.DestroyAll();
		
		CombatTextManager.Instance.DestroyAll();
		
		SetCurrentGameType(eGameType.Stage);
		
		bgCurrent.sprite = GetSprite(string.Format("bg{0}", curBgIndex + 1));

		eBGTheme theme = (eBGTheme)curBgIndex;
		ActiveRandomEnv(theme);
		
		RestartStage();
		
		MainMenu.Instance.SetEnable(true);
		MainMenu.Instance.ShowMenu(eMainManu.PvP, false);
		
		PvPUI.Instance.ShowTab(1);
		
		fade.DoFadeIn(this);
		
		UIManager.Instance.pvpInfoUI.Hide();
		UIManager.Instance.ShowTopRightMenu(true);
		
		SetPause(false);

		yield return null;
	}
	
	public float GameSumTimeForBattle() {
		return sumtimeForBattle;
	}
	
	/// <summary>
	/// Stores the dungeon and level for coStartDungeon and FinishDungeon, then clears the field and
	/// fades out.
	/// </summary>
	public void StartDungeon(DungeonInfo dungeon, int level) {
		SetPause(true);
		
		this.dungeon = dungeon;
		this.dungeonLevel = level;
		
		StopAllCoroutines();
		CancelInvoke ();
		
		UnitManager.Instance.StopProcess(false);
	
		SetCurrentGameType (eGameType.Dungeon);
		
		fade.Stop();
		
		stopBattle = true;
		finishedBattle = false;
		UnitManager.Instance.DestroyAll();
		BulletManager.Instance.DestroyAll();
		CombatTextManager.Instance.DestroyAll();
		
		fade.InitFade(eFadeType.FadeOut, eFadeEffectType.Mesh);
		fade.DoFadeOut(this, false);
	}
	
	/// <summary>
	/// The dungeon type picks the background and environment set; a ticket is spent after the
	/// fade-in, and a forced save runs on roughly one start in three.
	/// </summary>
	private IEnumerator coStartDungeon() {
		UIManager.Instance.ShowTopRightMenu(false);
		
		bg.transform.position = orgBGPos;
		
		DPSManager.Instance.DoClear(eGameType.Dungeon);
		MainMenu.Instance.ShowMenu(eMainManu.Hero, false);
		MainMenu.Instance.SetEnable(false);
		HeroUI.Instance.ShowMenu (eHeroMenu.DPS, 2);
	
		switch (dungeon.dungeonType)
		{
			case eDungeonType.Swamp:
				bgCurrent.sprite = GetSprite("dungeonbg1");
				ActiveRandomEnv(eBGTheme.Swamp);
				break;
			case eDungeonType.DragonLair:
				bgCurrent.sprite = GetSprite("dungeonbg2");
				ActiveRandomEnv(eBGTheme.RockArea);
				break;
			case eDungeonType.Hell:
				bgCurrent.sprite = GetSprite("dungeonbg3");
				ActiveRandomEnv(eBGTheme.RockArea);
				break;
		}

		stage.text = "DUNGEON";
		
		yield return null;
		
		UnitManager.Instance.CreateHero (eUnitTeam.Ally);
		UnitManager.Instance.CreateBoss ();
	
		fade.DoFadeIn(this);
		
		sumtimeForBattle = 0;
		
		yield return null;
		
		SetPause(false);

		DataManager.Instance.UpdateAsset(Sysanex.eAssetType.DungeonTicket, -1);

		if(UnityEngine.Random.Range(0, 3) == 0) {
			DataManager.Instance.ForceSaveData(true, false, true);
		}
	}
	
	/// <summary>
	/// A win raises the dungeon's clear level and mails the drops: one B-quality item always, then
	/// A and S items each on a roll. A drop rate of 0.05 becomes 50, which passes for rolls 0..50
	/// of 0..999.
	/// </summary>
	public void FinishDungeon(Sysanex.eBattleResult battleResult) {
		PvPUI.Instance.pvp.SetButtonEnable(true);
		
		this.battleResult = battleResult;
		
		finishedBattle = true;
		stopBattle = true;
		
		UnitManager.Instance.DestroyAll();
		BulletManager.Instance.DestroyAll();
		CombatTextManager.Instance.DestroyAll();
		
		if (battleResult == eBattleResult.Win) {
			DataManager.Instance.IncreaseArchivementCount(eArchivementID.ClearDungeon, 1);
			
			dungeon.IncreaseClearLevel(dungeonLevel);
			
			rewardItemlist.Clear();
			
			ItemInfo item = dungeon.GetDropItem(eItemQuality.B);
			int amount = dungeon.GetDropCount (eItemQuality.B, dungeonLevel);
			rewardItemlist.Add (new AssetInfoClass() { assetType = eAssetType.Item, itemID = item.itemID, itemQuility = item.itemQuality, amount = amount });
			
			int probability = Mathf.FloorToInt (dungeon.GetDropRate (eItemQuality.A, dungeonLevel) * 1000);
			if (UnityEngine.Random.Range (0, 1000) <= probability) {
				item = dungeon.GetDropItem(eItemQuality.A);
				amount = dungeon.GetDropCount (eItemQuality.A, dungeonLevel);
				rewardItemlist.Add (new AssetInfoClass() { assetType = eAssetType.Item, itemID = item.itemID, itemQuility = item.itemQuality, amount = amount });
			}
			
			probability = Mathf.FloorToInt (dungeon.GetDropRate (eItemQuality.S, dungeonLevel) * 1000);
			if (UnityEngine.Random.Range (0, 1000) <= probability) {
				item = dungeon.GetDropItem(eItemQuality.S);
				amount = dungeon.GetDropCount (eItemQuality.S, dungeonLevel);
				rewardItemlist.Add (new AssetInfoClass() { assetType = eAssetType.Item, itemID = item.itemID, itemQuility = item.itemQuality, amount = amount });
			}
			
			MailInfo mailInfo = new MailInfo();
			mailInfo.title = Locale.Text ("던전 클리어 보상");
			mailInfo.assetList.AddRange (rewardItemlist.ToArray());
			DataManager.Instance.userData.AddMail(mailInfo, 7);
		}
		
		if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.DungeonClear && battleResult == eBattleResult.Win) {
			SelectArrow.Instance.DoHide();
			MissionManager.Instance.SetCompleteCurrentMission (true);
		}
		
		// Shown for wins and losses alike; on a loss the list holds whatever the last fill left in
		// it.
		UIManager.Instance.dungeonInfoUI.Show(battleResult, rewardItemlist);
	}
	
	public void DoFinishDungeon() {
		fade.DoFadeOut(this, false);
	}
	
	/// <summary>
	/// Returns to the stage loop; unpause happens before the fade-in starts.
	/// </summary>
	private IEnumerator coFinishDungeon() {
		stopBattle = false;
	
		SetCurrentGameType(eGameType.Stage);
		
		bgCurrent.sprite = GetSprite(string.Format("bg{0}", curBgIndex + 1));
		
		eBGTheme theme = (eBGTheme)curBgIndex;
		ActiveRandomEnv(theme);
		
		RestartStage();

		MainMenu.Instance.SetEnable(true);
		MainMenu.Instance.ShowMenu(eMainManu.PvP, false);

		UIManager.Instance.ShowTopRightMenu(true);
		
		SetPause(false);
		
		fade.DoFadeIn(this);
		
		yield return null;
	}
	
	/// <summary>
	/// Clears the field, fades out, and resets the infinity floor to 1 and its background index to
	/// 0 for coStartInfinityDungeon.
	/// </summary>
	public void StartInfinityDungeon() {
		SetPause(true);
		
		StopAllCoroutines();
		CancelInvoke ();
		
		UnitManager.Instance.StopProcess(false);
	
		SetCurrentGameType (eGameType.InfinityDungeon);
		
		fade.Stop();
		
		stopBattle = true;
		finishedBattle = false;
		UnitManager.Instance.DestroyAll();
		BulletManager.Instance.DestroyAll();
		CombatTextManager.Instance.DestroyAll();
		
		fade.InitFade(eFadeType.FadeOut, eFadeEffectType.Mesh);
		fade.DoFadeOut(this, false);
		
		curInfinityBgIndex = 0;
		currentInfinityStage = 1;
	}
	
	/// <summary>
	/// Builds floor 1: first background, full unit build, then the potion buffs 0.2 s later and a
	/// zeroed reward counter; the daily entry date is stored and a forced save runs on roughly one
	/// start in three.
	/// </summary>
	private IEnumerator coStartInfinityDungeon() {
		UIManager.Instance.ShowTopRightMenu(false);
		
		bg.transform.position = orgBGPos;
		
		DPSManager.Instance.DoClear(eGameType.Dungeon);
		MainMenu.Instance.ShowMenu(eMainManu.Hero, false);
		MainMenu.Instance.SetEnable(false);
		HeroUI.Instance.ShowMenu (eHeroMenu.DPS, 2);

		ChangeInfinityDungeonBG(0);
		stage.text = string.Format("DUNGEON 1");

		yield return null;
		
		ContinueInfinityDungeon(true);
		
		fade.DoFadeIn(this);
		
		sumtimeForBattle = 0;
		
		yield return null;
		
		SetPause(false);

		Invoke ("ShowInfinityDungeonPotionBuff", 0.2f);
		
		infinityDungeonReward.SetActive (true);
		infinityDungeonRewardAmount.text = "0";

		DataManager.Instance.userData.userSaveData.dailyInfinityDungeonDate = Util.NowOnTime(1);
		
		if (UnityEngine.Random.Range (0, 3) == 0) {
			DataManager.Instance.ForceSaveData(true, false, true);
		}
	}
	
	/// <summary>
	/// A win moves to the next floor after 2/gameSpeed seconds. A loss ends the run and mails gold
	/// for the floors already cleared; with none cleared the reward is 0 and the result shows as a
	/// loss.
	/// </summary>
	public void FinishInfinityDungeon(Sysanex.eBattleResult battleResult) {
		this.battleResult = battleResult;
		
		if (battleResult == Sysanex.eBattleResult.Win) {
			Invoke ("SetNextInfinityDungeonStage", GetTime(2f));
		}
		else {
			PvPUI.Instance.pvp.SetButtonEnable(true);
			this.battleResult = battleResult;
			
			finishedBattle = true;
			stopBattle = true;
			
			UnitManager.Instance.DestroyAll();
			BulletManager.Instance.DestroyAll();
			CombatTextManager.Instance.DestroyAll();
			
			rewardItemlist.Clear();
			long gold = GetInfinityDungeonRewardAmount (currentInfinityStage - 1);
			
			if (gold > 0) {
				rewardItemlist.Add (new AssetInfoClass() { assetType = eAssetType.Gold, amount = gold });
				
				MailInfo mailInfo = new MailInfo();
				mailInfo.title = Locale.Text ("던전 클리어 보상");
				mailInfo.assetList.AddRange (rewardItemlist.ToArray());
				DataManager.Instance.userData.AddMail(mailInfo, 7);
				
				UIManager.Instance.dungeonInfoUI.Show(eBattleResult.Win, rewardItemlist);
			}
			else {
				UIManager.Instance.dungeonInfoUI.Show(eBattleResult.Lose, rewardItemlist);
			}
		}
	}
	
	/// <summary>
	/// Computed from currentInfinityStage: n = floor - 1, reward = (55000 + round(min(n,30)^1.5) *
	/// 500) * n. Floor 5: n = 4, 4^1.5 = 8, (55000 + 4000) * 4 = 236000.
	/// </summary>
	private long GetInfinityDungeonRewardAmount(int clearedStage) {
		return (55000 + Mathf.RoundToInt(Mathf.Pow (Mathf.Clamp (currentInfinityStage - 1, 0, 30), 1.5f)) * 500) * (currentInfinityStage - 1);
	}
	
	/// <summary>
	/// The stage number is advanced before the counter coroutine starts, because that coroutine
	/// reads the new floor synchronously before its first yield.
	/// </summary>
	void SetNextInfinityDungeonStage() {
		stopBattle = true;
		BulletManager.Instance.DestroyGroundEffect();
		
		ChangeInfinityDungeonBG (curInfinityBgIndex + 1);
		SetCurrentStage (currentInfinityStage + 1);
		
		StartCoroutine (coUpdateInfinityDungeonRewardAmount());
		
		ContinueInfinityDungeon();
	}
	
	/// <summary>
	/// Counts the label up from its current value, parsed with commas removed, to the new total
	/// over 1 second along curve; the exact total is written at the end so rounding from the curve
	/// does not stay on screen.
	/// </summary>
	IEnumerator coUpdateInfinityDungeonRewardAmount() {
		long prevAmount = long.Parse (infinityDungeonRewardAmount.text.Replace (",", string.Empty));
		long amount = GetInfinityDungeonRewardAmount (currentInfinityStage - 1);
		long diff = amount - prevAmount;
		
		float aniTime = 1f;
		float sumTime = 0;
		
		while (true) {
			float v = curve.Evaluate (sumTime / aniTime);
			infinityDungeonRewardAmount.text = (prevAmount + Mathf.RoundToInt (diff * v)).ToNumberFormat();
			
			yield return null;
			sumTime += Time.deltaTime;
			
			if (sumTime >= aniTime) {
				break;
			}
		}
		
		infinityDungeonRewardAmount.text = amount.ToNumberFormat();
	}
	
	/// <summary>
	/// Same shape as StartStage for infinity floors: drops Invokes, stops the unit process and
	/// fade, then rebuilds.
	/// </summary>
	public void ContinueInfinityDungeon(bool createAllUnit=false) {
		CancelInvoke();
		StopStartCoroutine();
		
		UnitManager.Instance.StopProcess();
		fade.Stop();
		
		StartCoroutine(coStartInfinityDungeon(createAllUnit));
	}
	
	/// <summary>
	/// Hides the reward counter and removes the potion buff icons before fading out to
	/// coFinishInfinityDungeon.
	/// </summary>
	public void DoFinishInfinityDungeon() {
		fade.DoFadeOut(this, false);
		
		infinityDungeonReward.SetActive (false);
		
		Util.DestroyChild (potionBuffGrid.gameObject);
	}
	
	/// <summary>
	/// ChangeBG with the unchanged index slides and then restores the stage background set and its
	/// environment.
	/// </summary>
	private IEnumerator coFinishInfinityDungeon() {

		stopBattle = false;
	
		SetCurrentGameType(eGameType.Stage);
		
		ChangeBG(curBgIndex);
		
		RestartStage();
		
		MainMenu.Instance.SetEnable(true);
		MainMenu.Instance.ShowMenu(eMainManu.WorldMap, false);
		
		UIManager.Instance.ShowTopRightMenu(true);
		
		SetPause(false);
		
		fade.DoFadeIn(this);
		
		yield return null;
	}
	
	/// <summary>
	/// Stores the target world-map unit for the start and finish coroutines and clears old potion
	/// buff icons before fading out.
	/// </summary>
	public void StartWorldMapDungeon(WorldMapUnit enemy) {
		SetPause(true);
		
		worldMapDungeon = enemy;
		
		StopAllCoroutines();
		CancelInvoke ();
		
		UnitManager.Instance.StopProcess(false);
	
		SetCurrentGameType (eGameType.WorldMapDungeon);
		
		fade.Stop();
		
		stopBattle = true;
		finishedBattle = false;
		
		Util.DestroyChild (potionBuffGrid.gameObject);
		
		UnitManager.Instance.DestroyAll();
		BulletManager.Instance.DestroyAll();
		CombatTextManager.Instance.DestroyAll();
		
		fade.InitFade(eFadeType.FadeOut, eFadeEffectType.Mesh);
		fade.DoFadeOut(this, false);
	}
	
	/// <summary>
	/// Dungeon levels under 7 use the first world-map background, higher ones the second; a ticket
	/// is spent and saved before unpausing.
	/// </summary>
	private IEnumerator coStartWorldMapDungeon() {
		UIManager.Instance.SetEnvironmentToWorldMapDungeon();
		UIManager.Instance.ShowTopRightMenu(false);
		
		bg.transform.position = orgBGPos;
		
		DPSManager.Instance.DoClear(eGameType.Dungeon);
		MainMenu.Instance.ShowMenu(eMainManu.Hero, false);
		MainMenu.Instance.SetEnable(false);
		HeroUI.Instance.ShowMenu (eHeroMenu.DPS, 2);
	
		if (worldMapDungeon.GetDungeonInfo().level < 7) {
			bgCurrent.sprite = GetSprite("worldmapbg1");
		}
		else if (worldMapDungeon.GetDungeonInfo().level >= 7) {
			bgCurrent.sprite = GetSprite("worldmapbg2");
		}
		
		ActiveRandomEnv(eBGTheme.Swamp);
		stage.text = "WORLDMAP DUNGEON";
		
		yield return null;
		
		UnitManager.Instance.CreateWorldMapHero (worldMapDungeon.GetFriendUserDataList());
		UnitManager.Instance.CreateWorldMapDungeonBoss();
	
		fade.DoFadeIn(this);
		
		sumtimeForBattle = 0;
		
		yield return null;

		DataManager.Instance.UpdateAsset(Sysanex.eAssetType.DungeonTicket, -1);
		DataManager.Instance.ForceSaveData();
		
		SetPause(false);
		
		Invoke ("ShowDungeonPotionBuff", 0.2f);
	}
	
	private void ShowDungeonPotionBuff() {
		ShowPotionBuff (worldMapDungeonWindow.SelectPotionItems);
	}
	
	private void ShowInfinityDungeonPotionBuff() {
		ShowPotionBuff (worldMapInfinityDungeonWindow.SelectPotionItems);
	}
	
	/// <summary>
	/// Adds one PotionBuffItem under the grid for each non-empty slot, then repositions the grid.
	/// </summary>
	private void ShowPotionBuff(SelectPotionItem[] portionItemList) {
		for (int i=0; i<portionItemList.Length; i++) {
			if (portionItemList[i].IsEmpty()) {
				continue;
			}
			
			GameObject go = Util.CreateGameObject (eGamePrefabType.UI, "PotionBuffItem");
			go.transform.SetParent (potionBuffGrid.transform);
			go.transform.localScale = new Vector3 (1, 1, 1);
			go.transform.localPosition = Vector3.zero;
			
			PotionBuffItem item = go.GetComponent<PotionBuffItem>();
			item.Init (portionItemList[i].GetItem());
		}
		
		potionBuffGrid.Reposition();
	}
	
	/// <summary>
	/// Rolls drops on a win. The reward list must hold at least one entry, since its last entry is
	/// taken aside before the rest are shuffled.
	/// </summary>
	public void FinishWorldMapDungeon(eBattleResult battleResult) {
		PvPUI.Instance.pvp.SetButtonEnable(true);
		
		this.battleResult = battleResult;
		
		finishedBattle = true;
		stopBattle = true;
		
		UnitManager.Instance.DestroyAll();
		BulletManager.Instance.DestroyAll();
		CombatTextManager.Instance.DestroyAll();
		
		rewardItemlist.Clear();
		
		if (battleResult == eBattleResult.Win) {
			worldMapDungeon.GetDungeonInfo().SetCleared();
		
			List<WorldMapDungeonRewardInfo> tempList = new List<WorldMapDungeonRewardInfo>();
			tempList.AddRange (worldMapDungeon.GetDungeonInfo().worldMapDungeonRewardList);
			tempList.RemoveAt (tempList.Count - 1);

			// Swaps each position with a random one at or after it, which shuffles every entry
			// except the one set aside.
			for (int index=0; index<tempList.Count; index++) {
				var temp = tempList[index];
				var rand = UnityEngine.Random.Range (index, tempList.Count);
				tempList[index] = tempList[rand];
				tempList[rand] = temp;
			}
			
			// The set-aside entry goes back at the end, so it is considered last.
			tempList.Add (worldMapDungeon.GetDungeonInfo().worldMapDungeonRewardList[worldMapDungeon.GetDungeonInfo().worldMapDungeonRewardList.Count - 1]);
			
			for (int j=0; j<tempList.Count; j++) {
				WorldMapDungeonRewardInfo reward = tempList[j];
				
				// First pass: entries with dropRate below 1 only. A roll of 0..100 passes when it
				// is at most ceil(dropRate*100 + bonus), e.g. 0.25 with bonus 5 passes 31 of 101
				// rolls. The pass stops at the first success, so it adds at most one item.
				if (reward.dropRate >= 1) {
					continue;
				}
				
				if (UnityEngine.Random.Range (0, 101) <= Mathf.CeilToInt((reward.dropRate * 100) + Singleton<DataManager>.Instance.userData.GetAddWorldDungeonDropRate())) {
					rewardItemlist.Add (new AssetInfoClass() { assetType = reward.asset.assetType, itemID = reward.asset.itemID, itemQuility = reward.asset.itemQuility, amount = UnityEngine.Random.Range (reward.minDropCount, reward.maxDropCount + 1) });
					
					if (rewardItemlist.Count >= 1) {
						break;
					}
				}
			}
			
			// Second pass: entries with dropRate of 1 or more, each rolled on its own. Amounts are
			// drawn from min to max inclusive.
			for (int j=0; j<tempList.Count; j++) {
				WorldMapDungeonRewardInfo reward = tempList[j];
				
				if (reward.dropRate < 1) {
					continue;
				}
				
				if (UnityEngine.Random.Range (0, 101) <= Mathf.CeilToInt((reward.dropRate * 100) + Singleton<DataManager>.Instance.userData.GetAddWorldDungeonDropRate())) {
					rewardItemlist.Add (new AssetInfoClass() { assetType = reward.asset.assetType, itemID = reward.asset.itemID, itemQuility = reward.asset.itemQuility, amount = UnityEngine.Random.Range (reward.minDropCount, reward.maxDropCount + 1) });
				}
			}

			MailInfo mailInfo = new MailInfo();
			mailInfo.title = Locale.Text ("던전 클리어 보상");
			mailInfo.assetList.AddRange (rewardItemlist.ToArray());
			DataManager.Instance.userData.AddMail(mailInfo, 7);
			
			DataManager.Instance.ForceSaveData();

			RequestSendEventInfo request = new RequestSendEventInfo();
			request.userID = DataManager.Instance.GetUserID();
			request.eventType = eEventType.WorldMapDungeon;
			request.eventValue = worldMapDungeon.GetDungeonInfo().level;
			request.addData = worldMapDungeon.GetTeamMemberNickname();
			WWWManager.Instance.CallServerAPI (this, eServerAPIType.SendEventInfo, request.ToJson());
		}
		
		UIManager.Instance.dungeonInfoUI.Show(battleResult, rewardItemlist);
	}
	
	/// <summary>
	/// Clears potion icons and the world-map environment before fading out to
	/// coFinishWorldMapDungeon.
	/// </summary>
	public void DoFinishWorldMapDungeon() {
		fade.DoFadeOut(this, false);
		Util.DestroyChild (potionBuffGrid.gameObject);
		
		UIManager.Instance.ResetEnvironment();
	}
	
	private IEnumerator coFinishWorldMapDungeon() {
		stopBattle = false;
	
		SetCurrentGameType(eGameType.Stage);
		
		bgCurrent.sprite = GetSprite(string.Format("bg{0}", curBgIndex + 1));
		
		eBGTheme theme = (eBGTheme)curBgIndex;
		ActiveRandomEnv(theme);
		
		RestartStage();
		
		MainMenu.Instance.SetEnable(true);
		MainMenu.Instance.ShowMenu(eMainManu.WorldMap, false);
		
		UIManager.Instance.ShowTopRightMenu(true);
		
		SetPause(false);
		
		fade.DoFadeIn(this);
		
		yield return null;
	}
	
	/// <summary>
	/// Maps the guild battle type to its game type so FinishBattle and OnComplete dispatch to the
	/// guild handlers, then clears the field and fades out.
	/// </summary>
	public void StartGuildBattle(eGuildBattleType battleType) {
		guildBattleType = battleType;
		
		SetPause(true);
		
		StopAllCoroutines();
		CancelInvoke ();
		
		UnitManager.Instance.StopProcess(false);
	
		if (battleType == eGuildBattleType.RepresentativeHero) {
			SetCurrentGameType (eGameType.GuildHeadHeroBattle);	
		}
		
		else if (battleType == eGuildBattleType.Elite) {
			SetCurrentGameType (eGameType.GuildEliteBattle);	
		}
		
		fade.Stop();
		
		stopBattle = true;
		finishedBattle = false;
		
		UnitManager.Instance.DestroyAll();
		BulletManager.Instance.DestroyAll();
		CombatTextManager.Instance.DestroyAll();
		
		UIManager.Instance.pvpInfoUI.Show();
		
		fade.InitFade(eFadeType.FadeOut, eFadeEffectType.Mesh);
		fade.DoFadeOut(this, false);
	}
	
	/// <summary>
	/// Representative-hero battles use one of two backgrounds at random and elite battles a third;
	/// both teams come from the guild battle menu lists and the player's own hero is selected in
	/// the hero UI.
	/// </summary>
	private IEnumerator coStartGuildBattle() {
		UIManager.Instance.SetEnvironmentToGuildBattle();
		UIManager.Instance.ShowTopRightMenu(false);
		bg.transform.position = orgBGPos;

		if (guildBattleType == eGuildBattleType.RepresentativeHero) {
			DPSManager.Instance.DoClear(eGameType.GuildHeadHeroBattle);	
		}
		
		else if (guildBattleType == eGuildBattleType.Elite) {
			DPSManager.Instance.DoClear(eGameType.PvP);	
		}
		
		MainMenu.Instance.ShowMenu(eMainManu.Hero, false);
		MainMenu.Instance.SetEnable(false);
	
		if (currentGameType == eGameType.GuildHeadHeroBattle) {
			if (UnityEngine.Random.Range (0, 2) == 0) {
				bgCurrent.sprite = GetSprite("guild_pvp01");
			}
			else {
				bgCurrent.sprite = GetSprite("guild_pvp02");
			}
		}
		else {
			bgCurrent.sprite = GetSprite("guild_pvp03");
		}

		stage.text = "Guild Battle";
		
		yield return null;

		if (guildBattleType == eGuildBattleType.RepresentativeHero) {
			UnitManager.Instance.CreateGuildBattleRepHero (WorldMapGuild.Instance.guildMenuBattle.GetAllyList(guildBattleType), eUnitTeam.Ally);
			HeroUI.Instance.dpsUI.UpdateGuildAllyList();
			UnitManager.Instance.CreateGuildBattleRepHero (WorldMapGuild.Instance.guildMenuBattle.GetEnemyList(guildBattleType), eUnitTeam.Enemy);
			
			HeroUI.Instance.ShowMenu (eHeroMenu.DPS, 3);
		}
		
		else if (guildBattleType == eGuildBattleType.Elite) {
			UnitManager.Instance.CreateGuildBattleEliteHero (WorldMapGuild.Instance.guildMenuBattle.GetAllyList(guildBattleType), eUnitTeam.Ally);
			UnitManager.Instance.CreateGuildBattleEliteHero (WorldMapGuild.Instance.guildMenuBattle.GetEnemyList(guildBattleType), eUnitTeam.Enemy);
			
			HeroUI.Instance.ShowMenu (eHeroMenu.DPS, 1);
		}
		
		HeroUI.Instance.SetSelect(UnitManager.Instance.GetMineHero(), false, true);
		
		fade.DoFadeIn(this);
		
		sumtimeForBattle = 0;
		
		yield return null;
		
		SetPause(false);
	}
	
	/// <summary>
	/// Re-enables the guild battle menu and, on a win, reports the guild and battle numbers to the
	/// server before clearing the field.
	/// </summary>
	public void FinishGuildBattle(Sysanex.eBattleResult battleResult) {
		WorldMapGuild.Instance.guildMenuBattle.SetEnable(true);
		
		this.battleResult = battleResult;
		
		finishedBattle = true;
		stopBattle = true;
		
		if (battleResult == Sysanex.eBattleResult.Win) {
			RequestSendGuildBattleWinClass request = new RequestSendGuildBattleWinClass();
			request.guildNo = DataManager.Instance.userData.userGuildData.guildInfo.guildNo;
			request.pvpNo = WorldMapGuild.Instance.guildMenuBattle.GetBattleData(guildBattleType).pvpNo;
			WWWManager.Instance.CallServerAPI (this, eServerAPIType.SendGuildBattleWin, request.ToJson());
		}
		
		UnitManager.Instance.DestroyAll();
		BulletManager.Instance.DestroyAll();
		CombatTextManager.Instance.DestroyAll();
		
		UIManager.Instance.pvpInfoUI.ShowResult(battleResult);
	}
	
	public void DoFinishGuildBattle() {
		fade.DoFadeOut(this, false);
		Util.DestroyChild (potionBuffGrid.gameObject);
		UIManager.Instance.ResetEnvironment();
	}
	
	/// <summary>
	/// Besides restoring the stage loop, reopens the world map on the guild view.
	/// </summary>
	private IEnumerator coFinishGuildBattle() {
		stopBattle = false;
	
		SetCurrentGameType(eGameType.Stage);
		
		bgCurrent.sprite = GetSprite(string.Format("bg{0}", curBgIndex + 1));
		
		eBGTheme theme = (eBGTheme)curBgIndex;
		ActiveRandomEnv(theme);
		
		RestartStage();
		
		MainMenu.Instance.SetEnable(true);
		
		MainMenu.Instance.ShowMenu(eMainManu.WorldMap, false);
		WorldMap.Instance.EnterGuild (3);
		
		UIManager.Instance.ShowTopRightMenu(true);
		
		SetPause(false);
		
		fade.DoFadeIn(this);
		
		yield return null;
	}

	/// <summary>
	/// Heals surviving heroes, slides to the next background and advances by 1 plus any StageJump
	/// artifact value, as long as that stays within real cleared max + 1. Stage 50, value 2, real
	/// max 51: 50 + 3 = 53 exceeds 52, so only 1 is added and stage 51 starts.
	/// </summary>
	private void SetNextStage() {
		UnitManager.Instance.DoHealAliveHero ();
		
		stopBattle = true;
		BulletManager.Instance.DestroyGroundEffect();
		
		ChangeBG (curBgIndex + 1);
		int increaseStage = 1;
		float value = DataManager.Instance.userData.userArtifactData.GetAbilityValue (eArtifactAbilityType.StageJump);
		
		if (value > 0) {
			increaseStage += Convert.ToInt32 (value);
		}
		
		if (currentStage + increaseStage > DataManager.Instance.userData.GetClearedRealMaxStageLevel() + 1) {
			increaseStage = 1;
		}
		
		SetCurrentStage (currentStage + increaseStage);
		StartStage();
	}
	
	/// <summary>
	/// Slides the background back and drops 4 stages (clamped to 1 by SetCurrentStage, so stage 3
	/// goes to 1), rebuilding all units.
	/// </summary>
	void SetPrevStage() {
		BulletManager.Instance.DestroyAll();
		
		ChangeBG(curBgIndex - 1, false);
		SetCurrentStage(currentStage - 4);
		StartStage(true);
	}
	
	public bool IsFinishedBattle() {
		return finishedBattle;
	}
	
	public void OnClick_ChangeBG () {
		ChangeBG (curBgIndex + 1);
	}
	
	public void ChangeBG(int curBgIndex, bool next = true) {
		StartCoroutine(coChangeBG (curBgIndex, next));
	}
	
	/// <summary>
	/// Slides bg to x = -7.55 (forward) or +7.55 (back) over 1/gameSpeed seconds (0.667 s at 1.5),
	/// then swaps sprites and snaps bg back so the new current image sits where the neighbour was.
	/// Battle stays stopped until another 1/gameSpeed seconds pass.
	/// </summary>
	private IEnumerator coChangeBG(int curBgIndex, bool next) {
		float goalXPos = -7.55f;
		
		if (next == false) {
			goalXPos = 7.55f;
		}
		
		float aniTime = 1f / GetGameSpeed();
		float sumTime = 0f;
		
		while (true) {	
			sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0, aniTime);
			float v = curve.Evaluate(sumTime / aniTime);
			
			Vector3 pos = bg.transform.position;
			pos.x = goalXPos * v;
			bg.transform.position = pos;
			
			yield return null;
			
			if (sumTime == aniTime) {
				break;
			}
		}

		// Wraps an index one past either end: 7 becomes 0 and -1 becomes 6; neighbours wrap the
		// same way, so current 6 gets next 0 and current 0 gets previous 6.
		if (curBgIndex == TOTAL_STAGE_BG_COUNT) {
			curBgIndex = 0;
		}
		else if (curBgIndex < 0) {
			curBgIndex = TOTAL_STAGE_BG_COUNT - 1;
		}
		
		int nextBgIndex = curBgIndex + 1;
		if (nextBgIndex == TOTAL_STAGE_BG_COUNT) {
			nextBgIndex = 0;
		}
		else if (nextBgIndex < 0) {
			nextBgIndex = TOTAL_STAGE_BG_COUNT - 1;
		}
		
		int prevBgIndex = curBgIndex - 1; 
		if (prevBgIndex == TOTAL_STAGE_BG_COUNT) {
			prevBgIndex = 0;
		}
		else if (prevBgIndex < 0) {
			prevBgIndex = TOTAL_STAGE_BG_COUNT - 1;
		}
		
		this.curBgIndex = curBgIndex;

		// Sprite names are 1-based, so index 0 loads bg1.
		bgCurrent.sprite = GetSprite(string.Format("bg{0}", curBgIndex + 1));
		bgRight.sprite = GetSprite(string.Format("bg{0}", nextBgIndex + 1));
		bgLeft.sprite = GetSprite(string.Format("bg{0}", prevBgIndex + 1));

		bg.transform.position = orgBGPos;


		eBGTheme theme = (eBGTheme)curBgIndex;
		ActiveRandomEnv(theme);
		
		yield return new WaitForSeconds(1f / GetGameSpeed());
		stopBattle = false;
	}
	
	public void ChangeInfinityDungeonBG(int curBgIndex, bool next = true) {
		StartCoroutine(coChangeInfinityDungeonBG (curBgIndex, next));
	}
	
	/// <summary>
	/// Same slide and wrap as coChangeBG over the 14 infinity backgrounds, e.g. index 14 becomes 0
	/// and -1 becomes 13.
	/// </summary>
	private IEnumerator coChangeInfinityDungeonBG(int curBgIndex, bool next) {
		float goalXPos = -7.55f;
		
		if (next == false) {
			goalXPos = 7.55f;
		}
		
		float aniTime = 1f / GetGameSpeed();
		float sumTime = 0f;
		
		while (true) {	
			sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0, aniTime);
			float v = curve.Evaluate(sumTime / aniTime);
			
			Vector3 pos = bg.transform.position;
			pos.x = goalXPos * v;
			bg.transform.position = pos;
			
			yield return null;
			
			if (sumTime == aniTime) {
				break;
			}
		}

		if (curBgIndex == TOTAL_INFINITY_DUNGEON_BG_COUNT) {
			curBgIndex = 0;
		}
		else if (curBgIndex < 0) {
			curBgIndex = TOTAL_INFINITY_DUNGEON_BG_COUNT - 1;
		}
		
		int nextBgIndex = curBgIndex + 1;
		if (nextBgIndex == TOTAL_INFINITY_DUNGEON_BG_COUNT) {
			nextBgIndex = 0;
		}
		else if (nextBgIndex < 0) {
			nextBgIndex = TOTAL_INFINITY_DUNGEON_BG_COUNT - 1;
		}
		
		int prevBgIndex = curBgIndex - 1; 
		if (prevBgIndex == TOTAL_INFINITY_DUNGEON_BG_COUNT) {
			prevBgIndex = 0;
		}
		else if (prevBgIndex < 0) {
			prevBgIndex = TOTAL_INFINITY_DUNGEON_BG_COUNT - 1;
		}
		
		this.curInfinityBgIndex = curBgIndex;

		bgCurrent.sprite = GetSprite(string.Format("infinitydungeonbg{0}", curInfinityBgIndex + 1));
		bgRight.sprite = GetSprite(string.Format("infinitydungeonbg{0}", nextBgIndex + 1));
		bgLeft.sprite = GetSprite(string.Format("infinitydungeonbg{0}", prevBgIndex + 1));

		bg.transform.position = orgBGPos;


		eBGTheme theme = (eBGTheme)curBgIndex;
		ActiveRandomEnv(theme);
		
		yield return new WaitForSeconds(1f / GetGameSpeed());
		stopBattle = false;
	}
	
	/// <summary>
	/// The name must be one of the names loaded in coInit; for an unknown name IndexOf returns -1
	/// and the array read throws.
	/// </summary>
	private Sprite GetSprite(string name) {
		Sprite tex = textures[Array.IndexOf(texturesNames, name)];
		return tex;
	}
	
	private void AllEnvDeactive() {
		for (int i=0; i<envForestList.Length; i++) {
			GameObject env = envForestList[i];
			env.SetActive(false);
		}
		
		for (int i=0; i<envDesertList.Length; i++) {
			GameObject env = envDesertList[i];
			env.SetActive(false);
		}
		
		for (int i=0; i<envSwampList.Length; i++) {
			GameObject env = envSwampList[i];
			env.SetActive(false);
		}
		
		for (int i=0; i<envWinterList.Length; i++) {
			GameObject env = envWinterList[i];
			env.SetActive(false);
		}
		
		for (int i=0; i<envRockAreaList.Length; i++) {
			GameObject env = envRockAreaList[i];
			env.SetActive(false);
		}
	}
	
	/// <summary>
	/// Clears every environment set, then shows one random object from the theme's set unless the
	/// GamePerformance option is 0, in which case none is shown.
	/// </summary>
	private void ActiveRandomEnv(eBGTheme theme) {
		AllEnvDeactive();
	
		if (GameOption.GetOptionValue(eOptionType.GamePerformance) == 0) {
			return;
		}
		
		switch (theme) {
			case eBGTheme.Forest1:
			case eBGTheme.Forest2:
				envForestList[UnityEngine.Random.Range (0, envForestList.Length)].SetActive(true);
				break;
			case eBGTheme.Desert:
				envDesertList[UnityEngine.Random.Range (0, envDesertList.Length)].SetActive(true);
				break;
			case eBGTheme.Swamp:
				envSwampList[UnityEngine.Random.Range (0, envSwampList.Length)].SetActive(true);
				break;
			case eBGTheme.Winter1:
			case eBGTheme.Winter2:
				envWinterList[UnityEngine.Random.Range (0, envWinterList.Length)].SetActive(true);
				break;
			case eBGTheme.RockArea:
				envRockAreaList[UnityEngine.Random.Range (0, envRockAreaList.Length)].SetActive(true);
				break;
		}
	}
	
	/// <summary>
	/// Turns a real-time delay into game time, e.g. 2 s at speed 1.5 gives 1.33 s.
	/// </summary>
	public float GetTime (float time) {
		return time / gameSpeed;
	}
	
	public int GetDungeonLevel() {
		return dungeonLevel;
	}
	
	public DungeonInfo GetDungeon() {
		return dungeon;
	}
	
	/// <summary>
	/// Fade callback that joins the two halves of every side mode. A fade-out with finishedBattle
	/// false starts the current mode's coroutine; with finishedBattle true it runs the mode's
	/// finish coroutine. A fade-in with no finished battle re-enables battle updates. The Stage
	/// game type has no case here, so a fade-out in stage mode does nothing.
	/// </summary>
	public void OnComplete (eFadeType fadeType, eFadeEffectType fadeEffectType) {
		if (finishedBattle == false) {
			if (fadeType == eFadeType.FadeOut) {
				switch (GetCurrentGameType()) {
					case eGameType.PvP:
						StartCoroutine(coStartPvP());
						break;
					case eGameType.TestMatch:
						StartCoroutine(coStartTestMatch());
						break;
					case eGameType.Dungeon:
						StartCoroutine(coStartDungeon());
						break;
					case eGameType.WorldMapDungeon:
						StartCoroutine(coStartWorldMapDungeon());
						break;
					case eGameType.GuildHeadHeroBattle:
					case eGameType.GuildEliteBattle:
						StartCoroutine(coStartGuildBattle());
						break;
					case eGameType.InfinityDungeon:
						StartCoroutine(coStartInfinityDungeon());
						break;
				}
			}
			else {
				stopBattle = false;
			}
		}
		else {
			if (fadeType == eFadeType.FadeOut) {
				switch (GetCurrentGameType()) {
					case eGameType.PvP:
						StartCoroutine(coFinishPvP());
						break;
					case eGameType.TestMatch:
						StartCoroutine(coFinishTestMatch());
						break;
					case eGameType.Dungeon:
						StartCoroutine(coFinishDungeon());
						break;
					case eGameType.WorldMapDungeon:
						StartCoroutine(coFinishWorldMapDungeon());
						break;
					case eGameType.GuildHeadHeroBattle:
					case eGameType.GuildEliteBattle:
						StartCoroutine(coFinishGuildBattle());
						break;
					case eGameType.InfinityDungeon:
						StartCoroutine(coFinishInfinityDungeon());
						break;
				}
			}
		}
	}
	
	public bool IsShowStartSplash() {
		return start.activeSelf;
	}
	
	/// <summary>
	/// Server replies: a PvP win report refreshes PvP info or asks to retry; failed server-URL or
	/// event-server replies show a critical error and leave coInit waiting on its flag.
	/// </summary>
	public void OnResult(eServerAPIType apiType, eServerResult result, object data) {
		if (apiType == eServerAPIType.SendPvPWin) {
			if (result == eServerResult.Success) {
				DataManager.Instance.userData.userSaveData.UpdateMyPvPInfo();
			}
			else {
				SystemPopupManager.Instance.Show (eSystemPopupType.RetryConnectToServer, "", "", "", "");
			}
		}
		
		else if (apiType == eServerAPIType.GetMainServerURL) {
			if (result == eServerResult.Success) {
				DataManager.SetServerURL((string)data, false);
				finishedGetServerURL = true;
			}
			else {
				SystemPopupManager.Instance.Show (eSystemPopupType.CriticalError, "", "", "", "");
			}
		}
		
		else if (apiType == eServerAPIType.GetEventServerInfo) {
			if (result == eServerResult.Success) {
				// The reply is a 1-based server number, e.g. "2" marks mainServerList[1].
				int serverNo = int.Parse (((string)data));
				
				mainServerList[serverNo - 1].isEventServer = true;
				finishedGetServerInfo = true;
			}
			else {
				SystemPopupManager.Instance.Show (eSystemPopupType.CriticalError, "", "", "", "");
			}
		}
	}
	
	/// <summary>
	/// Runs the attendance check 0.5 s after the auto-battle result box closes, which
	/// coRunStartStage skips on that path.
	/// </summary>
	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go) {
		if (messageBoxType == eMessageBoxType.AutoBattleResult) {
			Invoke ("CheckShowAttendanceReward", 0.5f);
		}
	}
	
	void OnApplicationQuit() {
		DataManager.Instance.ForceSaveData();
	}
	
	public int GetProlougeStep() {
		return prolougeStep;
	}
	
	public WorldMapUnit GetWorldMapDungeonUnit() {
		return worldMapDungeon;
	}
	
	public void SetWorldMapDungeonUnit (WorldMapUnit unit) {
		worldMapDungeon = unit;
	}
	
	/// <summary>
	/// A world-map dungeon team has 36 members; every other mode uses 9.
	/// </summary>
	public int GetTotalMemberCount () {
		switch (currentGameType) {
			case eGameType.WorldMapDungeon:
				return 36;
		}
		
		return 9;
	}
	
	public void Quit() {
		SetPause(true);
		StartCoroutine (coQuit());
	}
	
	/// <summary>
	/// When boot has completed, refreshes world-map counts, forces a save and waits for it to
	/// finish before quitting; otherwise it quits at once.
	/// </summary>
	IEnumerator coQuit() {
		if (IsInited()) {	
			WorldMap.Instance.UpdateOtherUserStageClearCount();
			yield return null;
			
			DataManager.Instance.ForceSaveData(true);
			yield return null;
			
			while (true) {
				if (DataManager.Instance.userData.IsFinishedSave()) {
					break;
				}
				
				yield return null;
			}
		}
		
		Application.Quit();
		
		Debug.Log ("Quit");
	}
	
	public string GetLastSaveTime () {
		return lastSaveTime;
	}
	
	/// <summary>
	/// Ignored while the server list is open. Without a stored server it opens the list; with one
	/// it applies the stored server and slot and hides the picker, which ends coInit's wait on
	/// selectServer.
	/// </summary>
	public void OnClick_TouchToStart () {
		if (selectServerList.activeSelf == true) {
			return;
		}
		
		SoundManager.PlayButtonClick();

		if (PlayerPrefs.GetInt(Util.GetServerKey(), -1) == -1) {
			touchToScreen.SetActive(false);
			selectServerList.SetActive(true);
		}
		else {
			DataManager.SetServer (PlayerPrefs.GetInt(Util.GetServerKey()));
			DataManager.SetSlot (PlayerPrefs.GetInt (Util.GetSlotKey()));

			loading.SetActive(true);
			selectServer.SetActive(false);
		}
	}
	
	public void OnClick_SelectServer () {
		if (selectServerList.activeSelf == true) {
			return;
		}
		
		SoundManager.PlayButtonClick();

		touchToScreen.SetActive(true);
		touchToScreen.SetActive(false);
		selectServerList.SetActive(true);
	}
	
	/// <summary>
	/// Closes both account lists and the server list, shows "touch to start" again and refreshes
	/// the server label.
	/// </summary>
	public void HideSelectServerList () {
		serverAccountList[0].SetShow (false);
		serverAccountList[1].SetShow (false);
		
		touchToScreen.SetActive(true);
		selectServerList.SetActive(false);
		selectServerLabel.text = GetServerText();
	}
	
	/// <summary>
	/// Stores the 1-based main server for IsEventServer and closes the panel, which lets coInit
	/// continue. Servers 1 and 2 also require the normal/beginner picker and show the
	/// beginner-server help text.
	/// </summary>
	public void SetMainServer (int index) {
		PlayerPrefs.SetInt ("MainServer", index);
		
		mainServerContainer.SetActive(false);
		
		if (index <= 2) {
			needToShowSelectServer = true;
			beginnerServerHelpLabel.text = string.Format(Locale.Text("* 초보자 서버에서 플레이 중인 계정은 {0}일이\r\n지나면 일반 서버로 자동 이전 됩니다."), 30);
			beginnerServerHelpLabel.gameObject.SetActive (true);
		}
	}
	
	/// <summary>
	/// Reads the 1-based "MainServer" value stored by SetMainServer; it must have been stored
	/// before this is called, since the default 0 gives index -1.
	/// </summary>
	public bool IsEventServer() {
		return mainServerList[PlayerPrefs.GetInt ("MainServer") - 1].isEventServer;
	}
	
	public eGuildBattleType GetGuildBattleType() {
		return guildBattleType;
	}
	
	/// <summary>
	/// Stores 0 as the chosen server and shows the first account list.
	/// </summary>
	public void OnClick_SelectServer1 () {
		SoundManager.PlayButtonClick();

		PlayerPrefs.SetInt (Util.GetServerKey(), 0);

		serverAccountList[0].SetShow (true);
		serverAccountList[1].SetShow (false);
	}
	/// <summary>
	/// Stores 1 as the chosen server and shows the second account list.
	/// </summary>
	public void OnClick_SelectServer2 () {
		SoundManager.PlayButtonClick();

		serverAccountList[0].SetShow (false);
		serverAccountList[1].SetShow (true);
		PlayerPrefs.SetInt (Util.GetServerKey(), 1);
	}

	/// <summary>
	/// Shows the localized prompt while no server is stored, else the stored server's name.
	/// </summary>
	private string GetServerText () {
		if (PlayerPrefs.GetInt (Util.GetServerKey(), -1) == -1) {
			return Locale.Text("서버를 선택해주세요.");
		}
		
		return Util.GetServerName (PlayerPrefs.GetInt (Util.GetServerKey()));
	}
}
