/*
 * A pooled HP bar that follows one unit. Init binds the pooled object and the unit, resets the
 * scale and nickname, hides the bar but shows the content, and fills the bar from the unit's HP
 * ratio. BattleUpdate moves it to the unit's head position converted to UI space. Remove drops the
 * unit and returns the object to the pool, after which the update methods do nothing.
 */
using UnityEngine;

// 전투 유닛 머리 위의 HP 바
public class HPBar : MonoBehaviour
{
	public GameObject content;
	public GameObject hpBarObject;
	public UISprite hp;
	public UILabel nickname;

	PoolingObjectInfo poi;
	Unit unit;

	public void Init(PoolingObjectInfo poi, Unit unit)
	{
		this.poi = poi;
		this.unit = unit;

		transform.localScale = Vector3.one;

		nickname.text = string.Empty;
		nickname.gameObject.SetActive(false);

		ShowHPBar(false);
		// SetSow toggles the whole content, while ShowHPBar toggles only the bar inside it.
		SetSow(true);
		UpdateHPBar();
	}

	public void BattleUpdate()
	{
		if (unit == null)
			return;

		transform.position = unit.GetHpBarPosWorldPos().ToUIPosFromWorldPos();
	}

	public void UpdateHPBar()
	{
		if (unit == null)
			return;

		hp.fillAmount = unit.GetHPRatio();
	}

	public void ShowHPBar(bool show)
	{
		hpBarObject.SetActive(show);
	}

	public void SetSow(bool show)
	{
		content.SetActive(show);
	}

	public void SetScale(float scale)
	{
		transform.localScale = new Vector3(scale, scale, scale);
	}

	public void SetUserNickName(string nickname)
	{
		// The label is hidden for a null or empty nickname.
		this.nickname.gameObject.SetActive(string.IsNullOrEmpty(nickname) == false);
		this.nickname.text = nickname;
	}

	public void Remove()
	{
		unit = null;
		SingletonMono<PoolingManager>.Instance.ReturnInPooling(poi);
	}
}
