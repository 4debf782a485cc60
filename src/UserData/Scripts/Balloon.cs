/*
 * Shows a pooled speech balloon that follows a unit's head on screen and sizes its frame to its
 * text. It hides itself after a set number of seconds and hands itself back to BalloonManager and
 * the pool. Init binds the unit and must come before Show, which reuses that unit.
 */
using UnityEngine;
using System.Collections;

public class Balloon : MonoBehaviour
{
    public UILabel content;
    public UISprite frame;
    public GameObject bottom;
    public UIPanel panel;

    public GameObject contentObject;

    private float showTime = 5.0f;
    private float sumTime;

    private Vector3 mainScreenPos = Vector3.zero;
    private Vector3 uiWorldPos = Vector3.zero;

    public PoolingObjectInfo poi;

    private Unit unit;

    public void Init(PoolingObjectInfo poi, string text, Unit unit, float duration)
    {
        // 말풍선 정보가 아직 결정되지 않았거나 없는유닛은 패스.
        if (unit == null)
            return;

        this.poi = poi;
        this.unit = unit;

        contentObject.SetActive(true);
        showTime = duration;

        Init();

        StartCoroutine(coInit(text, unit));
    }

    private void Init()
    {
        // The timer restarts and the panel depth resets each time a pooled balloon is reused.
        sumTime = 0;

        panel.depth = 0;

        UpdatePos();
    }

    public void Show(string text, float duration)
    {
        contentObject.SetActive(true);
        sumTime = 0;
        showTime = duration;

        UpdatePos();

        StartCoroutine(coInit(text, unit));

    }

    private IEnumerator coInit(string text, Unit unit)
    {
        content.text = text;

        // content 크기 갱신을 위해
        yield return null;

        // Adds padding around the label: a 120 x 40 label gives a 150 x 63 frame.
        frame.width = content.width + 30;
        frame.height = content.height + 23;

        UpdatePos();
    }

    private void Update()
    {
        if (!GameManager.IsInited())
            return;

        // Returning here while paused also stops the timer, so paused time doesn't count toward
        // showTime.
        if (GameManager.Instance.IsPause())
            return;

        UpdatePos();

        if (sumTime < showTime)
        {
            sumTime += Time.deltaTime;
        }
        else
        {
            sumTime = 0;
            DoHide();
        }
    }

    private void UpdatePos()
    {
        this.transform.position = unit.GetHeadPos().ToUIPosFromWorldPos();
    }

    public void DoHide()
    {
        // Deactivates first, then unregisters from the manager, then returns the object to the
        // pool.
        this.gameObject.SetActive(false);

        BalloonManager.Instance.DoDestroy(this);
        PoolingManager.Instance.ReturnInPooling(poi);
    }
}
