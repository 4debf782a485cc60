// Stand-in for NGUI's UIButton, UIToggle, UIInput, UIProgressBar, UISlider and EventDelegate (Tasharen's NGUI plug-in, not available here), written from the game's calls.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public void Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName))
			return;

		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		for (System.Type type = mTarget.GetType(); type != null; type = type.BaseType)
		{
			MethodInfo method = type.GetMethod(mMethodName, flags | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (method != null)
			{
				method.Invoke(mTarget, null);
				return;
			}
		}
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate del in list.ToArray())
			del.Execute();
	}
}

// A button shows its state on the widget of its object: the default colour and normal sprite while enabled, the disabled colour while not.
public class UIButton : MonoBehaviour
{
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	bool mInit = false;
	Color mDefaultColor = Color.white;
	string mNormalSprite;

	UIWidget widget
	{
		get
		{
			UIWidget[] widgets = GetComponents<UIWidget>();
			return widgets.Length > 0 ? widgets[0] : null;
		}
	}

	void Init()
	{
		if (mInit)
			return;
		mInit = true;
		UIWidget w = widget;
		if (w != null)
			mDefaultColor = w.color;
		UISprite sprite = w as UISprite;
		if (sprite != null)
			mNormalSprite = sprite.spriteName;
	}

	void UpdateState()
	{
		UIWidget w = widget;
		if (w == null)
			return;
		// The colour is set at once here, while NGUI's UIButton tweens to the state colour over
		// its duration.
		w.color = isEnabled ? mDefaultColor : disabledColor;
		UISprite sprite = w as UISprite;
		if (sprite != null && !string.IsNullOrEmpty(mNormalSprite))
			sprite.spriteName = mNormalSprite;
	}

	public bool isEnabled
	{
		get
		{
			if (!enabled)
				return false;
			Collider col = GetComponent<Collider>();
			// With no Collider, this stub counts the button as enabled; NGUI's UIButton also
			// checks a Collider2D and returns false when neither exists.
			return col == null || col.enabled;
		}
		set
		{
			Init();
			Collider col = GetComponent<Collider>();
			if (col != null)
				col.enabled = value;
			else
				enabled = value;
			UpdateState();
		}
	}

	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; UpdateState(); }
	}

	public string normalSprite
	{
		get { Init(); return mNormalSprite; }
		set { Init(); mNormalSprite = value; UpdateState(); }
	}
}

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool mIsActive = false;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (mIsActive == value)
				return;
			mIsActive = value;
			EventDelegate.Execute(onChange);
		}
	}
}

// The typed text; its label shows it.
public class UIInput : MonoBehaviour
{
	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue = string.Empty;

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null)
				value = string.Empty;
			if (label != null)
				label.text = value;
			if (mValue == value)
				return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	/// <summary>
	/// This stub only stores the clamped value, while NGUI's UIProgressBar also redraws its
	/// foreground and runs onChange when the value changes.
	/// </summary>
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar
{
}
