/*
 * Shows a review-request popup with a pulsing icon once every mission is complete, and reports the
 * player's answer back to stored preferences. Init loads the saved review date and must run before
 * Update does anything. Update shows the popup after 300 seconds of eligible time, and that time
 * only counts while the game is unpaused, the attendance and research windows are closed, and the
 * saved date is empty or at least one day old. While the popup is visible, Update also fades the
 * icon in and out. OnClick_Item opens the Review message box, and OnResult writes a new date to
 * PlayerPrefs.
 */
using UnityEngine;

public class ReviewUI : SingletonMono_Destroyable<ReviewUI>, iMessageBox
{
	public UnityEngine.GameObject main;

	public UISprite icon;

	public UILabel title;

	public UnityEngine.AnimationCurve curve;

	private bool inverseEffect;

	private float sumTime;

	private const float ANI_TIME = 0.5f;

	private const float SCALE_ANI_TIME = 0.4f;

	private float v;

	private float time;

	/// <summary>
	/// Seconds counted toward the next automatic Show; it is reset to 0 when the popup opens and
	/// after each answer.
	/// </summary>
	private float sumTimeForPopup;

	private string reviewDate
	{
		get;
		set;
	}

	private bool inited
	{
		get;
		set;
	}

	public void Init()
	{
		this.reviewDate = UnityEngine.PlayerPrefs.GetString("ReviewDate");
		this.inited = true;
	}

	public void Show()
	{
		if (!MissionManager.Instance.CompletedAllMission())
		{
			return;
		}
		if (AttendanceUI.Instance.IsShow())
		{
			return;
		}
		if (CompleteResearchUI.Instance.IsShow())
		{
			return;
		}
		this.main.SetActive(true);
		this.UpdateInfo();
	}

	public void Hide()
	{
		this.main.SetActive(false);
	}

	public bool IsShow()
	{
		return this.main.activeSelf;
	}

	private void Update()
	{
		if (!this.inited)
		{
			return;
		}
		if (GameManager.Instance.IsPause())
		{
			return;
		}
		if (!MissionManager.Instance.CompletedAllMission())
		{
			return;
		}
		if (AttendanceUI.Instance.IsShow())
		{
			return;
		}
		if (CompleteResearchUI.Instance.IsShow())
		{
			return;
		}
		bool flag = false;
		// An empty date means no answer has ever been stored, so the popup is eligible at once.
		if (this.reviewDate == string.Empty)
		{
			flag = true;
		}
		else if (Util.GetDiffDay(this.reviewDate) >= 1)
		{
			flag = true;
		}
		if (!flag)
		{
			return;
		}
		// For example, after 300 s of eligible frames the counter resets and Show is called, and
		// Show still re-checks the mission and window conditions.
		if (this.sumTimeForPopup < 300f)
		{
			this.sumTimeForPopup += UnityEngine.Time.deltaTime;
		}
		else
		{
			this.sumTimeForPopup = 0f;
			this.Show();
		}
		if (!this.main.activeSelf)
		{
			return;
		}
		// Fade period of 0.5 s: the alpha follows the curve forward over one period, then backward
		// over the next, then repeats.
		this.time = 0.5f;
		if (!this.inverseEffect)
		{
			this.sumTime = UnityEngine.Mathf.Clamp(this.sumTime + UnityEngine.Time.deltaTime, 0f, this.time);
			this.v = this.curve.Evaluate(this.sumTime / this.time);
		}
		else
		{
			this.sumTime = UnityEngine.Mathf.Clamp(this.sumTime + UnityEngine.Time.deltaTime, 0f, this.time);
			this.v = this.curve.Evaluate((this.time - this.sumTime) / this.time);
		}
		this.icon.color = new UnityEngine.Color(1f, 1f, 1f, this.v);
		// When a half-cycle finishes, the direction flips and the timer restarts, so a curve going
		// from 0 to 1 makes the icon fade in over 0.5 s and then out over 0.5 s.
		if (this.sumTime >= this.time)
		{
			this.inverseEffect = !this.inverseEffect;
			this.sumTime = 0f;
		}
	}

	public void UpdateInfo()
	{
		this.icon.spriteName = "quest";
		this.icon.width = 14;
		this.icon.height = 34;
		// Resetting the direction and timer makes every new Show begin with the forward fade.
		this.inverseEffect = false;
		this.sumTime = 0f;
		this.icon.transform.localScale = UnityEngine.Vector3.one;
		this.title.text = Locale.Text("게임은 재밌게 하고 계신가요?");
	}

	public void OnClick_Item()
	{
		SoundManager.PlayButtonClick();
		MessageBoxManager.Instance.Show(this, eMessageBoxType.Review);
		this.Hide();
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, UnityEngine.GameObject go)
	{
		if (messageBoxType != eMessageBoxType.Review)
		{
			return;
		}
		if (result == eMessageBoxResult.Confirm)
		{
			// Confirm stores the date from Util.GetAddDayTime(4), and any other result uses
			// argument 2. Update then stays idle until GetDiffDay on that date reaches 1.
			UnityEngine.PlayerPrefs.SetString("ReviewDate", Util.GetAddDayTime(4));
		}
		else
		{
			UnityEngine.PlayerPrefs.SetString("ReviewDate", Util.GetAddDayTime(2));
		}
		// The date is re-read from PlayerPrefs so the cached value matches exactly what was saved.
		this.reviewDate = UnityEngine.PlayerPrefs.GetString("ReviewDate");
		this.sumTimeForPopup = 0f;
	}
}
