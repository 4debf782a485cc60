/*
 * Presents a grid of country flags so the user can pick one community country channel, then stores
 * that code in PlayerPrefs under a key the caller passes to Show. Show sets the key and labels; on
 * its first call only, it clears the grid and schedules AddItem 0.1 s later. AddItem builds one
 * FlagIconItem for each code that survives the exclusions, then snaps the scroll view back to the
 * top. SetSelectedLang highlights the flag with a matching code and enables the button.
 * OnClick_SettingLanguage writes the chosen code and closes the message box with Confirm.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectLanguage : MonoBehaviour
{
    public UIPanel panel;
    public UIGrid grid;
    public UILabel title;
    public UILabel info;
    public UILabel buttonLabel;
    public UIButton button;

    private SpringPanel springPanel;
    /// <summary>
    /// Two-letter codes in lower case, separated by commas. AddItem upper-cases and splits them, so
    /// every comparison against PlayerPrefs values and the user's location is made in upper case.
    /// </summary>
    private const string FLAGS = "ad,ae,af,ag,ai,al,am,an,ao,aq,ar,as,at,au,aw,az,ba,bb,bd,be,bf,bg,bh,bi,bj,bm,bn,bo,br,bs,bt,bw,by,bz,ca,cd,cf,cg,ch,ci,ck,cl,cm,cn,co,cr,cu,cv,cy,cz,de,dj,dk,dm,do,dz,ec,ee,eg,eh,er,es,et,fi,fj,fm,fo,fr,ga,gb,gd,ge,gg,gh,gi,gl,gm,gn,gp,gq,gr,gt,gu,gw,gy,hk,hn,hr,ht,hu,id,ie,il,im,in,iq,ir,is,it,je,jm,jo,jp,ke,kg,kh,ki,km,kn,kp,kr,kw,ky,kz,la,lb,lc,li,lk,lr,ls,lt,lu,lv,ly,ma,mc,md,me,mg,mh,mk,ml,mm,mn,mo,mq,mr,ms,mt,mu,mv,mw,mx,my,mz,na,nc,ne,ng,ni,nl,no,np,nr,nz,om,pa,pe,pf,pg,ph,pk,pl,pr,ps,pt,pw,py,qa,re,ro,rs,ru,rw,sa,sb,sc,sd,se,sg,si,sk,sl,sm,sn,so,sr,st,sv,sy,sz,tc,td,tg,th,tj,tl,tm,tn,to,tr,tt,tv,tw,tz,ua,ug,us,uy,uz,va,vc,ve,vg,vi,vn,vu,ws,ye,za,zm,zw";

    private string[] flags;

    /// <summary>
    /// Set on the first Show, so the grid is built only once per component. Later Show calls keep
    /// the existing flags and their highlight state.
    /// </summary>
    private bool inited;

    /// <summary>
    /// PlayerPrefs key that OnClick_SettingLanguage writes to. It is replaced on every Show, so one
    /// panel can fill different stored slots.
    /// </summary>
    private string key;
	/// <summary>
	/// Stays empty until SetSelectedLang finds a matching flag. UpdateButton relies on this empty
	/// value to keep the button disabled.
	/// </summary>
	private string selectedLang = string.Empty;
    private List<FlagIconItem> flagList = new List<FlagIconItem>();

    public void Show(string key)
    {
        this.key = key;

		// Puts the scroll panel one depth above the UIPanel on this object, so the flags draw over
		// it.
		panel.depth = GetComponent<UIPanel>().depth + 1;

        Util.SetTitleFont(title);
        title.text = Locale.Text("커뮤니티 국가 채널 선택");
        info.text = Locale.Text("추가할 국가 채널을 선택해주세요.");
        buttonLabel.text = Locale.Text("설정");

        if (!inited)
        {
            inited = true;

            Util.DestroyChild(grid.gameObject, true);

            // Invoke finds the method by its string name, so this string must match AddItem
            // exactly. The grid is filled 0.1 s after Show returns.
            Invoke("AddItem", 0.1f);
        }

		// Runs on every Show, even before the deferred AddItem has built any flags.
		UpdateButton();
    }

    void AddItem()
    {
        flagList.Clear();

        flags = FLAGS.ToUpper().Split(',');

        // Upper-cased so it can be compared with the upper-cased flag codes below.
        string location = DataManager.Instance.userData.userSaveData.location.ToString().ToUpper();

        // Codes already stored as OtherLang1 and OtherLang2 are left out, so a channel already
        // added is not offered again. A missing key returns an empty string, which matches no
        // flag.
        string other1 = PlayerPrefs.GetString("OtherLang1");
        string other2 = PlayerPrefs.GetString("OtherLang2");

        for (int i = 0; i < flags.Length; i++)
        {
            string lang = flags[i];
            if (lang == string.Empty)
            {
                continue;
            }

            // These five codes are never offered in this grid.
            if (lang == "KR" || lang == "US" || lang == "CN" || lang == "TW" || lang == "JP")
            {
                continue;
            }

            if (lang == other1 || lang == other2)
            {
                continue;
            }
     
            // The user's own location is left out as well. For example, a location of "DE" removes
            // the DE flag, while an empty location removes nothing.
            if (location != string.Empty)
            {
                if (lang == location)
                {
                    continue;
                }
            }

            GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "FlagIconItem");
            go.transform.SetParent(grid.transform);
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            go.transform.localPosition = Vector3.zero;

            FlagIconItem item = go.GetComponent<FlagIconItem>();
            item.Init(this, lang);

            // Only the highlight is set for the stored CommunityLanguage code. selectedLang and
            // the button are left as they were.
            if (lang == PlayerPrefs.GetString("CommunityLanguage"))
            {
                item.SetSelect(true);
            }

            flagList.Add(item);
        }

        ResetView();
    }

    /// <summary>
    /// Lays the grid out again and returns the clipped panel to its top. The fixed y of -97.46 and
    /// the zero clip offset put it back at its starting position. Any SpringPanel motion is stopped
    /// and retargeted to that position, so it cannot drag the view back to an old scroll offset.
    /// </summary>
    private void ResetView()
	{
        grid.Reposition();

        panel.transform.localPosition = new Vector3(0f, -97.46f, 0f);
        panel.clipOffset = new Vector2(0f, 0f);

        if (springPanel == null)
        {
            springPanel = panel.transform.GetComponent<SpringPanel>();
        }

        if (springPanel != null)
        {
            springPanel.StopAllCoroutines();
            springPanel.target = panel.transform.localPosition;
        }
    }

	/// <summary>
	/// Only disables the button. Enabling happens in SetSelectedLang once a flag matches.
	/// </summary>
	private void UpdateButton()
	{
		if (selectedLang == string.Empty)
		{
			button.isEnabled = false;
		}
	}

	public string GetSelectedLang()
	{
		return selectedLang;
	}

	/// <summary>
	/// Walks every flag, highlighting those whose code equals lang and clearing all others. If
	/// nothing matches, every flag is cleared, while selectedLang and the button keep their
	/// previous state.
	/// </summary>
	public void SetSelectedLang(string lang)
	{
		for(int i = 0; i < flagList.Count; i++)
		{
			FlagIconItem flag = flagList[i];
			if (flag.GetLang() == lang)
			{
				flag.SetSelect(true);

				selectedLang = flag.GetLang();

				button.isEnabled = true;
			}
			else
			{
				flag.SetSelect(false);
			}
        }
	}

	public void OnClick_SettingLanguage()
	{
		SoundManager.PlayButtonClick();

		PlayerPrefs.SetString(key, selectedLang);

		// Closing with Confirm passes a confirm result to whoever opened this message box.
		MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
	}
}
