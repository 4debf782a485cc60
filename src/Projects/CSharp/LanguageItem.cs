/*
 * One language slot in the community screen's language bar. Init sets the slot's language code and
 * flag sprite. A default slot always shows its language, while a non-default slot with no language
 * shows a plus button that opens the language picker. The picker's confirmed choice is read back
 * from PlayerPrefs in OnResult.
 */
using UnityEngine;

public class LanguageItem : MonoBehaviour, iMessageBox
{
    public UISprite icon;
    public UILabel label;
    public GameObject activeFrame;
    public GameObject plusObject;

    string lang = string.Empty;
    bool defaultButton;
    /// <summary>
    /// PlayerPrefs key that OnResult reads the picked language from; it is also handed to the
    /// picker.
    /// </summary>
    string key;

    public void Init(bool defaultButton, string lang, string key = "")
    {
        this.lang = lang;
        this.defaultButton = defaultButton;
        this.key = key;

        this.label.text = lang;
        // EN uses the "us" sprite and any other code uses its lowercased code, except CN for users
        // whose saved location is TW or HK, who get that region's sprite.
        if (lang == "EN")
        {
            this.icon.spriteName = "us";
        }
        else if (lang == "CN")
        {
            string country = Singleton<DataManager>.Instance.userData.userSaveData.location.ToString().ToUpper();
            if (country == string.Empty)
            {
                this.icon.spriteName = this.lang.ToLower();
            }
            else
            {
                if (country == "TW" || country == "HK")
                {
                    this.icon.spriteName = country.ToLower();
                }
                else
                {
                    this.icon.spriteName = this.lang.ToLower();
                }
            }
        }
        else
        {
            this.icon.spriteName = this.lang.ToLower();
        }
        // A newly initialised slot starts unselected; SetActiveLanguage marks the current one.
        this.activeFrame.SetActive(false);
        UpdateButton();
    }

    void UpdateButton()
    {
        if(this.defaultButton == true)
        {
            this.icon.gameObject.SetActive(true);
            this.label.gameObject.SetActive(true);
            this.plusObject.SetActive(false);
        }
        else
        {
            if (this.lang == string.Empty)
            {
                this.icon.gameObject.SetActive(false);
                this.label.gameObject.SetActive(false);
                this.plusObject.SetActive(true);
            }
            else
            {
                this.icon.gameObject.SetActive(true);
                this.label.gameObject.SetActive(true);
                this.plusObject.SetActive(false);
            }
        }
    }

    public void SetActiveLanguage(bool active)
    {
        this.activeFrame.SetActive(active);

        // Only activation writes the shared CommunityLanguage preference; deactivating a slot
        // leaves the stored value as it was.
        if(active == true)
            PlayerPrefs.SetString("CommunityLanguage", this.lang);
    }

    public string GetLanguage()
    {
        return this.lang;
    }

    public void OnClick_ChangeLang()
    {
        SoundManager.PlayButtonClick();

        if (this.activeFrame.activeSelf == false)
        {
            Community.Instance.ChangeLangeuage(this.lang, true);
            Community.Instance.SetWebViewShow(true);
        }
        else
        {
            // Clicking the already active default slot does nothing.
            if(this.defaultButton == false)
            {
                Community.Instance.SetWebViewShow(false);
                MessageBoxManager.Instance.Show(this, eMessageBoxType.SelectLanguage, this.key);
            }
        }
    }

    public bool IsActive()
    {
        return this.activeFrame.activeSelf;
    }

    public void OnClick_Plus()
    {
        SoundManager.PlayButtonClick();

        Community.Instance.SetWebViewShow(false);
        MessageBoxManager.Instance.Show(this, eMessageBoxType.SelectLanguage, this.key);
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        if (messageBoxType == eMessageBoxType.SelectLanguage)
        {
            if (result == eMessageBoxResult.Confirm)
            {
                // Confirm expects the choice to be stored under this slot's key. The sprite is
                // taken straight from the lowercased code, without the CN region check that Init
                // does.
                this.lang = PlayerPrefs.GetString(this.key);
                this.icon.spriteName = this.lang.ToLower();
                this.label.text = this.lang;
                UpdateButton();
            }

            // The web view that was hidden before the picker opened is shown again, whether the
            // picker was confirmed or not.
            Community.Instance.ShowWeb();
        }
    }
}
