/*
 * Validates a guild name typed into the search box before confirming the enclosing message box.
 * OnClick_Ok keeps only the first line of the text and checks the result in order: no spaces, no
 * special characters, and a rendered width from 20 to 114. Any failure shows a toast and leaves
 * the box open. On success the box closes with Confirm, and the caller reads the name through
 * GetSearchText.
 */
using System;
using UnityEngine;

public class SearchGuild : UnityEngine.MonoBehaviour
{
	public UILabel title;

	public UILabel info;

	public UIInput searchInput;

	public UILabel search;

	public UIButton button;

	public UILabel buttonLabel;

	public void Show()
	{
		this.title.text = Locale.Text("길드 검색");
		this.info.text = Locale.Text("검색할 길드명을 입력하세요.");
		this.buttonLabel.text = Locale.Text("길드 검색");
		this.search.text = string.Empty;
	}

	public void OnClick_Ok()
	{
		SoundManager.PlayButtonClick();
		// Text is cut at Environment.NewLine and then at a bare '\n', so both kinds of line ending
		// are removed. The trimmed text is copied back to the input field.
		int num = this.search.text.IndexOf(Environment.NewLine);
		if (num != -1)
		{
			this.search.text = this.search.text.Substring(0, num);
		}
		num = this.search.text.IndexOf('\n');
		if (num != -1)
		{
			this.search.text = this.search.text.Substring(0, num);
		}
		this.searchInput.value = this.search.text;
		if (this.search.text.IndexOf(' ') != -1)
		{
			Toast.Instance.Show(eToastType.CenterMessage, Locale.Text("공백은 포함될 수 없습니다."), 0, 2.3f);
			// Spaces are removed for the player, but the method returns, so the corrected name is
			// only submitted on the next press.
			this.search.text = this.search.text.Replace(" ", string.Empty);
			this.searchInput.value = this.search.text;
			return;
		}
		if (Util.CheckingSpecialText(this.search.text))
		{
			Toast.Instance.Show(eToastType.CenterMessage, Locale.Text("특수 문자는 입력할 수 없습니다."), 0, 2.3f);
			return;
		}
		// These limits use the label's printed width in pixels, not the character count, so the
		// number of characters allowed depends on the font and the glyphs.
		if (this.search.printedSize.x < 20f)
		{
			Toast.Instance.Show(eToastType.CenterMessage, Locale.Text("길드명이 너무 짧습니다."), 0, 2.3f);
			return;
		}
		if (this.search.printedSize.x > 114f)
		{
			Toast.Instance.Show(eToastType.CenterMessage, Locale.Text("길드명이 너무 깁니다."), 0, 2.3f);
			return;
		}
		MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
	}

	public string GetSearchText()
	{
		return this.search.text;
	}
}
