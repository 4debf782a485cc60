/*
 * Shows a paged PvP ranking list with a PvP-type picker and, for types with more than one season,
 * a season picker. GetData blocks overlapping requests with the requested flag, clears the grid
 * and starts coGetData. coGetData rebuilds the season list, stores the chosen type in PlayerPrefs
 * and calls the RankingList API. OnResult stores the reply, and AddItem builds one row per entry,
 * with the player's own row first and highlighted, then resets the scroll view. Paging buttons
 * stay disabled while a request is in flight and are set again from the reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sysanex;

public class Ranking : MonoBehaviour, iWWWResult
{
	public UIPanel panel;
	public UIGrid grid;
	public UILabel title;
	public UILabel pvpTypeLabel;
	public UILabel pvpSeasonLabel;
	public UILabel prevLabel;
	public UILabel nextLabel;

	public UIButton prevButton;
	public UIButton nextButton;

	public SelectUI selectPvP;
	public SelectUI selectSeason;
	public UIPanel topMeu;

	public UIButton selectSeasonButton;
	public UILabel info;

	private SpringPanel springPanel;

	private const int MAX_PAGE = 10;

	private int currentPage = 0;
	private RankingDataClass rankingData;
	/// <summary>
	/// Set by GetData and cleared by OnResult or AddItem; while set, further GetData calls are
	/// ignored.
	/// </summary>
	private bool requested = false;
	private ePvPType currentPvPType = ePvPType.Normal;
	/// <summary>
	/// Handle of the pending coGetData, so a new request can stop it; cleared once the API call has
	/// been sent.
	/// </summary>
	private IEnumerator ieGetData = null;

	/// <summary>
	/// Season sent with each request; Show and both ShowRanking overloads set it before calling
	/// GetData.
	/// </summary>
	private int currentSeason = 0;

	//----------

	public void Show()
	{
		requested = false;

		grid.gameObject.SetActive(false);
		info.gameObject.SetActive(true);

		// Puts the scroll panel and the top menu above this window's own panel, with the menu on
		// top.
		panel.depth = gameObject.GetComponent<UIPanel>().depth + 1;
		topMeu.depth = gameObject.GetComponent<UIPanel>().depth + 2;

		// The last viewed PvP type is restored from PlayerPrefs, defaulting to 0.
		currentPvPType = (ePvPType)PlayerPrefs.GetInt("RankingPvPType", 0);

		Util.SetTitleFont(title);
		title.text = Locale.Text("랭킹");
		pvpTypeLabel.text =Util.GetPvPName(currentPvPType);
		pvpSeasonLabel.text = Locale.Text("현재 시즌");
		prevLabel.text = Locale.Text("이전");
		nextLabel.text = Locale.Text("다음");

		info.text = "Loading..";
		info.gameObject.SetActive(true);

		// Picker entries are added only on the first Show.
		if( false == selectPvP.IsInited() )
		{
			selectPvP.Init(this, 196);

			selectPvP.AddItem((int)ePvPType.Normal, Util.GetPvPName(ePvPType.Normal));
			selectPvP.AddItem((int)ePvPType.Season, Util.GetPvPName(ePvPType.Season));
			selectPvP.AddItem((int)ePvPType.BeginnerDaily, Util.GetPvPName(ePvPType.BeginnerDaily));
			selectPvP.AddItem((int)ePvPType.IntermediateDaily, Util.GetPvPName(ePvPType.IntermediateDaily));
			selectPvP.AddItem((int)ePvPType.ExpertDaily, Util.GetPvPName(ePvPType.ExpertDaily));
			selectPvP.AddItem((int)ePvPType.TotalServerPvP, Util.GetPvPName(ePvPType.TotalServerPvP));
		}

		// Each Show starts at the current season of the restored type and at page 0.
		SetCurrentSeason(DataManager.Instance.commonData.pvpInfo.GetCurrentSeasonCount(currentPvPType));

		GetData(currentPvPType, 0);
	}

	public void SetCurrentSeason(int season)
	{
		currentSeason = season;
	}

	private void GetData(ePvPType pvpType, int page)
	{
		// A request already in flight wins; type, season or page changes made meanwhile are
		// dropped.
		if( true == requested )
		{
			return;
		}

		requested = true;

		Util.DestroyChild(grid.gameObject);

		info.text = "Loading..";

		if( null != ieGetData )
		{
			StopCoroutine( ieGetData );
		}

		ieGetData = this.coGetData(pvpType, page );
		StartCoroutine( ieGetData );
	}

	private IEnumerator coGetData(ePvPType pvpType, int page)
	{
		currentPvPType = pvpType;
		currentPage = page;

		PlayerPrefs.SetInt("RankingPvPType", (int)currentPvPType);

		selectSeasonButton.isEnabled = false;

		pvpSeasonLabel.text = Locale.Text("현재 시즌");

		// Normal ranking has no season picker; for other types it is filled only when at least two
		// seasons exist, otherwise its button stays disabled.
		if( ePvPType.Normal != currentPvPType )
		{
			int maxSeason = DataManager.Instance.commonData.pvpInfo.GetCurrentSeasonCount(currentPvPType);

			if( 1 < maxSeason )
			{
				selectSeasonButton.isEnabled = true;

				selectSeason.Init(this, 185, false );
				selectSeason.Clear();
				yield return null;

				// Entry 0 is the current season and carries maxSeason as its value.
				selectSeason.AddItem(0, Locale.Text("현재 시즌"), maxSeason);

				int index = 1;
				// Lists up to five past seasons, newest first and never below season 1: with
				// maxSeason 8 it adds 7 down to 3, with 3 it adds 2 and 1.
				for(int a=maxSeason-1; a>=Mathf.Clamp(maxSeason-5, 1, int.MaxValue); a--)
				{
					selectSeason.AddItem(index, string.Format("{0} {1}", Locale.Text("시즌"), a), a );
					index++;
				}

				// Selects the entry whose value equals currentSeason, and the label then shows
				// that entry's text.
				selectSeason.SetSelectValue( currentSeason );

				pvpSeasonLabel.text = selectSeason.GetSelectedText();
			}
		}

		pvpTypeLabel.text = Util.GetPvPName(currentPvPType);

		// Paging stays off until AddItem reads the reply.
		prevButton.isEnabled = false;
		nextButton.isEnabled = false;

		RequestRankingClass requestData = new RequestRankingClass();
		requestData.userID = DataManager.Instance.GetUserID();
		requestData.pvpType = currentPvPType;
		requestData.seasonCount = currentSeason;
		requestData.page = page;

		yield return null;

		WWWManager.Instance.CallServerAPI(this, eServerAPIType.RankingList, requestData.ToJson());

		ieGetData = null;
	}

	private int GetSelectedSeason()
	{
		return 0;
	}

	private void AddItem()
	{
		// A page shorter than the server's paging size is taken as the last page: with paging 20,
		// 13 rows disable Next while 20 rows enable it.
		if( rankingData.rankingList.Length < rankingData.paging )
		{
			nextButton.isEnabled = false;
		}
		else
		{
			nextButton.isEnabled = true;
		}

		if( 0 < currentPage )
		{
			prevButton.isEnabled = true;
		}
		else
		{
			prevButton.isEnabled = false;
		}

		if( 0 == rankingData.rankingList.Length )
		{
			info.text = Locale.Text("랭킹 데이터가 없습니다." );
			grid.gameObject.SetActive(false);
			info.gameObject.SetActive(true);
		}
		else
		{
			grid.gameObject.SetActive(true);
			info.gameObject.SetActive(false);

			// The own row is built from local profile data plus the server's rank, and is skipped
			// when its ranking is 9999.
			if (null != rankingData.myRanking)
			{
				if(9999 != rankingData.myRanking.ranking)
				{
					RankingInfoClass data = new RankingInfoClass();

					// 내 정보 추가
					GameObject item = Util.CreateGameObject(eGamePrefabType.UI, "RankingItem");
					item.transform.SetParent(grid.transform);
					item.transform.localScale = Vector3.one;
					item.transform.localPosition = Vector3.zero;

					data.mainServer = DataManager.GetMainServer();
					data.userNo = DataManager.Instance.GetUserNo();
					data.nickName = DataManager.Instance.userData.userSaveData.nickName;
					data.portraitIndex = DataManager.Instance.userData.userSaveData.portraitIndex;
					data.pvpType = currentPvPType;
					data.rankGrade = rankingData.myRanking.rankGrade;
					data.ranking = rankingData.myRanking.ranking;
					data.rating = rankingData.myRanking.rating;

					 // Also copies the server's grade, rating and ranking into the saved PvP info,
					 // indexed by PvP type.
					 DataManager.Instance.userData.userSaveData.myPvPInfo.grade[(int)currentPvPType] = rankingData.myRanking.rankGrade;
					 DataManager.Instance.userData.userSaveData.myPvPInfo.rating[(int)currentPvPType] = rankingData.myRanking.rating;
					 DataManager.Instance.userData.userSaveData.myPvPInfo.ranking[(int)currentPvPType] = rankingData.myRanking.ranking;

					RankingItem component = item.GetComponent<RankingItem>();
					component.Init(data, true);
				}
			}

			for(int a=0; a<rankingData.rankingList.Length; a++)
			{
				RankingInfoClass data = rankingData.rankingList[a];

				// Skips the player's own entry so it does not appear a second time after the row
				// added above.
				if(data.userNo == DataManager.Instance.GetUserNo() )
				{
					continue;
				}

				GameObject item = Util.CreateGameObject(eGamePrefabType.UI, "RankingItem");
				item.transform.SetParent(grid.transform);
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = Vector3.zero;

				RankingItem component = item.GetComponent<RankingItem>();
				component.Init(data);
			}
		}

		// Runs after all rows exist so the grid lays them out before the scroll position is reset.
		ResetView();

		requested = false;
	}

	private void ResetView()
	{
		grid.Reposition();

		panel.transform.localPosition = new Vector3(0f, -261.4f, 0f);
		panel.clipOffset = new Vector2(0f, -140.4f);

		if( null == springPanel )
		{
			springPanel = panel.transform.GetComponent<SpringPanel>();
		}

		// Stopping the SpringPanel and aiming it at the new position keeps an ongoing spring from
		// pulling the list back.
		if( null != springPanel )
		{
			springPanel.StopAllCoroutines();
			springPanel.target = panel.transform.localPosition;
		}
	}

	//---------------

	public void OnResult(eServerAPIType apiType, eServerResult result, object data)
	{
		if (apiType == eServerAPIType.RankingList)
		{
			// Cleared on any result so a failed request does not block later ones; on failure the
			// grid simply stays cleared.
			requested = false;

			if (result == eServerResult.Success)
			{
				rankingData = (RankingDataClass)data;
				AddItem();
			}
		}
	}

	public void ShowRanking(ePvPType pvpType)
	{
		// Switches type and jumps to that type's current season, page 0.
		SetCurrentSeason(DataManager.Instance.commonData.pvpInfo.GetCurrentSeasonCount(pvpType));

		GetData(pvpType, 0);
	}

	public void ShowRanking(int season)
	{
		// Keeps the current type, switches the season and starts at page 0.
		SetCurrentSeason(season);

		GetData(currentPvPType, 0);
	}

	//-------------------
	// UI Event

	public void OnClick_SelecePvPType()
	{
		SoundManager.PlayButtonClick();

		// Opening one picker hides the other, so only one is shown at a time.
		selectSeason.Hide();

		if( false == selectPvP.IsShow() )
		{
			selectPvP.Show();
		}
		else
		{
			selectPvP.Hide();
		}
	}

	public void OnClick_SelecePvPSeason()
	{
		SoundManager.PlayButtonClick();

		selectPvP.Hide();

		if( false == selectSeason.IsShow() )
		{
			selectSeason.Show();
		}
		else
		{
			selectSeason.Hide();
		}
	}

	public void OnClick_Prev()
	{
		SoundManager.PlayButtonClick();

		// currentPage is only updated inside coGetData, so a click ignored by GetData leaves the
		// page unchanged.
		GetData(currentPvPType, currentPage-1);
	}

	public void OnClick_Next()
	{
		SoundManager.PlayButtonClick();

		GetData(currentPvPType, currentPage+1);
	}

	public void ResetInfo()
	{
		currentPage = 1;
	}
}
