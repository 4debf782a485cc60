/*
 * Drives one icon in the buff bar. Tapping Pause toggles it directly, and any other buff opens the
 * BuffItemControl dialog for this item. SetEnable applies the effect (pause, game speed) and shows
 * toasts. Every 20th frame the remaining time is re-read from userSaveData; when it has run out,
 * the item switches itself off, hides, and asks BuffManager to reposition the bar. The Speed item
 * can be in 3x mode, and it falls back to 2x when the 3x time ends.
 */
using UnityEngine;
using Sysanex;

public class BuffItem : MonoBehaviour, iMessageBox
{
    public UISprite icon;
    public GameObject effect;

    public eBuffMenuType buffMenuType;

    public GameObject remainTimeObject;
    public UILabel remainTime;

    /// <summary>
    /// Whether the player has this buff switched on, which is separate from whether the GameObject
    /// is active.
    /// </summary>
    private bool enableBuff;

    /// <summary>
    /// Used only by the Speed item. It picks 3x over 2x for base speed, icon, toasts, and which
    /// save-data timer is read.
    /// </summary>
    private bool is3xSpeed;

    public void OnClick_Item()
    {
        // Taps are ignored while the character inventory is open.
        if (CharacterInventoryUI.Instance.IsShow())
            return;

        SoundManager.PlayButtonClick();

        if (buffMenuType == eBuffMenuType.Pause)
        {
            SetEnable(!enableBuff);

            UpdateInfo();
        }
        else
        {
            MessageBoxManager.Instance.Show(this, eMessageBoxType.BuffItemControl, this);
        }
    }

    public void SetEnable(bool enable, bool showMessage = true)
    {
        // The flag and effect sprite are set before the type switch, so they change even when the
        // Pause case returns early.
        enableBuff = enable;

        effect.SetActive(enable);

        if (enable)
        {
            switch (buffMenuType)
            {
                case eBuffMenuType.Pause:
                    // A silent Pause enable returns here without pausing the game and without
                    // reaching the icon refresh at the end.
                    if (showMessage == false)
                        return;

                    UIManager.Instance.SetPause(true);
                    Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("게임이 일시 정지 되었습니다."), 0, 2.3f);
                    break;
                case eBuffMenuType.Speed:
                    float speedBase = 2.5f;
                    if (is3xSpeed)
                        speedBase = 4f;

                    float speedUp = DataManager.Instance.userData.userArtifactData.GetAbilityValue(eArtifactAbilityType.GameSpeedUpDurationIncrease);

                    // The artifact bonus is capped at 30%. With a bonus of 0.5, 2x mode runs at
                    // 2.5 + 2.5 * 0.3 = 3.25 and 3x mode at 4 + 4 * 0.3 = 5.2. A bonus of 0.1
                    // gives 2.75 in 2x mode.
                    GameManager.Instance.SetGameSpeed(speedBase + speedBase * Mathf.Clamp(speedUp, 0f, 0.3f));

                    if (showMessage)
                    {
                        if (is3xSpeed)
                        {
                            Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("게임 속도 3배속이 활성화 되었습니다."), 0, 2.3f);
                        }
                        else
                        {
                            Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("게임 속도 2배속이 활성화 되었습니다."), 0, 2.3f);
                        }
                    }
                    break;
                case eBuffMenuType.AutoLevelUp:
                    if (showMessage)
                    {
                        Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("자동 레벨업이 활성화 되었습니다."), 0, 2.3f);
                    }
                    break;
                case eBuffMenuType.AutoExtract:
                    if (showMessage)
                    {
                        Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("자동 아이템 분해가 활성화 되었습니다."), 0, 2.3f);
                    }
                    break;
                case eBuffMenuType.StageGold2x:
                    if (showMessage)
                    {
                        Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("스테이지 클리어 골드 획득 2배 버프가 활성화 되었습니다."), 0, 2.3f);
                    }
                    break;
            }
        }
        else
        {
            switch (buffMenuType)
            {
                case eBuffMenuType.Pause:
                    // Disabling Pause always unpauses and shows its toast, because this case does
                    // not check showMessage.
                    UIManager.Instance.SetPause(false);
                    Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("게임 일시 정지가 해제 되었습니다."), 0, 2.3f);
                    break;
                case eBuffMenuType.Speed:
                    // Speed off restores the game speed to 1.5.
                    GameManager.Instance.SetGameSpeed(1.5f);

                    if (showMessage)
                    {
                        if (is3xSpeed)
                        {
                            Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("게임 속도 3배속이 비활성화 되었습니다."), 0, 2.3f);
                        }
                        else
                        {
                            Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("게임 속도 2배속이 비활성화 되었습니다."), 0, 2.3f);
                        }
                    }
                    break;
                case eBuffMenuType.AutoLevelUp:
                    if (showMessage)
                    {
                        Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("자동 레벨업이 일시정지 되었습니다."), 0, 2.3f);
                    }
                    break;
                case eBuffMenuType.AutoExtract:
                    if (showMessage)
                    {
                        Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("자동 아이템 분해가 일시정지 되었습니다."), 0, 2.3f);
                    }
                    break;
                case eBuffMenuType.StageGold2x:
                    if (showMessage)
                    {
                        Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("스테이지 클리어 골드 획득 2배 버프가 일시정지 되었습니다."), 0, 2.3f);
                    }
                    break;
            }
        }

        // Keeps the Speed icon and the button's normal sprite in step with is3xSpeed after every
        // enable or disable.
        if (buffMenuType == eBuffMenuType.Speed)
        {
            if (is3xSpeed)
            {
                icon.spriteName = "icon_x3";
            }
            else
            {
                icon.spriteName = "icon_x2";
            }

            icon.GetComponent<UIButton>().normalSprite = icon.spriteName;
        }
    }

    public void UpdateInfo()
    {
        if (buffMenuType == eBuffMenuType.Pause)
        {
            // Pause has no timer, so its remaining-time label is hidden.
            remainTimeObject.SetActive(false);
        }
        else
        {
            remainTimeObject.SetActive(true);
        }

        UpdateTimeInfo();
    }

    private void Update()
    {
        if (!GameManager.IsInited())
            return;

        // Refreshes the timer on only one frame in 20.
        if (Time.frameCount % 20 != 0)
            return;

        UpdateTimeInfo();
    }

    private void UpdateTimeInfo()
    {
        // Pause has no timer and is never hidden when time runs out.
        if (buffMenuType == eBuffMenuType.Pause)
            return;

        if (buffMenuType == eBuffMenuType.Speed)
        {
            if (is3xSpeed)
            {
                bool isRemainTime = DataManager.Instance.userData.userSaveData.IsRemain3xSpeedTime();

                remainTimeObject.SetActive(isRemainTime);

                // The 3x time is over. If the normal speed time is also over, the item is switched
                // off and hidden; either way it falls back to 2x mode.
                if (isRemainTime == false)
                {
                    if (DataManager.Instance.userData.userSaveData.IsRemain3xSpeedTime() == false && DataManager.Instance.userData.userSaveData.IsRemainSpeedTime() == false)
                    {
                        enableBuff = false;
                        SetActive(false);

                        BuffManager.Instance.Reposition();
                    }

                    Set3XSpeed(false);

                    // If the buff is still switched on, 2x speed is applied again silently in
                    // place of 3x. When both timers ran out, SetActive(false) above has already
                    // cleared enableBuff, so nothing is reapplied.
                    if (enableBuff)
                        SetEnable(true, false);

                    return;
                }
                else
                {
                    remainTime.text = DataManager.Instance.userData.userSaveData.GetRemainTimeFor3xSpeed(true);
                }
            }
            else
            {
                bool isRemainTime = DataManager.Instance.userData.userSaveData.IsRemainSpeedTime();

                remainTimeObject.SetActive(isRemainTime);

                if (isRemainTime == false)
                {
                    enableBuff = false;
                    // Time is over: SetActive(false) hides the item and turns the buff off
                    // silently through SetEnable(false, false), which resets the game speed here.
                    // BuffManager then repositions the rest of the bar. Unity stops calling Update
                    // on the hidden object, so the item no longer polls until it is reactivated.
                    SetActive(false);
                    BuffManager.Instance.Reposition();

                    return;
                }
                else
                {
                    remainTime.text = DataManager.Instance.userData.userSaveData.GetRemainTimeForSpeed(true);
                }
            }
        }

        // 자동 레벨업
        else if (buffMenuType == eBuffMenuType.AutoLevelUp)
        {
            bool isRemainTime = DataManager.Instance.userData.userSaveData.IsRemainAutoLevelUpTime();

            remainTimeObject.SetActive(isRemainTime);

            if (isRemainTime == false)
            {
                enableBuff = false;
                // Same expiry handling as the speed buff: the buff is switched off, the item is
                // hidden, and the bar is repositioned.
                SetActive(false);
                BuffManager.Instance.Reposition();

                return;
            }
            else
            {
                remainTime.text = DataManager.Instance.userData.userSaveData.GetRemainTimeForAutoLevelUp(true);
            }
        }
        // 자동 아이템 판매
        else if (buffMenuType == eBuffMenuType.AutoExtract)
        {
            bool isRemainTime = DataManager.Instance.userData.userSaveData.IsRemainAutoExtractTime();

            remainTimeObject.SetActive(isRemainTime);

            if (isRemainTime == false)
            {
                enableBuff = false;
                SetActive(false);
                BuffManager.Instance.Reposition();

                return;
            }
            else
            {
                remainTime.text = DataManager.Instance.userData.userSaveData.GetRemainTimeForAutoExtract(true);
            }
        }
        else if (buffMenuType == eBuffMenuType.StageGold2x)
        {
            bool isRemainTime = DataManager.Instance.userData.userSaveData.IsRemainGoldBuffTime();

            remainTimeObject.SetActive(isRemainTime);

            if (isRemainTime == false)
            {
                enableBuff = false;
                SetActive(false);
                BuffManager.Instance.Reposition();

                return;
            }
            else
            {
                remainTime.text = DataManager.Instance.userData.userSaveData.GetRemainTimeForGoldBuff(true);
            }
        }
    }

    public void SetActive(bool active)
    {
        // Shows or hides the item and applies the matching enable state without toasts, except
        // that disabling Pause still shows its toast.
        this.gameObject.SetActive(active);

        SetEnable(active, false);
    }

    public bool IsEnable()
    {
        return enableBuff;
    }

    public void Set3XSpeed(bool is3xSpeed)
    {
        // Only the flag and icon change here; the game speed follows on the next SetEnable call.
        this.is3xSpeed = is3xSpeed;

        if (is3xSpeed)
        {
            icon.spriteName = "icon_x3";
        }
        else
        {
            icon.spriteName = "icon_x2";
        }

        icon.GetComponent<UIButton>().normalSprite = icon.spriteName;
    }

    public bool Is3xSpeed()
    {
        return is3xSpeed;
    }

    public string GetBuffName()
    {
        switch (buffMenuType)
        {
            case eBuffMenuType.Speed:
                if (is3xSpeed)
                {
                    return Locale.Text("게임속도 3배속");
                }
                else
                {
                    return Locale.Text("게임속도 2배속");
                }
            case eBuffMenuType.AutoLevelUp:
                return Locale.Text("자동 레벨업");
            case eBuffMenuType.AutoExtract:
                return Locale.Text("자동 아이템 판매");
            case eBuffMenuType.StageGold2x:
                return Locale.Text("스테이지 골드 획득 2배 버프");
        }

        // Pause and any unlisted type have no name.
        return string.Empty;
    }

    public string GetRemainTime()
    {
        switch (buffMenuType)
        {
            case eBuffMenuType.Speed:
                if (is3xSpeed)
                {
                    return DataManager.Instance.userData.userSaveData.GetRemainTimeFor3xSpeed(false);
                }
                else
                {
                    return DataManager.Instance.userData.userSaveData.GetRemainTimeForSpeed(false);
                }
            case eBuffMenuType.AutoLevelUp:
                return DataManager.Instance.userData.userSaveData.GetRemainTimeForAutoLevelUp(false);
            case eBuffMenuType.AutoExtract:
                return DataManager.Instance.userData.userSaveData.GetRemainTimeForAutoExtract(false);
            case eBuffMenuType.StageGold2x:
                return DataManager.Instance.userData.userSaveData.GetRemainTimeForGoldBuff(false);
        }

        // Pause and any unlisted type have no remaining-time text.
        return string.Empty;
    }

    public bool IsRemainTime()
    {
        switch (buffMenuType)
        {
            case eBuffMenuType.Speed:
                if (is3xSpeed)
                {
                    return DataManager.Instance.userData.userSaveData.IsRemain3xSpeedTime();
                }
                else
                {
                    return DataManager.Instance.userData.userSaveData.IsRemainSpeedTime();
                }
            case eBuffMenuType.AutoLevelUp:
                return DataManager.Instance.userData.userSaveData.IsRemainAutoLevelUpTime();
            case eBuffMenuType.AutoExtract:
                return DataManager.Instance.userData.userSaveData.IsRemainAutoExtractTime();
            case eBuffMenuType.StageGold2x:
                return DataManager.Instance.userData.userSaveData.IsRemainGoldBuffTime();
        }

        // Types without a timer report no remaining time.
        return false;
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {

    }
}
