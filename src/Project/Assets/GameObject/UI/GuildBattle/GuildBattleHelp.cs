/*
 * Two-page help popup for guild battle. The page texts are added on the first Show only, and prev
 * and next step through the pages, each button disabled at its end.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildBattleHelp : MonoBehaviour {
	public UILabel message;
	public UILabel ok;
	
	public UIButton prev;
	public UIButton next;

	private int curIndex = 0;
	private bool inited = false;
	
	private List<string> content = new List<string>();
	
	public void Show () {
		Show(0);
	}
	
	private void Show (int index) {
		if (inited == false) {
			content.Add(Locale.Text("내 대표 영웅 설정/r/n/r/n길드전을 위해 내가 보유한 영웅 또는 길드에서 필요한 영웅을 대표 영웅으로 설정해보세요. 대표 영웅 설정은 길드홈 메뉴에서 변경 가능합니다."));
			content.Add(Locale.Text("길드 기본 방어 진형 설정\r\n\r\n길드 마스터만 저장 가능하며, 다른 길드가 공격 시 설정한 방어 진형으로 방어를 하게됩니다. 반드시 길드 진형을 설정하시길 바랍니다."));
			
			inited = true;
		}
		
		ok.text = Locale.Text("확인");
		SetText(index);
	}
	
	private void SetText (int index) {
		curIndex = index;
		prev.isEnabled = true;
		next.isEnabled = true;
		if (index == 0) {
			prev.isEnabled = false;
		}
		// Disabling next on the last page and prev on the first keeps curIndex inside content,
		// because the click handlers do not check bounds.
		if (index == content.Count - 1) {
			next.isEnabled = false;
		}
		message.text = content[index];
	}
	
// Button Event
// -----------------------------------------------
	public void OnClick_Prev () {
		SoundManager.PlayButtonClick();
		SetText(curIndex - 1);
	}
	
	public void OnClick_Next () {
		SoundManager.PlayButtonClick();
		SetText(curIndex + 1);
	}
}
