/*
 * Builds the account rows for one server. Init records the server, clears the grid and schedules
 * AddItem 0.1 s later. AddItem creates one ServerAccountItem for each account ServerAccountManager
 * returns, then sizes the frame and lays out the grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServerAccountList : MonoBehaviour
{
    public UIGrid grid;
    public UISprite frame;

    private int server;

    ServerAccountInfo[] serverAccountInfo;
    private List<ServerAccountItem> accountList = new List<ServerAccountItem>();

    public void Init(int server)
    {
        this.server = server;

        Util.DestroyChild(grid.gameObject, true);

        Invoke("AddItem", 0.1f);
    }

	public void SetShow(bool show)
	{
		gameObject.SetActive(show);
	}

    void AddItem()
    {
        serverAccountInfo = ServerAccountManager.Instance.GetSreverAccountList(server).ToArray();
        for (int i = 0; i < serverAccountInfo.Length; i++)
        {
            ServerAccountInfo info = serverAccountInfo[i];

            GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "ServerAccountItem");
            go.transform.SetParent(grid.transform);
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            go.transform.localPosition = Vector3.zero;

            ServerAccountItem item = go.GetComponent<ServerAccountItem>();
            item.Init(server, info);
            accountList.Add(item);
        }

		// The first row takes 75 px and each further row adds 45 px; for example, 3 accounts give
		// 75 + 2 × 45 = 165.
		frame.height = 75 + ((serverAccountInfo.Length - 1) * 45);

		grid.Reposition();
    }
}
