/*
 * Shows one hero in the hero list. Init stores the hero, sets the portrait and job icon, clears
 * the selection frame and marks heroes not yet purchased. A click hands this entry to
 * AllHeroList.SetSelect, which can read the hero back through GetHero.
 */
using Sysanex;
using UnityEngine;

//-------------------------------------------------------------------------------------------
// AllHeroItem
// 영웅 도감(AllHeroList)의 영웅 목록 아이템
public class AllHeroItem : MonoBehaviour
{
    public UISprite portrait;
    public UISprite jobIcon;
    public GameObject selectFrame;
    public GameObject purchaseFrame; // 아직 구입하지 않은 영웅 표시

    private UserCharacterInfo hero;

    public void Init(UserCharacterInfo hero)
    {
        this.hero = hero;

        portrait.spriteName = hero.GetPortrait();
        jobIcon.spriteName = Util.GetJobIcon(hero.GetJob());

        SetSelect(false);
        UpdatePurchaseFrame();
    }

    public UserCharacterInfo GetHero()
    {
        return hero;
    }

    public void SetSelect(bool select)
    {
        selectFrame.SetActive(select);
    }

    public void UpdatePurchaseFrame()
    {
        // Reads the hero's current flag, so call it again after a purchase to hide the frame.
        purchaseFrame.SetActive(hero.purchased == false);
    }

    public void ShowQuestArrow()
    {
        // The arrow appears only while the current mission is HeroPurchase.
        if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroPurchase)
        {
            SingletonMono_Destroyable<SelectArrow>.Instance.DoShow(gameObject, 3000);
        }
    }

    public void OnClick_Item()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<AllHeroList>.Instance.SetSelect(this);
    }
}
