/*
 * Runs the in-game community chat screen. Init sizes the rectangle that the native web view
 * follows and schedules the language buttons to be built. Show then creates a fresh UniWebView
 * bound to that rectangle and loads the community page for the active language. The active item in
 * langList decides the URL's language, with PlayerPrefs and the current locale as fallbacks. Typed
 * quick messages go to the server through WWWManager, and a successful reply reloads the page.
 * isShow and isClosedWebView track the web view, while the static isOpened stays true until
 * SetClosed runs three seconds after a close.
 */
using System;
using System.Collections.Generic;

using Sysanex;

using UnityEngine;

public class Community : SingletonMono_Destroyable<Community>, iWWWResult, iMessageBox {
    public GameObject webViewContainer;

    public UILabel title;
    public UIInput text;
    public UILabel textLabel;
    public UILabel sendButtonLabel;
    public UIButton sendButton;

    public RectTransform pivotTransform;
    public GameObject sendMessageObject;

    public UISprite frame;
    public UIGrid grid;

    public RectTransform canvas;
    public UIRoot uiRoot;

    /// <summary>
    /// Rebuilt on every Show; null until the first Show, which the close and show paths check for.
    /// </summary>
    UniWebView webView;
    GameObject webViewGameObject;
    /// <summary>
    /// Picks which controls UpdateUI shows; Show always sets it to CommunityQuickMessage.
    /// </summary>
    eURLType urlType;

    const int CHAT_WIDTH = 670;
    const int CHAT_HEIGHT = 936;

    /// <summary>
    /// Gates Update, so the send cooldown and button state only change while the screen is shown.
    /// </summary>
    bool isShow = false;
    /// <summary>
    /// Set by every close path once the web view is hidden, so a second close request does not hide
    /// it again.
    /// </summary>
    bool isClosedWebView = false;

    public static bool isOpened = false;

    List<LanguageItem> langList = new List<LanguageItem>();

    /// <summary>
    /// Cooldown timer and flag: OnClick_Send clears canInputChat, and Update sets it back after
    /// sumTime passes 10 seconds.
    /// </summary>
    float sumTime;
    bool canInputChat = true;

    float orgUIRootScaleX = 0.0015625f;
    float orgUIRootScaleY = 0.0015625f;

    public void Init()
    {
        Util.SetTitleFont(title);
        title.text = Locale.Text("커뮤니티");

        sendButtonLabel.text = Locale.Text("전송");

        // The canvas takes the raw pixel size of the screen.
        Vector2 pos = canvas.sizeDelta;
        pos.Set(Screen.width, Screen.height);
        canvas.sizeDelta = pos;

        float orgRatio = 9.0f / 16.0f;
        float screenRatio = (float)Screen.width / (float)Screen.height;
        float diffRatio = orgRatio - screenRatio;

        pos = pivotTransform.sizeDelta;
        // Scales the 670x936 chat area from a 720x1280 layout; on 1080x1920 this gives 1.5*670 =
        // 1005 by 1.5*936 = 1404.
        pos.x = ((float)Screen.width / 720.0f) * CHAT_WIDTH;
        pos.y = ((float)Screen.height / 1280.0f) * CHAT_HEIGHT;

        // Only exact resolutions listed here get a fixed pixel trim after scaling, and only the
        // first match applies; any other size keeps the scaled value.
        if (Screen.width == 1440 && Screen.height >= 2800)
        {
            pos.y -= 330;
        }
        else if(Screen.width == 1536 && Screen.height == 2048)
        {
            pos.x -= 350;
        }
        else if (Screen.width == 1440 && Screen.height == 2678)
        {
            pos.y -= 80;
        }
        else if (Screen.width == 1440 && Screen.height == 2560)
        {
            pos.y -= 80;
        }
        else if (Screen.width == 1440 && Screen.height == 2880)
        {
            pos.y -= 250;
        }
        else if (Screen.width == 1125 && Screen.height == 2436)
        {
            pos.y -= 330;
        }
        else if (Screen.width == 1600 && Screen.height == 2560)
        {
            pos.x -= 130;
        }
        else if (Screen.width == 1200 && Screen.height == 1920)
        {
            pos.x -= 100;
        }
        else if (Screen.width == 1080 && Screen.height == 2220)
        {
            pos.y -= 200;
        }
        else if (Screen.width == 1080 && Screen.height == 2160)
        {
            pos.y -= 160;
        }
        else if (Screen.width == 1080 && Screen.height == 2280)
        {
            pos.y -= 200;
        }
        else if (Screen.width == 1080 && Screen.height == 2240)
        {
            pos.y -= 200;
        }
        else if (Screen.width == 2048 && Screen.height == 2732)
        {
            pos.x -= 500;
            pos.y -= 20;
        }
        else if (Screen.width == 480 && Screen.height == 800)
        {
            pos.x -= 20;
        }
        else if (Screen.width == 768 && Screen.height == 1280)
        {
            pos.x -= 40;
        }

        pivotTransform.sizeDelta = pos;
        // Old language items are removed now, and AddLanguage runs 0.1 s later; a Show before then
        // cancels it through CancelInvoke.
        Util.DestroyChild(grid.gameObject, true);
        Invoke("AddLanguage", 0.1f);
    }

    public void SetTitle(string title)
    {
        this.title.text = title;
    }

    void Update()
    {
        if (isShow == false)
            return;

        if (canInputChat == false)
        {
            // Counts up to 10 seconds after a send and then re-enables input.
            if (sumTime < 10.0f)
                sumTime += Time.deltaTime;
            else
                canInputChat = true;
        }

        // The button is enabled only when there is text and the cooldown is over.
        if (text.value.Length == 0)
            sendButton.isEnabled = false;
        else
            sendButton.isEnabled = canInputChat;
    }

    void AddLanguage()
    {
        // Only the list is cleared here; Init already destroyed the item objects under the grid.
        langList.Clear();

        // The first four default buttons start with the current locale's language, and any other
        // locale starts with EN.
        switch (Singleton<Locale>.Instance.GetCurrentSupportLanguage())
        {
            case eSupportLanguage.Korean:
                AddLanguage(true, "KR");
                AddLanguage(true, "EN");
                AddLanguage(true, "JP");
                AddLanguage(true, "CN");
                break;
            case eSupportLanguage.Japanese:
                AddLanguage(true, "JP");
                AddLanguage(true, "EN");
                AddLanguage(true, "KR");
                AddLanguage(true, "CN");
                break;
            case eSupportLanguage.ChineseSimplified:
                AddLanguage(true, "CN");
                AddLanguage(true, "EN");
                AddLanguage(true, "KR");
                AddLanguage(true, "JP");
                break;
            default:
                AddLanguage(true, "EN");
                AddLanguage(true, "KR");
                AddLanguage(true, "JP");
                AddLanguage(true, "CN");
                break;
        }

        // A locale flag among these five adds one extra default button. Otherwise the saved
        // location, upper-cased, is added unless already present, so "kr" becomes "KR", is found,
        // and is skipped.
        if (Singleton<Locale>.Instance.GetCurrentSupportLanguageFlag() == "DE"
            || Singleton<Locale>.Instance.GetCurrentSupportLanguageFlag() == "RU" 
            || Singleton<Locale>.Instance.GetCurrentSupportLanguageFlag() == "BR"
            || Singleton<Locale>.Instance.GetCurrentSupportLanguageFlag() == "PL"
            || Singleton<Locale>.Instance.GetCurrentSupportLanguageFlag() == "ES"
        )
        {
            AddLanguage(true, Singleton<Locale>.Instance.GetCurrentSupportLanguageFlag());
        }
        else if (Singleton<DataManager>.Instance.userData.userSaveData.location != string.Empty)
        {
            string lang = Singleton<DataManager>.Instance.userData.userSaveData.location.ToString().ToUpper();
            if (!IsInMyLanguage(lang))
                AddLanguage(true, lang);
        }

        // Two user-chosen slots come from PlayerPrefs; a missing key yields an empty string and
        // the item is still created.
        AddLanguage(false, PlayerPrefs.GetString("OtherLang1"), "OtherLang1");
        AddLanguage(false, PlayerPrefs.GetString("OtherLang2"), "OtherLang2");

        grid.Reposition();

        // Passing false only marks the active item and loads nothing.
        ChangeLangeuage(GetActiveLanguage(), false);
    }

    void AddLanguage(bool defaultButton, string lang, string key = "")
    {
        // Each item gets unit scale and zero position so grid.Reposition can lay it out; key is
        // the PlayerPrefs key the slot came from, empty for default buttons.
        var go = Util.CreateGameObject(eGamePrefabType.UI, "LanguageItem");
        go.transform.SetParent(grid.transform);
        go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        go.transform.localPosition = Vector3.zero;

        var item = go.GetComponent<LanguageItem>();
        item.Init(defaultButton, lang, key);
        langList.Add(item);
    }

    void WebView_OnKeyCodeReceived(UniWebView webView, int keyCode)
    {
        // On key code 4 with no page history, the view is marked closed before the message box
        // closes.
        if (keyCode == 4 && webView.CanGoBack == false)
        {
            isClosedWebView = true;
            SingletonMono_Destroyable<MessageBoxManager>.Instance.CloseMessageBox(eMessageBoxResult.Close);
        }
    }

    public void Show()
    {
        // With no arguments this cancels every pending Invoke on this component: AddLanguage,
        // SetClosed, DelayShow and an earlier ShowWeb.
        CancelInvoke();

        // Destroys the previous web view so only one exists.
        if (webViewGameObject != null)
        {
            DestroyObject(webViewGameObject);
        }

        webViewGameObject = Util.CreateGameObject(eGamePrefabType.UI, "UniWebView");
        webViewGameObject.transform.SetParent(webViewContainer.transform);
        webViewGameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        webViewGameObject.transform.localPosition = Vector3.zero;

        webView = webViewGameObject.GetComponent<UniWebView>();
        webView.AddUrlScheme("EverybodyRPG");
        webView.OnKeyCodeReceived += WebView_OnKeyCodeReceived;
        webView.OnMessageReceived += WebView_OnMessageReceived;
        // Binds the view to the rectangle sized in Init; UpdateFrame applies it now.
        webView.ReferenceRectTransform = pivotTransform;
        webView.UpdateFrame();
        webView.BackgroundColor = Util.ToColor(54, 41, 25);

        // Quick-message mode makes UpdateUI show the send area.
        urlType = eURLType.CommunityQuickMessage;
        SingletonMono_Destroyable<UIManager>.Instance.SetShowNewMessageIcon(false);

        UpdateUI();
        isOpened = true;
        webView.SetShowToolbar(false, false, true, false);
        isShow = true;
        isClosedWebView = false;

        // If the active item already holds this language, ChangeLangeuage returns at once; the
        // page then loads through ShowWeb 0.3 s later.
        ChangeLangeuage(GetActiveLanguage());
        Invoke("ShowWeb", 0.3f);
    }

    public string GetCommunityURL()
    {
        // With active language "JP", this gives the default chat URL followed by
        // /Community3/?Language=JP&OS=…&UserNo=…&Mode=list.
        return string.Format("{0}/Community3/?Language={1}&OS={2}&UserNo={3}&Mode=list",
            DataManager.GetDefaultChatURL(), GetActiveLanguage(), Util.GetOS(), Singleton<DataManager>.Instance.GetUserNo());
    }

    string GetActiveLanguage(bool justCheckInList = false)
    {
        // The first active item in list order wins.
        for (int i = 0; i < langList.Count; i++)
        {
            if (langList[i].IsActive())
                return langList[i].GetLanguage();
        }

        // With justCheckInList, "nothing active" comes back as empty instead of the saved
        // fallback, which ChangeLangeuage relies on.
        if(justCheckInList)
        {
            return string.Empty;
        }

        return GetSavedActiveLanguage();
    }

    public static string GetSavedActiveLanguage()
    {
        // Uses the saved choice, else maps four locales; any other locale leaves the result empty.
        string lang = PlayerPrefs.GetString("CommunityLanguage", string.Empty);
        if (lang == string.Empty)
        {
            switch (Singleton<Locale>.Instance.GetCurrentSupportLanguage())
            {
                case eSupportLanguage.English:
                    lang = "EN";
                    break;
                case eSupportLanguage.Korean:
                    lang = "KR";
                    break;

                case eSupportLanguage.Japanese:
                    lang = "JP";
                    break;

                case eSupportLanguage.ChineseSimplified:
                    lang = "CN";
                    break;

            }
        }
        return lang;
    }

    void UpdateUI()
    {
        // Notice hides the send area; other types leave it unchanged.
        switch (urlType)
        {
            case eURLType.Notice:
                SetShowSendMessageObject(false);
                break;
            case eURLType.CommunityQuickMessage:
                SetShowSendMessageObject(true);
                break;
        }
    }

    void SetShowSendMessageObject(bool show)
    {
        sendMessageObject.SetActive(show);
    }

    void WebView_OnMessageReceived(UniWebView webView, UniWebViewMessage message)
    {
        // A "Close" message from the page hides only the web view, not the message box; the flag
        // stops a second hide.
        if (message.RawMessage == "Close")
        {
            SoundManager.PlayButtonClick();
            if (isClosedWebView)
                return;

            if (webView == null)
                return;

            isClosedWebView = true;
            webView.Hide();
            isShow = false;
        }
        else
        {
            // Any other message is read as a user-info request. The web view stays hidden while
            // the box is open and returns via OnResult and DelayShow; int.Parse throws if userNo
            // is not a whole number.
            SetWebViewShow(false);
            SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.ShowUserInfo, int.Parse(message.Args["userNo"]));
        }
    }

    public void ShowWeb()
    {
        // Each call shows the view and loads the URL again.
        webView.Show();
        webView.Load(GetCommunityURL());
    }

    public void OnClick_SendMessage()
    {
        SingletonMono_Destroyable<UIManager>.Instance.SetDontPause(30);
    }

    public void OnClick_Close()
    {
        SoundManager.PlayButtonClick();

        // SetClosed is scheduled on every path, so isOpened stays true for three more seconds; the
        // message box closes on every path.
        Invoke("SetClosed", 3.0f);
        if (isClosedWebView)
        {
            SingletonMono_Destroyable<MessageBoxManager>.Instance.CloseMessageBox(eMessageBoxResult.Close);
            return;
        }

        if (webView == null)
        {
            SingletonMono_Destroyable<MessageBoxManager>.Instance.CloseMessageBox(eMessageBoxResult.Close);
            return;
        }

        isClosedWebView = true;
        webView.Hide();
        isShow = false;
        SingletonMono_Destroyable<MessageBoxManager>.Instance.CloseMessageBox(eMessageBoxResult.Close);
    }

    public void Close()
    {
        // Acts only after a close path has set isClosedWebView and a web view exists.
        if (isClosedWebView == false)
            return;

        if (webView == null)
            return;

        webView.Hide();
        isShow = false;
        Invoke("SetClosed", 3.0f);
    }

    public void Hide()
    {
        webView.Hide();
    }

    public bool IsShow()
    {
        return isShow;
    }

    void SetClosed()
    {
        isOpened = false;
    }

    public void OnClick_Send()
    {
        SoundManager.PlayButtonClick();

        // Line breaks ride through ToPlainText as a placeholder and become <br> afterwards.
        string message = text.value.Replace(Environment.NewLine, "___");
        message = Util.ToPlainText(message);
        message = message.Replace("___", "<br>");
        SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.SendQuickMessage, message);
        text.value = string.Empty;
        textLabel.text = string.Empty;

        // The box is cleared and the 10 s cooldown starts before the server replies.
        sumTime = 0;
        canInputChat = false;
    }

    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if (apiType == eServerAPIType.SendQuickMessage)
        {
            if (result == eServerResult.Success)
            {
                // Only a successful send reloads the page; on failure the text is already gone.
                webView.Load(GetCommunityURL());
            }
        }
    }

    public void ChangeLangeuage(string lang , bool showWebView = true)
    {
        // Asking for the language already active is a no-op, with no reload.
        if (GetActiveLanguage(true) == lang)
            return;

        // Every item whose language matches becomes active and the rest inactive; if none matches,
        // all end inactive and GetActiveLanguage falls back to the saved value.
        for (int i = 0; i < langList.Count; i++)
        {
            if (langList[i].GetLanguage() == lang)
            {
                langList[i].SetActiveLanguage(true);
            }
            else
            {
                langList[i].SetActiveLanguage(false);
            }
        }

        if (showWebView)
            ShowWeb();
    }

    public void SetWebViewShow(bool show)
    {
        // Showing without a web view runs the full Show, which recreates and loads it; hiding
        // without one does nothing.
        if (show)
        {
            if (webView == null)
            {
                Show();
            }
            else
            {
                webView.Show();
            }
        }
        else
        {
            if (webView == null)
                return;

            webView.Hide();
        }
    }

    /// <summary>
    /// Linear search, used to keep the saved location from duplicating an existing button.
    /// </summary>
    bool IsInMyLanguage(string lang)
    {
        for(int i = 0; i < langList.Count; i++)
        {
            if (langList[i].GetLanguage() == lang)
                return true;
        }
        return false;
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        if (messageBoxType == eMessageBoxType.ShowUserInfo)
        {
            // Once the user-info box closes, the web view returns 0.1 s later.
            Invoke("DelayShow", 0.1f);
        }
    }

    void DelayShow()
    {
        SetWebViewShow(true);
    }
}
