/*
 * Shows a panel listing the player's currencies. Show sets the labels and clears the grid.
 * AddAssetList fills the grid 0.1 s later, and ResetView then returns the panel to a fixed scroll
 * start.
 */
using UnityEngine;
using Sysanex;

public class MyAssetList : MonoBehaviour 
{
	public UILabel title;
	public UILabel abbLabel;
	public UILabel realLabel;
	public UIPanel panel;
	public UIGrid grid;
	
    SpringPanel springPanel;
  
	public void Show()
    {
		panel.depth = gameObject.GetComponent<UIPanel>().depth+1;
		Util.SetTitleFont(title);
		title.text = Locale.Text("내 재화 정보");
		abbLabel.text = Locale.Text("축약 수치");
		realLabel.text = Locale.Text("실제 수치");
        Util.DestroyChild(grid.gameObject);
        Invoke("AddAssetList", 0.1f);
    }

    void AddAssetList()
    {
		// Makes one AssetListItem for each eAssetType value from 0 through 7, in that order.
		for(int i = 0; i < 8; i++){
			GameObject item = Util.CreateGameObject(eGamePrefabType.UI, "AssetListItem");
			item.transform.SetParent(grid.transform);
			item.transform.localScale = new Vector3(1, 1, 1);
			item.transform.localPosition = Vector3.zero;

			AssetListItem assetItem = item.GetComponent<AssetListItem>();
			assetItem.Init((eAssetType)i);
		}
		ResetView();
    }

    void ResetView()
    {
		grid.Reposition();
		panel.transform.localPosition = new Vector3(0, 0, 0);
		panel.clipOffset = new Vector2(0, -273.7f);

		if(springPanel == null)
			springPanel = panel.transform.GetComponent<SpringPanel>();
		
		// Retargeting the spring to the position just set keeps it from dragging the panel
		// elsewhere.
		if(springPanel != null){
			springPanel.StopAllCoroutines();
			springPanel.target = panel.transform.localPosition;
		}
    }
}
