/*
 * Shows a notice page in an embedded UniWebView inside a message box. Show creates the web view
 * once, sets its layout and callbacks, stores the URL, and loads it 0.3 s later. The close button,
 * the page's Close message and a key event each hide or close the view, and isClosedWebView stops
 * a second hide. The static isOpened flag is set by Show and cleared 3 s after a close; a
 * successful SendQuickMessage result reloads the stored URL.
 */
using UnityEngine;

public class Notice : SingletonMono_Destroyable<Notice>, iWWWResult
{
    public GameObject webViewContainer;
    public UILabel title;
    public RectTransform pivotTransform;
    
    UniWebView webView;
    GameObject webViewGameObject;

    eURLType urlType;
    string url;
    bool isShow;
    /// <summary>
    /// True once any close path has hidden the web view; reset by each Show.
    /// </summary>
    bool isClosedWebView;

    /// <summary>
    /// Static, so it can be read without an instance. Set by Show and cleared by SetClosed.
    /// </summary>
    public static bool isOpened = false;

    public void Init()
    {
		Util.SetTitleFont(title);
	}

    private void WebView_OnKeyCodeReceived(UniWebView webView, int keyCode)
    {
        // Key code 4 closes the box only when the page has no history to go back to; otherwise
        // nothing happens here.
        if (keyCode == 4 && !webView.CanGoBack)
        {
            isClosedWebView = true;
            MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Close);
        }
    }

    public void Show(string url)
    {
        // Cancels a pending SetClosed from a recent close, so reopening within 3 s leaves isOpened
        // true. It also cancels a pending delayed load.
        CancelInvoke();
        // A web view is created only when none exists. A leftover game object without one is
        // destroyed first.
        if (webView == null)
        {
            if (webViewGameObject != null)
            {
                DestroyObject(webViewGameObject);
            }

            webViewGameObject = Util.CreateGameObject(eGamePrefabType.UI, "UniWebView");
            webViewGameObject.transform.SetParent(webViewContainer.transform);
            webViewGameObject.transform.localScale = new Vector3(1, 1, 1);
            webViewGameObject.transform.localPosition = Vector3.zero;

            webView = webViewGameObject.GetComponent<UniWebView>();
        }
        
        webView.ReferenceRectTransform = this.pivotTransform;
        webView.BackgroundColor = Util.ToColor(54, 41, 25);

        urlType = eURLType.Notice;

        title.text = Locale.Text("공지 사항");
        isOpened = true;

        webView.SetShowToolbar(false, false, true, false);

        webView.OnKeyCodeReceived += WebView_OnKeyCodeReceived;
        webView.OnMessageReceived += WebView_OnMessageReceived;

        this.url = url;
        isShow = true;
        isClosedWebView = false;
        // The page is shown and loaded 0.3 s later by the parameterless Show, using the url stored
        // above.
        Invoke("Show", 0.3f);
    }

    private void WebView_OnMessageReceived(UniWebView webView, UniWebViewMessage message)
    {
        if (message.RawMessage == "Close")
        {
            SoundManager.PlayButtonClick();

            // Ignored once the view is already closed, so a repeated Close message does not hide
            // it twice.
            if (isClosedWebView)
            {
                return;
            }

            if (webView == null)
            {
                return;
            }

            isClosedWebView = true;
            webView.Hide();
            isShow = false;
        }
    }

    void Show()
    {
        webView.Show();
        webView.Load(url);
    }

    public void OnClick_Close() 
	{	
		SoundManager.PlayButtonClick();

        // isOpened is cleared 3 s later on every path below, even when the view was already
        // closed.
        Invoke("SetClosed", 3.0f);

        if (isClosedWebView)
        {
            MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Close);
            return;
        }

        if (webView == null)
        {
            MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Close);
            return;
        }

        isClosedWebView = true;
        webView.Hide();
        isShow = false;
        MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Close);
    }

    public void Close()
    {
        // Does nothing unless a close path has already run, so an open view is not hidden by this
        // call alone.
        if (!isClosedWebView) return;
        if (webView == null)
        {
            return;
        }
        webView.Hide();
        isShow = false;

        Invoke("SetClosed", 3.0f);
    }

    public void Hide()
    {
        webView.Hide(false);
    }

    public bool IsShow()
    {
        return isShow;
    }

    void SetClosed()
    {
        isOpened = false;
    }

    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if (apiType == eServerAPIType.SendQuickMessage)
        {
            // Only a successful SendQuickMessage reloads the page, using the URL stored at Show.
            if (result == eServerResult.Success)
            {
                webView.Load(url);
            }
        }
    }
}
