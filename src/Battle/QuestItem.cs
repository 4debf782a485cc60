/*
 * Drives one row of the quest list. Init binds a QuestInfo and fills the static texts. Update then
 * refreshes the timer and progress bar every frame, and calls UpdateInfo every 60th frame to
 * recolor the row and enable buttons against the current silver balance. Button handlers spend
 * silver through DataManager, change the quest, and then ask the QuestUI singleton to refresh
 * every row, so one purchase updates what all rows can afford. A streak of quick level-up taps
 * reveals otherButton, which hides itself after five seconds or when another row levels up.
 */
using UnityEngine;
using Sysanex;

public class QuestItem : MonoBehaviour, iMessageBox
{
	public UISprite icon;
	public UILabel touchHere;
	public UILabel level;
	public UILabel title;
	public UILabel toGetAmount;
	public UISprite progressBar;
	public UILabel leftTIme;
	public UILabel[] buttonLabel;
	public UILabel[] buttonAmount;
	public UIButton[] button;
	public GameObject otherButton;
	public UISprite progressAssetIcon;
	public UISprite progressFrame;
	public UISprite goldIcon;
	public BoxCollider dragCollider;

	public UISprite activeFrame;

	private QuestInfo quest;

	/// <summary>
	/// Seconds otherButton has stayed visible. DoLevelUp resets it, so the five-second auto-hide
	/// restarts with every level-up.
	/// </summary>
	private float sumTime = 0f;

	/// <summary>
	/// Window in seconds during which another level-up counts toward the tap streak. Each DoLevelUp
	/// sets it to 0.5, and Update counts it down.
	/// </summary>
	private float checkTouchSustainTime;
	private int touchCount;

	/// <summary>
	/// Set by QuestUI. A closed quest's open button is enabled only while this is true.
	/// </summary>
	private bool isNextQuest;

	public void Init(QuestInfo quest)
	{
		this.quest = quest;

		// Clears the re-entry guard and the tap streak, so the row starts with neither carried
		// over.
		touched = false;
		touchCount = 0;
		checkTouchSustainTime = 0;

		icon.spriteName = quest.icon;
		touchHere.text = Locale.Text("터치 하세요");
		title.text = quest.title;

		buttonLabel[1].text = string.Format("+10 {0}", Locale.Text("레벨업"));
		buttonLabel[2].text = string.Format("{0} {1}", Locale.Text("최대"), Locale.Text("레벨업"));

		leftTIme.text = quest.GetRemainTimeString();
		progressBar.fillAmount = 0;

		// The touch prompt shows only when a reward is already waiting.
		touchHere.gameObject.SetActive(quest.canGetReward);

		UpdateInfo();
	}
	
	void Update()
	{
		if (quest == null)
			return;

		// Auto-hide for the extra buttons. At 60 fps it takes about 300 frames to pass 5 seconds.
		if( otherButton.activeSelf)
		{
			if (sumTime < 5f)
			{
				sumTime += Time.deltaTime;
			}
			else
			{
				sumTime = 0;
				otherButton.SetActive(false);
			}
		}
		
		UpdateTime();

		// When the window runs out the streak starts over, so touchCount only grows while taps
		// come less than 0.5 s apart.
		if( checkTouchSustainTime > 0f)
		{
			checkTouchSustainTime -= Time.deltaTime;
		}
		else
		{
			touchCount = 0;
			checkTouchSustainTime = 0;
		}

		
		//업데이트 주기 설정
		if ( Time.frameCount % 60 == 0)
		{
			UpdateInfo();			
		}		
	}
	
	public void UpdateTime()
	{
		// Closed quests keep the timer and bar exactly as Init or UpdateInfo left them.
		if (!quest.isOpen)
			return;
		
		if (quest.canGetReward)
		{
			touchHere.gameObject.SetActive(true);

			// While a reward is waiting, the bar stays full and the timer reads zero until DoGet
			// collects it.
			progressBar.fillAmount = 1;
			leftTIme.text = "00:00";
		}
		else
		{
			progressBar.fillAmount = quest.GetProgress();
			leftTIme.text = quest.GetRemainTimeString();
		}
	}	

	public void UpdateInfo()
	{
		level.text = string.Format("Lv {0}", quest.level.ToAbbFormat());
		toGetAmount.text = quest.GetRewardAmount(0).ToAbbFormat();

		if (quest.isOpen)
		{
            icon.color = Color.white;
            leftTIme.color = Color.white;
            title.color = Util.ToColor(225, 210, 162);
            toGetAmount.color = Util.ToColor(225, 210, 162);

            progressAssetIcon.color = Color.white;
			progressBar.gameObject.SetActive(true);
			progressFrame.gameObject.SetActive(true);
			level.gameObject.SetActive(true);
			buttonLabel[0].text = string.Format("+1 {0}", Locale.Text("레벨업"));
			buttonAmount[0].text = quest.GetLevlUpNeedAmount(1).ToAbbFormat();
			button[0].isEnabled = DataManager.Instance.IsEnoughAsset(eAssetType.Silver, quest.GetLevlUpNeedAmount(1));
		}
		else
		{
			icon.color = Util.ToColor(83, 83, 83);
			leftTIme.color = Util.ToColor(126, 126, 126);
			title.color = Util.ToColor(126, 126, 126);
			toGetAmount.color = Util.ToColor(225, 210, 162);

			progressAssetIcon.color = Util.ToColor(255, 255, 255, 85);
			progressBar.gameObject.SetActive(false);
			progressFrame.gameObject.SetActive(false);
			level.gameObject.SetActive(false);

			buttonLabel[0].text = Locale.Text("퀘스트 오픈");
			buttonAmount[0].text = quest.GetQuestOpenAmount().ToAbbFormat();
			touchHere.gameObject.SetActive(false);

			// A closed quest can be opened only if it is the next quest and the opening price is
			// affordable.
			button[0].isEnabled = isNextQuest && DataManager.Instance.IsEnoughAsset(eAssetType.Silver, quest.GetQuestOpenAmount());
		}

		buttonAmount[1].text = quest.GetLevlUpNeedAmount(10).ToAbbFormat();
		
		//퀘스트 오픈할 수 있을땐 랭크업 못하도록 드래그 끄기
		dragCollider.enabled = !button[0].isEnabled;
		
		// button[2] buys as many levels as silver covers, so it only needs one level to be
		// affordable.
		button[1].isEnabled = DataManager.Instance.IsEnoughAsset(eAssetType.Silver, quest.GetLevlUpNeedAmount(10));
		button[2].isEnabled = DataManager.Instance.IsEnoughAsset(eAssetType.Silver, quest.GetLevlUpNeedAmount(1));
	}

	void DoLevelUp(int increaseLevel)
	{
		SingletonMono<NGUIEffectManager>.Instance.ShowEffect(eEffectType.LevelUpEffect, icon, 0.5f);

		// Trace: the first tap finds the window at 0, so the count is 0. Taps 2, 3 and 4, each
		// within 0.5 s of the last, give counts 1, 2 and 3. The fourth tap therefore shows
		// otherButton.
		if (checkTouchSustainTime > 0)
		{
			touchCount++;
		}
		else
		{
			touchCount = 0;
		}

		if (touchCount >= 3)
		{
			otherButton.SetActive(true);
		}
		checkTouchSustainTime = 0.5f;

		// Hides the extra buttons on every other row, so at most this row keeps them open.
		SingletonMono_Destroyable<QuestUI>.Instance.HideOtherButton(this);
        sumTime = 0f;

		// The cost is read before IncreaseLevel, at the same level the buttons displayed it for.
		DataManager.Instance.UpdateAsset(eAssetType.Silver, -quest.GetLevlUpNeedAmount(increaseLevel));
		quest.IncreaseLevel(increaseLevel);
		// Silver dropped, so every row re-checks which buttons it can still afford.
		SingletonMono_Destroyable<QuestUI>.Instance.UpdateAll();
	}

	//퀘스트 오픈 및 레벨업 
	public void OnClick_LevelUp1()
	{
		SoundManager.PlayButtonClick();
		// A closed quest uses the first button to buy the opening, and an open quest uses it to
		// buy one level. When silver is short, nothing happens.
		if (quest.isOpen == false)
		{
			if (DataManager.Instance.IsEnoughAsset(eAssetType.Silver, quest.GetQuestOpenAmount()))
			{
				DataManager.Instance.UpdateAsset(eAssetType.Silver, -quest.GetQuestOpenAmount());
				DoOpen();
			}
			else
			{				
				return;
			}
		}
		else 
		{
			if (DataManager.Instance.IsEnoughAsset(eAssetType.Silver, quest.GetLevlUpNeedAmount(1)))
			{
				DoLevelUp(1);
			}
			else
			{
				return;
			}
		}
	}

	void DoOpen()
	{		
		quest.DoOpen();
		UpdateInfo();

		// Opening a quest satisfies either of the two quest-open tutorial missions and hides their
		// arrow.
		if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.QuestOpen || SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.ReQuestOpen)
		{
			SingletonMono_Destroyable<SelectArrow>.Instance.DoHide();
			SingletonMono_Destroyable<MissionManager>.Instance.SetCompleteCurrentMission(true);
		}
	}

	public void OnClick_LevelUp2()
	{
		SoundManager.PlayButtonClick();
		if (DataManager.Instance.IsEnoughAsset(eAssetType.Silver, quest.GetLevlUpNeedAmount(10)))
		{
			DoLevelUp(10);
		}
		else
		{
			return;
		}
	}

    bool touched;
    public void OnClick_LevelUp3()
	{
        // Guard against a second press starting another purchase before this one has finished.
        if (touched)
            return;

        touched = true;

		SoundManager.PlayButtonClick();

		int count = 0;

		long assetAmount = DataManager.Instance.GetAssetAmount(eAssetType.Silver);

		// Finds the largest level count, up to 1000, whose total cost fits the balance. Example:
		// costs of 100, 210 and 330 for 1, 2 and 3 levels with 250 silver. The count reaches 3,
		// 330 exceeds 250, and it falls back to 2.
		while(true)
		{
			count++;

			if (quest.GetLevlUpNeedAmount(count) > assetAmount )
			{
				count--;
				break;
			}

			if (count > 1000)
			{
				count--;
				break;
			}
		}
        
		// Re-checks the found count against the balance before spending, and clears the guard on
		// both paths.
		if (DataManager.Instance.IsEnoughAsset(eAssetType.Silver, quest.GetLevlUpNeedAmount(count)))
		{
			DoLevelUp(count);
            touched = false;
        }
        else
		{
            touched = false;
            return;
		}
	}

	public QuestInfo GetQuestInfo()
	{
		return quest;
	}

	public void OnClick_GetReward()
	{
		// Ignores taps until the quest reports a reward ready.
		if (!quest.canGetReward)
			return;

		SoundManager.PlayButtonClick();			

		DoGet();
	}

	void DoGet()
	{
		quest.DoGet();

		// The prompt is hidden right away, and the refreshes afterwards redraw the bar and timer
		// for the quest's new state.
		touchHere.gameObject.SetActive(false);

		UpdateInfo();
		UpdateTime();
	}

	public void OnClick_HideOtherButton()
	{		
		// Hides the extra buttons on all other rows first, then on this row.
		SingletonMono_Destroyable<QuestUI>.Instance.HideOtherButton(this);
		HideOtherButton();		
	}

	public void OnClick_HideOtherButton2()
	{
		SoundManager.PlayButtonClick();
		HideOtherButton();
	}

	public void HideOtherButton()
	{
		otherButton.SetActive(false);
	}

	public void SetAuto()
	{
		quest.isAuto = true;
		// Turning auto on also collects a reward that is already waiting.
		if( quest.canGetReward)
		{
			DoGet();
		}
	}

	public void OnEnableButton(bool enable)
	{
		button[0].isEnabled = enable;

		// Only an enabled button recolors the gold icon; disabling leaves its color unchanged.
		if (enable)
		{
			goldIcon.color = Color.white;
		}
	}

	/// <summary>
	/// 다음에 자동 퀘스트가 될 놈이 트루원으로 출현할거임
	/// </summary>
	public void SetIsNextQuest(bool isNext)
	{
		isNextQuest = isNext;
	}

	public void SetActiveFrame(bool show)
	{
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
		
	}
}
