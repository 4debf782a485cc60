/*
 * One selectable language entry. Init ties it to its SelectLanguage owner and a language code,
 * whose lowercase form names the flag sprite, and a click sends the code back to the owner.
 */
using UnityEngine;

public class FlagIconItem : MonoBehaviour {
	public UISprite icon;
	public UILabel label;
	public GameObject selectFrame;
	
	SelectLanguage parent;
	string lang;
	
	public void Init (SelectLanguage parent, string lang) {
		this.parent = parent;
		this.lang = lang;
		selectFrame.SetActive(false);
		label.text = lang;
		icon.spriteName = lang.ToLower();
	}
	
	public void SetSelect (bool select) {
		selectFrame.SetActive(select);
	}

	public string GetLang () {
		return lang;
	}

	/// <summary>
	/// The selection state is kept only in the frame's active flag.
	/// </summary>
	public bool IsSelected () {
		return selectFrame.activeSelf;
	}
	
// Button Event
// -------------------------------------------------------------------------------------
	public void OnClick_Select () {
		SoundManager.PlayButtonClick();
		parent.SetSelectedLang(lang);
	}
}
