/*
 * Shows a guild-battle search progress box that pauses the game while it is open. Show resets the
 * state and pauses. Update adds a dot to the message every 0.3 s while the searching label is
 * visible. DoComplete swaps in the result text and the confirm button, and DoClose unpauses and
 * closes the message box with Close.
 */
using UnityEngine;

public class SearchGuildBattleProgress : SingletonMono<SearchGuildBattleProgress>
{
	public UILabel search;

	public UnityEngine.GameObject buttonContainer;

	public UILabel complete;

	public UILabel ok;

	private string defaultMessage;

	/// <summary>
	/// Number of dots after the message, from 0 to 5.
	/// </summary>
	private int progressCount;

	private float sumTime;

	private bool isShow;

	public void Show()
	{
		GameManager.Instance.SetPause(true, false);
		this.progressCount = 0;
		this.sumTime = 0f;
		this.isShow = true;
		this.defaultMessage = Locale.Text("대전할 길드를 검색 중 입니다.");
		this.ok.text = Locale.Text("확인");
		this.search.gameObject.SetActive(true);
		this.buttonContainer.SetActive(false);
		this.UpdateSearchString();
	}

	private void Update()
	{
		if (!GameManager.inited)
		{
			return;
		}
		if (!this.isShow)
		{
			return;
		}
		// Hiding the search label in DoComplete stops the dot animation without needing a separate
		// flag.
		if (!this.search.gameObject.activeSelf)
		{
			return;
		}
		if (this.sumTime < 0.3f)
		{
			this.sumTime += UnityEngine.Time.deltaTime;
		}
		else
		{
			this.sumTime = 0f;
			this.progressCount++;
			// The count cycles 1, 2, 3, 4, 5, 0, so a full loop of dots takes 6 × 0.3 s = 1.8 s.
			if (this.progressCount > 5)
			{
				this.progressCount = 0;
			}
			this.UpdateSearchString();
		}
	}

	private void UpdateSearchString()
	{
		string text = string.Empty;
		for (int i = 0; i < this.progressCount; i++)
		{
			text += ".";
		}
		this.search.text = string.Format("{0}{1}", this.defaultMessage, text);
	}

	public void OnClick_Close()
	{
		SoundManager.PlayButtonClick();
		this.DoClose();
	}

	public void DoClose()
	{
		// Unpauses the game before closing, which undoes the pause set in Show.
		this.isShow = false;
		GameManager.Instance.SetPause(false, false);
		MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Close);
	}

	public void DoComplete(string message)
	{
		this.complete.text = message;
		this.search.gameObject.SetActive(false);
		this.buttonContainer.SetActive(true);
	}
}
