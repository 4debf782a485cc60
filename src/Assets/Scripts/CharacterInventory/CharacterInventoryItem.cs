/*
 * One hero entry in the inventory window's hero list. Init sets its icon and enables Update, which
 * toggles newIcon according to whether the window reports auto-equip items for this hero.
 * Selecting an entry first clears every entry through the list, so only one stays selected, and by
 * default it then loads the hero into the window.
 */
using UnityEngine;

// 캐릭터 인벤토리 좌측 리스트에 있는 보유한 캐릭터 아이템
public class CharacterInventoryItem : MonoBehaviour
{
    public GameObject selectFrame;
    public UISprite icon;
    public UserCharacterInfo hero;
    public UISprite newIcon;

    private bool selected = false;
    private bool inited;

    public void Init(UserCharacterInfo hero)
    {
        this.hero = hero;
        icon.spriteName = hero.unitID.ToString().ToLower();
        selectFrame.SetActive(false);

        inited = true;
    }

    private void Update()
    {
        if (inited == false)
        {
            return;
        }

        if (gameObject.activeSelf == false)
        {
            return;
        }

        if (Time.frameCount % 30 == 0)
        {
            return;
        }

        newIcon.gameObject.SetActive(CharacterInventoryUI.Instance.IsExistAutoEquipItem(hero));
    }

    public void SetSelect(bool updateInventory = true)
    {
        CharacterInventoryList.Instance.SetUnselect();
        selectFrame.SetActive(true);
        selected = true;

        // The list passes false when the window already shows this hero.
        if (updateInventory)
        {
            CharacterInventoryUI.Instance.SetCharacterInventory(hero);
        }
    }

    public void SetUnselect()
    {
        selectFrame.SetActive(false);
        selected = false;
    }

    public bool IsSelected()
    {
        return selected;
    }

    public void OnClick_Item()
    {
        SoundManager.PlayButtonClick();
        SetSelect(true);
    }
}
