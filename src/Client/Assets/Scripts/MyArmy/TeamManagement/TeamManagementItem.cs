/*
 * One hero row in the team list. Init fills in the portrait, name, job icon, reinforce and level
 * labels, and turns on the active frame when the Position singleton reports the hero as placed.
 * AddStar adds the grade stars 0.1 seconds later. A click is routed to
 * TeamManagementHeroList.SetSelect, which calls SetSelect here to toggle the select frame and the
 * flag.
 */
using UnityEngine;

public class TeamManagementItem : MonoBehaviour 
{
    public GameObject selectFrame;
    public GameObject activeFrame;

    public UILabel heroName;
    public UISprite icon;    
    public UILabel reinforce;
    public UILabel level;
    public UIGrid starGrid;
    public UISprite jobIcon;

    UserCharacterInfo hero;
    bool selected;
    
	public void Init(UserCharacterInfo hero)
    {
        this.hero = hero;
        this.selected = false;

        icon.spriteName = hero.GetPortrait();
        heroName.text = hero.GetHeroName();

        SetActiveFrame();        

        jobIcon.spriteName = Util.GetJobIcon(hero.GetJob());

        // Example: reinforceLevel 3 shows "+3"; zero or less leaves the label blank.
        if (hero.reinforceLevel > 0)
        {
            reinforce.text = string.Format("+{0}", hero.reinforceLevel);
        }
        else
        {
            reinforce.text = string.Empty;
        }

        level.text = string.Format("Lv.{0}", hero.level);
       
        Util.DestroyChild(starGrid.gameObject);
        // AddStar is invoked by name after a delay; the old stars are removed just before it runs.
        this.Invoke("AddStar", 0.1f);
    }

    public void ShowQuestArrow()
    {
        if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroFormation)
        {
            SingletonMono_Destroyable<SelectArrow>.Instance.DoShow(icon.gameObject, 300);
        }
    }

    void AddStar()
    {
        // Adds one 15x15 star per grade point; for example, grade 4 adds four stars before the
        // grid repositions them.
        for (int i = 0; i < hero.GetGrade(); i++)
        {
            GameObject starObj = Util.CreateGameObject(eGamePrefabType.UI, "StarItem");
            starObj.transform.SetParent(starGrid.transform);
            starObj.transform.position = Vector3.zero;
            starObj.transform.localScale = Vector3.one;

            UISprite starSprite = starObj.GetComponent<UISprite>();
            starSprite.width = 15;
            starSprite.height = 15;
            starSprite.depth = 12;
           
        }

        starGrid.Reposition();
    }

    public void OnClick_Item()
    {
        SingletonMono_Destroyable<TeamManagementHeroList>.Instance.SetSelect(this);
    }

    public void SetSelect(bool select)
    {
        selectFrame.SetActive(select);
        this.selected = select;
    }

    /// <summary>
    /// Called again by the list after each selection change, so the frame follows the current
    /// formation.
    /// </summary>
    public void SetActiveFrame()
    {
        activeFrame.SetActive(SingletonMono_Destroyable<Position>.Instance.IsHeroInPosition(hero));
    }

    public bool IsSelected()
    {
        return this.selected;
    }

    public UserCharacterInfo GetHero()
    {
        return this.hero;
    }

    public void OnClick_JobInfo()
    {
        SoundManager.PlayButtonClick();

        SingletonMono_Destroyable<ToolTip>.Instance.Show(jobIcon.gameObject, hero.GetJobName());
    }
}
