/*
 * Popup that lists guild members' battle activity. Show localises the labels, removes old rows and
 * sends the guild number and every member's user number to the server. OnResult receives the
 * reply, stores it, creates one row per log entry and resets the scroll view. Until a successful
 * reply arrives, the grid stays empty.
 */
using System.Collections.Generic;
using Sysanex;
using UnityEngine;

public class GuildBattleActivityLog : MonoBehaviour, iWWWResult {
	public UIPanel panel;
	public UIGrid grid;

	public UILabel title;
	public UILabel ticket;
	
	private SpringPanel springPanel;
	private GuildBattleActivityLogDataClass logData;
	
// Init
// -------------------------------------------------------------------------
	public void Show () {
		// The scroll panel sits one depth above this object's own panel, so the rows draw over the
		// popup.
		panel.depth = gameObject.GetComponent<UIPanel>().depth + 1;
		
		Util.SetTitleFont(title);
		title.text = Locale.Text("길드원 전투 활동 로그");
		ticket.text = Locale.Text("티켓");
		
		Util.DestroyChild(grid.gameObject, true);
		
		UserGuildInfo guildInfo = DataManager.Instance.userData.userGuildData.guildInfo;

		RequestGuildBattleActivityLogClass data = new RequestGuildBattleActivityLogClass();
		data.guildNo = guildInfo.guildNo;
		List<int> list = new List<int>();
		for (int i = 0; i < guildInfo.guildMemerList.Length; i++) {
			list.Add(guildInfo.guildMemerList[i].userNo);
		}
		data.guildMemberNo = list.ToArray();
		
		WWWManager.Instance.CallServerAPI(this, eServerAPIType.RequestGuildBattleActivityLog, data.ToJson());
	}
	
	private void AddItem () {
		GuildBattleActivityLogInfoClass[] list = logData.logList;
		for (int i = 0; i < list.Length; i++) {
			GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "GuildBattleActivityLogItem");
			go.transform.SetParent(grid.transform);
			go.transform.localScale = new Vector3(1,1,1);
			go.transform.localPosition = Vector3.zero;
			GuildBattleActivityLogItem item = go.GetComponent<GuildBattleActivityLogItem>();
			item.Init(list[i]);
		}
		
		ResetView();
	}
	
	private void ResetView () {
		grid.Reposition();
		// Puts the panel back at its resting position and clip offset. Any SpringPanel is
		// retargeted there so a running spring does not pull it away.
		panel.gameObject.transform.localPosition = new Vector3(0, -271.9f, 0);
		panel.clipOffset = new Vector2(0, -137.1f);
		if (springPanel == null) {
			springPanel = panel.gameObject.transform.GetComponent<SpringPanel>();
		}
		if (springPanel != null) {
			springPanel.StopAllCoroutines();
			springPanel.target = panel.gameObject.transform.localPosition;
		}
	}
	
// iWWWResult
// ---------------------------------------------------------------------------
	public void OnResult (eServerAPIType apiType, eServerResult result, object data) {
		// Other API types and failed results are ignored.
		if (apiType == eServerAPIType.RequestGuildBattleActivityLog && result == eServerResult.Success) {
			logData = (GuildBattleActivityLogDataClass)data;
			AddItem();
		}
	}
}
