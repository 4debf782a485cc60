// Replacement of the UniWebView plug-in (UniWebView, UniWebViewMessage), written from the game's calls: no browser here, so the view opens nothing but holds its url, frame and visibility, reports messages for its url schemes and the back key as the plug-in's events.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Acts as a web view with no browser. Load raises OnMessageReceived for urls whose scheme is
/// registered, matched case-insensitively. Any other url is logged and pushed onto a history whose
/// top is Url. While shown, Escape pops a page if more than one is held and reports key code 4.
/// </summary>
public class UniWebView : MonoBehaviour
{
	public delegate void MessageReceivedDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate void KeyCodeReceivedDelegate(UniWebView webView, int keyCode);

	public event MessageReceivedDelegate OnMessageReceived;
	public event KeyCodeReceivedDelegate OnKeyCodeReceived;

	public RectTransform ReferenceRectTransform { get; set; }
	public Color BackgroundColor { get; set; }
	public Rect Frame { get; set; }

	readonly List<string> schemes = new List<string> { "uniwebview" };
	readonly List<string> history = new List<string>();
	bool visible;
	bool showToolbar;

	public string Url
	{
		get { return history.Count == 0 ? string.Empty : history[history.Count - 1]; }
	}

	public bool CanGoBack
	{
		get { return history.Count > 1; }
	}

	public void AddUrlScheme(string scheme)
	{
		if (!schemes.Contains(scheme))
			schemes.Add(scheme);
	}

	public void SetShowToolbar(bool show, bool animated = false, bool onTop = true, bool adjustInset = false)
	{
		showToolbar = show;
	}

	public void UpdateFrame()
	{
		if (ReferenceRectTransform != null)
			Frame = ReferenceRectTransform.rect;
	}

	public bool Show(bool fade = false)
	{
		UpdateFrame();
		visible = true;
		return true;
	}

	public bool Hide(bool fade = false)
	{
		visible = false;
		return true;
	}

	public void Load(string url)
	{
		UniWebViewMessage message = new UniWebViewMessage(url);
		foreach (string scheme in schemes)
		{
			if (string.Equals(scheme, message.Scheme, StringComparison.OrdinalIgnoreCase))
			{
				if (OnMessageReceived != null)
					OnMessageReceived(this, message);
				return;
			}
		}
		history.Add(url);
		Debug.Log("UniWebView: " + url);
	}

	void Update()
	{
		if (visible && Input.GetKeyDown(KeyCode.Escape))
		{
			if (CanGoBack)
				history.RemoveAt(history.Count - 1);
			if (OnKeyCodeReceived != null)
				OnKeyCodeReceived(this, 4);
		}
	}
}

public struct UniWebViewMessage
{
	public string RawMessage { get; private set; }
	public string Scheme { get; private set; }
	public string Path { get; private set; }
	public Dictionary<string, string> Args { get; private set; }

	public UniWebViewMessage(string rawMessage) : this()
	{
		RawMessage = rawMessage;
		Args = new Dictionary<string, string>();
		int schemeEnd = rawMessage.IndexOf("://", StringComparison.Ordinal);
		string rest = rawMessage;
		Scheme = string.Empty;
		if (schemeEnd >= 0)
		{
			Scheme = rawMessage.Substring(0, schemeEnd);
			rest = rawMessage.Substring(schemeEnd + 3);
		}
		int query = rest.IndexOf('?');
		Path = Uri.UnescapeDataString(query >= 0 ? rest.Substring(0, query) : rest);
		if (query < 0)
			return;
		foreach (string pair in rest.Substring(query + 1).Split('&'))
		{
			if (pair.Length == 0)
				continue;
			int eq = pair.IndexOf('=');
			string key = Uri.UnescapeDataString(eq >= 0 ? pair.Substring(0, eq) : pair);
			Args[key] = eq >= 0 ? Uri.UnescapeDataString(pair.Substring(eq + 1)) : string.Empty;
		}
	}
}
