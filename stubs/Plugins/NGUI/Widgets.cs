// Stand-in for NGUI's widgets, panel, root, anchor and camera (Tasharen's NGUI plug-in, not available here), written from the game's calls; nothing is rendered.
using System.Text.RegularExpressions;
using UnityEngine;

public class DoNotObfuscateNGUI : System.Attribute
{
}

public class UIWidget : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.RoundToInt(absolute);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint();

	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mDepth = 0;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;

	public Color color { get { return mColor; } set { mColor = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }

	// Widgets are centred on their position: the left anchor puts the left edge at the target's left edge + relative * target width + absolute.
	public void UpdateAnchors()
	{
		Transform target = leftAnchor.target;
		if (target == null)
			return;

		UIWidget targetWidget = target.GetComponent<UIWidget>();
		float targetWidth = targetWidget != null ? targetWidget.width : 0f;
		float left = target.position.x - targetWidth * 0.5f + leftAnchor.relative * targetWidth + leftAnchor.absolute;
		if (transform.parent != null)
			left -= transform.parent.position.x;

		Vector3 pos = transform.localPosition;
		pos.x = left + width * 0.5f;
		transform.localPosition = pos;
	}

	public void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y), pos.z);
		transform.localScale = Vector3.one;
	}
}

public class UISprite : UIWidget
{
	[HideInInspector][SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = string.Empty;
	[SerializeField] float mFillAmount = 1f;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	static readonly Regex symbol = new Regex(@"\[(?:[0-9A-Fa-f]{6}(?:[0-9A-Fa-f]{2})?|-|/?[bisu]|/?sub|/?sup)\]");

	[SerializeField] string mText = string.Empty;
	[SerializeField] int mFontSize = 16;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] int mSpacingX = 0;

	public Font trueTypeFont;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public string text
	{
		get { return mText; }
		set { mText = value ?? string.Empty; UpdateNGUIText(); }
	}

	public int fontSize { get { return mFontSize; } set { mFontSize = value; UpdateNGUIText(); } }
	public int spacingX { get { return mSpacingX; } set { mSpacingX = value; UpdateNGUIText(); } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; UpdateNGUIText(); } }

	// Size of the text as printed: half a font size per narrow (Latin) character, a whole one per wide (Hangul, CJK) character,
	// one font size per line; colour and style codes take no room. ResizeHeight wraps at the width, ClampContent cuts at the widget's size.
	public Vector2 printedSize
	{
		get
		{
			string visible = symbol.Replace(mText, string.Empty).Replace("\r", string.Empty);
			if (visible.Length == 0)
				return Vector2.zero;

			float maxWidth = 0f;
			int lines = 0;
			foreach (string line in visible.Split('\n'))
			{
				float x = 0f;
				foreach (char ch in line)
				{
					float w = (ch < 0x1100 ? mFontSize * 0.5f : mFontSize) + mSpacingX;
					if (mOverflow == Overflow.ResizeHeight && x > 0f && x + w > width)
					{
						maxWidth = Mathf.Max(maxWidth, x);
						lines++;
						x = 0f;
					}
					x += w;
				}
				maxWidth = Mathf.Max(maxWidth, x);
				lines++;
			}

			Vector2 size = new Vector2(maxWidth, lines * mFontSize);
			if (mOverflow == Overflow.ClampContent)
				size = new Vector2(Mathf.Min(size.x, width), Mathf.Min(size.y, height));
			return size;
		}
	}

	// Length of the colour/style code starting at index, 0 if none starts there.
	public static int ParseSymbol(string text, int index)
	{
		Match m = symbol.Match(text, index);
		return m.Success && m.Index == index ? m.Length : 0;
	}

	// Brings the widget's size up to date with its text, as the label's overflow setting asks.
	public void UpdateNGUIText()
	{
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight)
			return;

		Vector2 size = printedSize;
		if (mOverflow == Overflow.ResizeFreely)
			width = Mathf.CeilToInt(size.x);
		height = Mathf.CeilToInt(size.y);
	}
}

public class UIAtlas : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] int mDepth = 0;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
}

// Scales the interface under it as NGUI's fixed-size root does: the game's 1280 pixels of height (its design height)
// make 2 world units, the height an orthographic camera of size 1 shows.
public class UIRoot : MonoBehaviour
{
	const int manualHeight = 1280;

	void Awake()
	{
		float size = 2f / manualHeight;
		transform.localScale = new Vector3(size, size, size);
	}
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 pixelOffset = Vector2.zero;
}

public class UICamera : MonoBehaviour
{
	public LayerMask eventReceiverMask = -1;
}
