/*
 * Shows a dungeon's win or lose result with its rewards, counts down 5 seconds and then leaves the
 * dungeon through GameManager unless the player taps first. Show limits UI camera events to the
 * message box layer while the entry animation runs, and coShowResult restores the normal UI layer
 * once the scale-in finishes. DoExit picks the finish call by the current game type, so one panel
 * serves normal, infinity and world map dungeons.
 */
using UnityEngine;
using System.Collections;


using System.Collections.Generic;
using Sysanex;

public class DungeonInfoUI : MonoBehaviour
{
	public UILabel[] button;
	public GameObject result;
	public GameObject resultUI;
	public GameObject win;
	public GameObject lose;
	public UISprite winTitle;
	public UISprite loseTitle;
	public starFxController star;
	public AnimationCurve curve;
	public UIGrid grid;
	public MailBoxAssetItem[] rewardItem;
	private List<AssetInfoClass> rewardItemlist;
	/// <summary>
	/// Seconds elapsed in the auto-close countdown; reset on each Show.
	/// </summary>
	private float sumTime = 0.0f;
	/// <summary>
	/// Set by the first tap, after which the result stays until Confirm is pressed.
	/// </summary>
	private bool stopAutoClose = false;

	public void Show(eBattleResult battleResult, List<AssetInfoClass> rewardItemlist)
	{
		sumTime = 0.0f;
		stopAutoClose = false;
		SingletonMono_Destroyable<UIManager>.Instance.SetUICameraEventMask(eLayerType.MessageBox);
		Util.SetLayer(result.transform, eLayerType.MessageBox);

		this.rewardItemlist = rewardItemlist;

		button[0].text = Locale.Text("확인");
		button[1].text = Locale.Text("확인");
		
		this.gameObject.SetActive(true);
		result.SetActive(true);
		win.SetActive(false);
		lose.SetActive(false);
		// Every slot is hidden first so slots from a longer earlier reward list do not stay
		// visible; the new list must not be longer than rewardItem.
		for (int i = 0; i < rewardItem.Length; i++)
		{
			rewardItem[i].SetActive(false);
		}
		
		for (int i = 0; i < rewardItemlist.Count; i++)
		{
			AssetInfoClass assetInfo = rewardItemlist[i];
			rewardItem[i].SetActive(true);
			rewardItem[i].Init(assetInfo);
		}
		
		StartCoroutine(coShowResult(battleResult));
	}

	void Update()
	{
		if (result.activeSelf == false)
		{
			return;
		}

		if (stopAutoClose == true)
		{
			return;
		}

		// Any left click or touch, anywhere, stops the countdown and drops the seconds from both
		// buttons.
		if (Input.GetMouseButtonDown(0))
		{
			stopAutoClose = true;
			button[0].text = Locale.Text("확인");
			button[1].text = Locale.Text("확인");
			return;
		}

		if (sumTime < 5.0f)
		{
			sumTime += Time.deltaTime;
		}
		else
		{
			sumTime = 0.0f;
			DoExit();
		}

		// Example: after 3.2 seconds, 5 - 3.2 = 1.8 rounds up to 2 and both buttons show "(2)".
		int leftTime = Mathf.CeilToInt(5.0f - sumTime);
		
		button[0].text = string.Format("{0}({1})", Locale.Text("확인"), leftTime);
		button[1].text = string.Format("{0}({1})", Locale.Text("확인"), leftTime);
	}
	
	public void Hide()
	{
		SingletonMono_Destroyable<UIManager>.Instance.SetUICameraEventMask(eLayerType.UI);
		this.gameObject.SetActive(false);
	}
	
	private IEnumerator coShowResult(eBattleResult battleResult)
	{
		resultUI.SetActive(true);
		// The grid is repositioned only after one frame has passed since resultUI was activated.
		yield return null;
		grid.Reposition();

		if (battleResult == eBattleResult.Win)
		{
			yield return null;
			grid.Reposition();

			win.SetActive(true);
			this.star.gameObject.SetActive(false);
			SoundManager.Instance.PlaySound("MUSIC_EFFECT_Orchestral_Battle_Neutral_stereo");

			switch (Locale.Instance.GetCurrentSupportLanguage())
			{
			default:
				winTitle.spriteName = "pvp_winen";
				break;
			case eSupportLanguage.Korean:
				winTitle.spriteName = "pvp_winkr";
				break;
			case eSupportLanguage.Japanese:
				winTitle.spriteName = "pvp_winjp";
				break;
			case eSupportLanguage.ChineseSimplified:
				winTitle.spriteName = "pvp_wincn";
				break;
			}
		}
		else
		{
			lose.SetActive(true);

			switch (Locale.Instance.GetCurrentSupportLanguage())
			{
			default:
				loseTitle.spriteName = "pvp_loseen";
				break;
			case eSupportLanguage.Korean:
				loseTitle.spriteName = "pvp_losekr";
				break;
			case eSupportLanguage.Japanese:
				loseTitle.spriteName = "pvp_losejp";
				break;
			case eSupportLanguage.ChineseSimplified:
				loseTitle.spriteName = "pvp_losecn";
				break;
			}
			
			SoundManager.Instance.PlaySound("MUSIC_EFFECT_Orchestral_Battle_Negative_stereo");
		}

		float aniTime = 0.5f;
		// Local timer for the scale-in, separate from the countdown field of the same name.
		float sumTime = 0.0f;
		while (true)
		{
			// Clamping makes sumTime land exactly on aniTime so the equality check ends the loop;
			// the curve is sampled from 0 to 1 over 0.5 seconds and its value becomes the scale.
			sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0.0f, aniTime);
			float size = curve.Evaluate(sumTime / aniTime);
			resultUI.transform.localScale = new Vector3(size, size, 1.0f);
			if (sumTime == aniTime)
			{
				break;
			}
			
			yield return null;
		}

		grid.Reposition();

		if (battleResult == eBattleResult.Win)
		{
			// On a win the stars appear only after the scale-in has finished.
			star.gameObject.SetActive(true);
			star.StartShow();
		}
		
		// Input goes back to the normal UI layer and the whole panel, not just result, is moved
		// back to it.
		SingletonMono_Destroyable<UIManager>.Instance.SetUICameraEventMask(eLayerType.UI);
		Util.SetLayer(this.transform, eLayerType.UI);
	}
	
	public void OnClick_Confirm()
	{
        DoExit();
	}

	public void DoExit()
	{
		// Hide also restores the UI event mask before the dungeon is finished.
		Hide();
		if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.Dungeon)
		{
			SingletonMono_Destroyable<GameManager>.Instance.DoFinishDungeon();
		}
		else if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.InfinityDungeon)
		{
			SingletonMono_Destroyable<GameManager>.Instance.DoFinishInfinityDungeon();
		}
		else	// 월드맵 던전
		{
			SingletonMono_Destroyable<GameManager>.Instance.DoFinishWorldMapDungeon();
		}
	}
	
	public bool IsShow()
	{
		return gameObject.activeSelf;
	}
}
