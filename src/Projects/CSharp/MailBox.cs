/*
 * The mail window. Show clears the list, and 0.1 seconds later AddItem creates one MailBoxItem per
 * mail held in the user data. UpdateInfo switches the empty-mail notice and the get-all button
 * according to the current mail count. Each MailBoxItem also calls UpdateInfo back after it is
 * claimed.
 */
using UnityEngine;

public class MailBox : MonoBehaviour, iWWWResult
{
    public UIPanel panel;
    public UIGrid grid;
    public UILabel title;
    public UIButton buttonGetAll;
    public UILabel buttonGetAllLabel;
    public UILabel info;

    SpringPanel springPanel;

    public void Show()
    {
        this.panel.depth = GetComponent<UIPanel>().depth + 1;

        // The window starts out as if the mailbox were empty; UpdateInfo corrects this once the
        // list is built.
        this.buttonGetAll.isEnabled = false;
        this.info.gameObject.SetActive(true);
        this.info.text = Locale.Text("받은 메일이 없습니다.");

        Util.SetTitleFont(this.title);
        this.title.text = Locale.Text("메일 박스");
        Util.DestroyChild(this.grid.gameObject);

        Invoke("AddItem", 0.1f);
    }

    public void AddItem()
    {
        UpdateInfo();

        var mailList = Singleton<DataManager>.Instance.userData.GetMailList();
        for (int i = 0; i < mailList.Count; ++i)
        {
            var obj = Util.CreateGameObject(eGamePrefabType.UI, "MailBoxItem");
            obj.transform.SetParent(this.grid.transform);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;

            var item = obj.GetComponent<MailBoxItem>();
            item.Init(this, mailList[i]);
        }

        ResetView();
    }

    public void UpdateInfo()
    {
        this.grid.Reposition();

        if(Singleton<DataManager>.Instance.userData.GetMailList().Count > 0)
        {
            this.info.gameObject.SetActive(false);
            this.buttonGetAll.isEnabled = true;
        }
        else
        {
            this.info.gameObject.SetActive(true);
            this.buttonGetAll.isEnabled = false;
        }
    }

    void ResetView()
    {
        this.grid.Reposition();
        // Scrolls back to the top and stops any SpringPanel movement, so the spring does not drag
        // the list back to an old position.
        this.panel.transform.localPosition = new Vector3(0.0f, -173.5f, 0.0f);
        this.panel.clipOffset = new Vector2(0.0f, 0.0f);

        if (this.springPanel == null)
            this.springPanel = this.panel.transform.GetComponent<SpringPanel>();

        if (this.springPanel != null)
        {
            this.springPanel.StopAllCoroutines();
            this.springPanel.target = this.panel.transform.localPosition;
        }
    }

    public void OnClick_GetAll()
    {
        SoundManager.PlayButtonClick();

        // GetComponentsInChildren skips inactive objects by default, so rows already claimed and
        // hidden are not claimed again. A row that stops on a full inventory stays visible.
        foreach (var item in this.grid.gameObject.GetComponentsInChildren<MailBoxItem>())
            item.OnClick_Get();

        UpdateInfo();
    }

    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
    }
}
