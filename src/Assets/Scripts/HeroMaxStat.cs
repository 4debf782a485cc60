/*
 * Runs a window that raises a hero's base stat grades to maximum for jewels. Show fills the texts,
 * the jewel cost and a polygon graph of the current grades. The button checks the jewels, deducts
 * them, maxes the stats, redraws the graph and refreshes the hero info. It then closes its own box
 * with Confirm. A shortfall box result needs no action here.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;
using Sysanex;

// 영웅의 기본 스텟 최대화
public class HeroMaxStat : SingletonMono_Destroyable<HeroMaxStat>, iMessageBox
{
    public UILabel title;
    public UILabel info;
    public GameObject statGraph;
    public UIPolygon statPolygon;
    public UILabel amount;
    public UILabel buttonLabel;

    UserCharacterInfo hero;

    public void Show(UserCharacterInfo hero)
    {
        this.hero = hero;

        Util.SetTitleFont(title);
        title.text = Locale.Text("기본 스텟 최대화");
        info.text = Locale.Text("영웅의 기본 스텟 등급을 최대로 올립니다.");
        buttonLabel.text = Locale.Text("최대화");
        amount.text = hero.GetAmountForMaxStat().ToNumberFormat();

        statGraph.SetActive(true);
        UpdateGraph();
    }

    void UpdateGraph()
    {
        // Each vertex is grade / 5, so grade 5 reaches the full radius 1.0 and grade 3 gives 0.6.
        // Eight of the grades are drawn, in the fixed index order 3, 8, 6, 11, 7, 2, 0, 1 around
        // the polygon.
        statPolygon.VerticesDistances[0] = hero.baseStatGrade[3] / 5.0f;
        statPolygon.VerticesDistances[1] = hero.baseStatGrade[8] / 5.0f;
        statPolygon.VerticesDistances[2] = hero.baseStatGrade[6] / 5.0f;
        statPolygon.VerticesDistances[3] = hero.baseStatGrade[11] / 5.0f;
        statPolygon.VerticesDistances[4] = hero.baseStatGrade[7] / 5.0f;
        statPolygon.VerticesDistances[5] = hero.baseStatGrade[2] / 5.0f;
        statPolygon.VerticesDistances[6] = hero.baseStatGrade[0] / 5.0f;
        statPolygon.VerticesDistances[7] = hero.baseStatGrade[1] / 5.0f;
        statPolygon.UpdateGraph();
    }

    public void HideStatGraph()
    {
        // Does nothing when statGraph is unset or already destroyed, because of Unity's null
        // comparison.
        if (statGraph == null)
            return;

        statGraph.SetActive(false);
    }

    public void OnClick_MaxStat()
    {
        SoundManager.PlayButtonClick();

        // When the check fails, nothing is deducted and the window stays open.
        if (DataManager.Instance.IsEnoughAsset(eAssetType.Jewel, hero.GetAmountForMaxStat()) == false)
        {
            MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, eAssetType.Jewel, hero.GetAmountForMaxStat());
            return;
        }

        DataManager.Instance.UpdateAsset(eAssetType.Jewel, -hero.GetAmountForMaxStat());
        hero.SetMaxStat();
        UpdateGraph();

        HeroUI.Instance.heroInfoUI.UpdateInfo();

        MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
    }
}
