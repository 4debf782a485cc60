/*
 * Draws a bobbing "touch" arrow that follows a target object, to point the player at a UI element.
 * DoShow sets the target, the panel depth, the font and the render layer, then resets the
 * animation. Every frame, Update re-anchors the arrow to the target and animates the icon and the
 * label. DoHide deactivates the arrow and drops the target.
 */
using UnityEngine;

public class SelectArrow : SingletonMono_Destroyable<SelectArrow>
{
	public UIPanel panel;

	public UnityEngine.GameObject arrow;

	public UILabel touch;

	public UnityEngine.GameObject icon;

	public UnityEngine.AnimationCurve curve;

	private bool inverse;

	private float sumTime;

	private float v;

	private const float ANI_TIME = 0.4f;

	private UnityEngine.GameObject pivot;

	/// <summary>
	/// The label's starting local position, captured on the first DoShow. Zero doubles as the "not
	/// yet captured" marker.
	/// </summary>
	private UnityEngine.Vector3 orgTouchHerePos = UnityEngine.Vector3.zero;

	public void DoShow(UnityEngine.GameObject pivot, int depth = 300)
	{
		this.pivot = pivot;
		this.panel.depth = depth;
		if (this.orgTouchHerePos == UnityEngine.Vector3.zero)
		{
			this.orgTouchHerePos = this.touch.transform.localPosition;
		}
		if (DataManager.GetSystemLanguage() == UnityEngine.SystemLanguage.English)
		{
			this.touch.trueTypeFont = UIManager.Instance.combatTextFont;
		}
		else
		{
			this.touch.trueTypeFont = UIManager.Instance.defaultBoldFont;
		}
		// Depths below 2000 use the UI layer, and 2000 or more use the MessageBox layer, so the
		// arrow is rendered by the camera that draws the target.
		if (depth < 2000)
		{
			Util.SetLayer(base.transform, eLayerType.UI);
		}
		else
		{
			Util.SetLayer(base.transform, eLayerType.MessageBox);
		}
		this.touch.text = Locale.Text("터치");
		this.sumTime = 0f;
		this.inverse = false;
		this.UpdatePos();
		this.icon.transform.localPosition = UnityEngine.Vector3.zero;
		this.touch.transform.localScale = UnityEngine.Vector3.one;
		this.arrow.SetActive(true);
	}

	private void UpdatePos()
	{
		if (!this.arrow.activeSelf)
		{
			return;
		}
		// Without a target the arrow stays where it was last placed.
		if (this.pivot == null)
		{
			return;
		}
		base.gameObject.transform.position = this.pivot.transform.position;
		if (!WorldMap.Instance.IsShow())
		{
			this.touch.transform.localPosition = this.orgTouchHerePos;
			// Outside the world map the arrow is raised 50 units above the target, and the label
			// is restored to its starting position.
			base.gameObject.transform.localPosition += new UnityEngine.Vector3(0f, 50f, 0f);
		}
		else
		{
			UnityEngine.Vector3 vector = this.orgTouchHerePos;
			// On the world map the arrow stays on the target, and the label drops 10 units
			// instead.
			vector.y -= 10f;
			this.touch.transform.localPosition = vector;
		}
	}

	private void Update()
	{
		this.UpdatePos();
		// Same forward-then-backward curve cycle as in the other effects, with a 0.4 s
		// half-period.
		this.sumTime = UnityEngine.Mathf.Clamp(this.sumTime + UnityEngine.Time.deltaTime, 0f, 0.4f);
		if (!this.inverse)
		{
			this.v = this.curve.Evaluate(this.sumTime / 0.4f);
		}
		else
		{
			this.v = this.curve.Evaluate((0.4f - this.sumTime) / 0.4f);
		}
		// At a curve value of 0.5, the icon rises 10 units and the label scales to 1.05. At 1,
		// these are 20 units and 1.1.
		this.icon.transform.localPosition = new UnityEngine.Vector3(0f, this.v * 20f, 0f);
		float d = 1f + this.v * 0.1f;
		this.touch.transform.localScale = new UnityEngine.Vector3(d, d, d);
		if (this.sumTime >= 0.4f)
		{
			this.inverse = !this.inverse;
			this.sumTime = 0f;
		}
	}

	public void DoHide()
	{
		this.arrow.SetActive(false);
		// Clearing the target stops UpdatePos from moving the arrow until the next DoShow.
		this.pivot = null;
	}
}
