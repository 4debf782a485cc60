/*
 * Floats a remaining-time label under a world-map unit and shows it only while that unit's dungeon
 * cannot be entered.
 */
using UnityEngine;

public class RemainProgressItem : MonoBehaviour
{
	public GameObject content;
	public UILabel remainTime;

	private WorldMapUnit pivotUnit;

	//----------

	public void Init(WorldMapUnit pivotUnit)
	{
		this.pivotUnit = pivotUnit;

		this.UpdateInfo();

		// Projects the unit through the unit camera to screen space and back through the UI
		// camera, then shifts 50 down plus the dungeon's own offset in local space.
		Vector3 pos = WorldMap.Instance.unitCamera.WorldToScreenPoint(pivotUnit.gameObject.transform.position);
		Vector3 worldPos = WorldMap.Instance.uiCamera.ScreenToWorldPoint(pos);

		this.transform.position = worldPos;

		Vector3 localPos = this.transform.localPosition;
		localPos.y += -50f;
		localPos.x += pivotUnit.GetDungeonInfo().remainTimeUIOffsetPos.x;
		localPos.y += pivotUnit.GetDungeonInfo().remainTimeUIOffsetPos.y;

		this.transform.localPosition = localPos;
	}

	//-----------

	private void Update()
	{
		if( false == GameManager.inited )
		{
			return;
		}

		if( null == pivotUnit )
		{
			return;
		}

		if( false == WorldMap.Instance.IsShow() )
		{
			return;
		}

		// Refreshes about once every 60 frames, and only once the game is initialized, a unit is
		// set and the world map is showing.
		if( 0 == Time.frameCount % 60 )
		{
			this.UpdateInfo();
		}
	}

	private void UpdateInfo()
	{
		// Content is hidden when the dungeon can be entered, and the time text is only updated
		// when it cannot.
		content.SetActive( false == pivotUnit.GetDungeonInfo().CanEnter() );

		if( true == pivotUnit.GetDungeonInfo().CanEnter() )
		{
			return;
		}

		remainTime.text = pivotUnit.GetDungeonInfo().GetRemainTimeShort();
	}
}
