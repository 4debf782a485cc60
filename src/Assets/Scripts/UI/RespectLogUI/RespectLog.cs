/*
 * Window listing respect log entries. Show clears the grid and requests the log. OnResult hands a
 * successful reply to SetData, which adds one RespectLogItem per entry and resets the scroll view.
 * A failed reply opens the retry popup.
 */
using UnityEngine;
using Sysanex;

public class RespectLog : MonoBehaviour, iWWWResult
{
	public UILabel title;
	public UIPanel panel;
	public UIGrid grid;

	private SpringPanel springPanel;

	//-------------

	public void Show()
	{
		panel.depth = gameObject.GetComponent<UIPanel>().depth + 1;

		Util.SetTitleFont(title);
		title.text = Locale.Text("경외심 표현 로그");

		Util.DestroyChild(grid.gameObject);

		WWWManager.Instance.CallServerAPI(this, eServerAPIType.GetRespectLog);
	}

	private void SetData(RespectLogClass log)
	{
		// A null list leaves the grid empty and skips ResetView.
		if( null == log.logList )
		{
			return;
		}

		for(int a=0; a<log.logList.Length; a++)
		{
			RespectLogInfoClass data = log.logList[a];

			GameObject item = Util.CreateGameObject(eGamePrefabType.UI, "RespectLogItem");
			item.transform.SetParent(grid.transform);
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = Vector3.zero;

			RespectLogItem component = item.GetComponent<RespectLogItem>();
			component.Init(data);
		}

		// Runs after all rows exist so Reposition lays them out before the view is reset.
		ResetView();
	}

	private void ResetView()
	{
		grid.Reposition();

		// Puts the panel back at a fixed start position and clip offset.
		panel.transform.localPosition = new Vector3(0f, -261.4f, 0);
		panel.clipOffset = new Vector2(0f, -124.5f);

		if( null == springPanel )
		{
			springPanel = panel.transform.GetComponent<SpringPanel>();
		}

		// Stopping the SpringPanel and aiming it at the new position keeps an ongoing spring from
		// pulling the list away.
		if( null != springPanel )
		{
			springPanel.StopAllCoroutines();
			springPanel.target = panel.transform.localPosition;
		}
	}

	//-------

	public void OnResult(eServerAPIType apiType, eServerResult result, object data)
	{
		if (apiType == eServerAPIType.GetRespectLog)
		{
			if (result == eServerResult.Success)
			{
				RespectLogClass log = (RespectLogClass)data;

				this.SetData(log);
			}
			else
			{
				SystemPopupManager.Instance.Show(eSystemPopupType.RetryConnectToServer);
			}
		}
	}
}
