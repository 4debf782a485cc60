/*
 * Adds timer, PvP and ticket logic on top of the stored fields of UserSaveDataClass. Each buff or
 * boost keeps a finish-time string that is empty when inactive. Add methods start or extend it,
 * IsRemain methods report it and empty it once it has run out, and GetRemainTime methods format
 * what is left using Locale.Text unit labels. Update clears the speed and respect stamps every
 * 20th frame; the other stamps are cleared only when they are queried. PvP info is requested
 * through WWWManager, which answers through OnResult. Tickets regenerate from a creation stamp at
 * an interval shortened by a guild bonus, and DataManager credits them.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Sysanex;
using JsonFx.Json;

[Serializable]
public class UserSaveData : UserSaveDataClass, iWWWResult
{
    public UserSaveData()
    {
    }
    /// <summary>
    /// Runs its checks only on every 20th frame, so an expired speed or respect stamp can stay set
    /// for up to 19 frames.
    /// </summary>
    public void Update()
    {
        if (Time.frameCount % 20 != 0)
            return;

        UpdateSpeedTime();
        UpdateRespectTime();
    }

    /// <summary>
    /// Empties finishSpeedTime once the remaining seconds go negative. Unlike in IsRemainSpeedTime,
    /// a remainder of exactly zero is kept here.
    /// </summary>
    void UpdateSpeedTime()
    {
        if (this.finishSpeedTime == string.Empty)
            return;
        if (this.GetRemainSecForSpeed() < 0)
            this.finishSpeedTime = string.Empty;
    }

    /// <summary>
    /// Empties respectTime when GetRemainSecForRespect is negative. That method passes now first
    /// and the stamp second, the reverse of the other timers' calls.
    /// </summary>
    void UpdateRespectTime()
    {
        if (this.respectTime == string.Empty)
            return;
        if (this.GetRemainSecForRespect() < 0)
            this.respectTime = string.Empty;
    }

    /// <summary>
    /// Returns the win percentage rounded to the nearest integer, or 0 when there are no battles or
    /// no wins. For example, 7 wins and 3 losses give RoundToInt(0.7 * 100) = 70.
    /// </summary>
    public int GetWinRate()
    {
        if (myPvPInfo.totalBattleLose + myPvPInfo.totalBattleWin == 0)
            return 0;
        if (myPvPInfo.totalBattleWin == 0)
            return 0;

        return Mathf.RoundToInt(((float)myPvPInfo.totalBattleWin / (float)(myPvPInfo.totalBattleLose + myPvPInfo.totalBattleWin)) * 100f);
    }

    /// <summary>
    /// The grade, ranking and rating arrays are indexed by the ePvPType value, so each array needs
    /// an entry for every PvP type used.
    /// </summary>
    public eRankGrade GetRankGrade(ePvPType pvpType)
    {
        return myPvPInfo.grade[(int)pvpType];
    }
    public int GetRanking(ePvPType pvpType)
    {
        return myPvPInfo.ranking[(int)pvpType];
    }
    public int GetRating(ePvPType pvpType)
    {
        return myPvPInfo.rating[(int)pvpType];
    }
    public void SetRankGrade(ePvPType pvpType, eRankGrade grade)
    {
        myPvPInfo.grade[(int)pvpType] = grade;
    }
    public void SetRanking(ePvPType pvpType, int ranking)
    {
        myPvPInfo.ranking[(int)pvpType] = ranking;
    }
    public void SetRating(ePvPType pvpType, int rating)
    {
        myPvPInfo.rating[(int)pvpType] = rating;
    }

    /// <summary>
    /// An empty stamp starts from Util.GetAddTime(sec). Otherwise the seconds are added to the
    /// existing finish stamp, so repeated additions stack.
    /// </summary>
    public void AddAutoLevelUpTime(int sec)
    {
        if (finishAutoLevelUpTime == string.Empty)
            finishAutoLevelUpTime = Util.GetAddTime(sec);
        else
            finishAutoLevelUpTime = Util.GetAddTime(finishAutoLevelUpTime, sec);
    }

    /// <summary>
    /// Treats a remainder of exactly zero as still running and empties the stamp only once it goes
    /// negative, so the next Add call starts from now.
    /// </summary>
    public bool IsRemainAutoLevelUpTime()
    {
        if (finishAutoLevelUpTime == string.Empty)
            return false;
        if (GetRemainSecForAutoLevelUp() < 0)
        {
            finishAutoLevelUpTime = string.Empty;
            return false;
        }
        return true;
    }

    long GetRemainSecForAutoLevelUp()
    {
        return Util.GetDiffSec(finishAutoLevelUpTime, Util.Now());
    }

    /// <summary>
    /// The default form shows minutes while the minute field is nonzero, and seconds otherwise.
    /// With shortInfo it shows only the largest nonzero unit among day, hour, minute and second; 1
    /// day 5 hours, for example, prints just the day count with the day label.
    /// </summary>
    public string GetRemainTimeForAutoLevelUp(bool shortInfo = false)
    {
        long sec = GetRemainSecForAutoLevelUp();

        if (!shortInfo)
        {
            var time = Util.GetRemainTimeMinInfo(sec);

            if (time.min > 0)
                return string.Format("{0}{1}", time.min, Locale.Text("분"));
            else
                return string.Format("{0}{1}", time.sec, Locale.Text("초"));
        }
        else
        {
            var time = Util.GetRemainTimeInfo(sec);
            if (time.day > 0)
                return string.Format("{0}{1}", time.day, Locale.Text("일"));
            if (time.hour > 0)
                return string.Format("{0}{1}", time.hour, Locale.Text("시"));
            if (time.min > 0)
                return string.Format("{0}{1}", time.min, Locale.Text("분"));
            return string.Format("{0}{1}", time.sec, Locale.Text("초"));
        }
    }

    /// <summary>
    /// Uses the same start-or-extend rule as AddAutoLevelUpTime, on its own stamp.
    /// </summary>
    public void AddAutoExtractTime(int sec)
    {
        if (finishAutoExtractTime == string.Empty)
            finishAutoExtractTime = Util.GetAddTime(sec);
        else
            finishAutoExtractTime = Util.GetAddTime(finishAutoExtractTime, sec);
    }
    /// <summary>
    /// GetRemainSecForExtract and GetRemainSecForAutoExtract compute the same value; the check
    /// below uses the first, and the text formatter uses the second.
    /// </summary>
    long GetRemainSecForExtract()
    {
        return Util.GetDiffSec(finishAutoExtractTime, Util.Now());
    }

    public bool IsRemainAutoExtractTime()
    {
        if (finishAutoExtractTime == string.Empty)
            return false;
        if (GetRemainSecForExtract() < 0)
        {
            finishAutoExtractTime = string.Empty;
            return false;
        }
        return true;
    }

    long GetRemainSecForAutoExtract()
    {
        return Util.GetDiffSec(finishAutoExtractTime, Util.Now());
    }

    /// <summary>
    /// Formats its result exactly as GetRemainTimeForAutoLevelUp does.
    /// </summary>
    public string GetRemainTimeForAutoExtract(bool shortInfo = false)
    {
        long sec = GetRemainSecForAutoExtract();

        if (!shortInfo)
        {
            var time = Util.GetRemainTimeMinInfo(sec);

            if (time.min > 0)
                return string.Format("{0}{1}", time.min, Locale.Text("분"));
            else
                return string.Format("{0}{1}", time.sec, Locale.Text("초"));
        }
        else
        {
            var time = Util.GetRemainTimeInfo(sec);
            if (time.day > 0)
                return string.Format("{0}{1}", time.day, Locale.Text("일"));
            if (time.hour > 0)
                return string.Format("{0}{1}", time.hour, Locale.Text("시"));
            if (time.min > 0)
                return string.Format("{0}{1}", time.min, Locale.Text("분"));
            return string.Format("{0}{1}", time.sec, Locale.Text("초"));
        }
    }

    /// <summary>
    /// Uses the same start-or-extend rule as the other timers, on the gold buff stamp.
    /// </summary>
    public void AddGoldBuffTime(int sec)
    {
        if (finishGoldBuffTime == string.Empty)
            finishGoldBuffTime = Util.GetAddTime(sec);
        else
            finishGoldBuffTime = Util.GetAddTime(finishGoldBuffTime, sec);
    }

    /// <summary>
    /// A remainder of zero still counts as active here, as it does for auto level-up.
    /// </summary>
    public bool IsRemainGoldBuffTime()
    {
        if (finishGoldBuffTime == string.Empty)
            return false;
        if (GetRemainSecForGoldBuff() < 0)
        {
            finishGoldBuffTime = string.Empty;
            return false;
        }
        return true;
    }

    long GetRemainSecForGoldBuff()
    {
        return Util.GetDiffSec(finishGoldBuffTime, Util.Now());
    }

    public string GetRemainTimeForGoldBuff(bool shortInfo = false)
    {
        long sec = GetRemainSecForGoldBuff();

        if (!shortInfo)
        {
            var time = Util.GetRemainTimeMinInfo(sec);

            if (time.min > 0)
                return string.Format("{0}{1}", time.min, Locale.Text("분"));
            else
                return string.Format("{0}{1}", time.sec, Locale.Text("초"));
        }
        else
        {
            var time = Util.GetRemainTimeInfo(sec);
            if (time.day > 0)
                return string.Format("{0}{1}", time.day, Locale.Text("일"));
            if (time.hour > 0)
                return string.Format("{0}{1}", time.hour, Locale.Text("시"));
            if (time.min > 0)
                return string.Format("{0}{1}", time.min, Locale.Text("분"));
            return string.Format("{0}{1}", time.sec, Locale.Text("초"));
        }
    }

    public void AddSpeedTime(int sec)
    {
        if (finishSpeedTime == string.Empty)
            finishSpeedTime = Util.GetAddTime(sec);
        else
            finishSpeedTime = Util.GetAddTime(finishSpeedTime, sec);
    }

    /// <summary>
    /// Unlike the auto level-up, extract and gold timers, this check treats zero remaining seconds
    /// as expired and empties the stamp.
    /// </summary>
    public bool IsRemainSpeedTime()
    {
        if (finishSpeedTime == string.Empty)
            return false;
        if (GetRemainSecForSpeed() > 0)
            return true;

        finishSpeedTime = string.Empty;
        return false;
    }

    long GetRemainSecForSpeed()
    {
        return Util.GetDiffSec(finishSpeedTime, Util.Now());
    }

    /// <summary>
    /// The default form switches to hours above 60 minutes and rounds up. A minute field of 125
    /// shows CeilToInt(125 / 60f) = 3 with the hour label, while exactly 60 still shows as 60
    /// minutes.
    /// </summary>
    public string GetRemainTimeForSpeed(bool shortInfo = false)
    {
        long sec = GetRemainSecForSpeed();

        if (!shortInfo)
        {
            var time = Util.GetRemainTimeMinInfo(sec);

            if (time.min > 60)
                return string.Format("{0}{1}", Mathf.CeilToInt(time.min / 60f), Locale.Text("시"));
            else if (time.min > 0)
                return string.Format("{0}{1}", time.min, Locale.Text("분"));
            else
                return string.Format("{0}{1}", time.sec, Locale.Text("초"));
        }
        else
        {
            var time = Util.GetRemainTimeInfo(sec);
            if (time.day > 0)
                return string.Format("{0}{1}", time.day, Locale.Text("일"));
            if (time.hour > 0)
                return string.Format("{0}{1}", time.hour, Locale.Text("시"));
            if (time.min > 0)
                return string.Format("{0}{1}", time.min, Locale.Text("분"));
            return string.Format("{0}{1}", time.sec, Locale.Text("초"));
        }
    }

    /// <summary>
    /// Uses the same stacking rule as AddSpeedTime but keeps its own stamp, independent of the
    /// normal speed stamp.
    /// </summary>
    public void Add3xSpeedTime(int sec)
    {
        if (finish3xSpeedTime == string.Empty)
            finish3xSpeedTime = Util.GetAddTime(sec);
        else
            finish3xSpeedTime = Util.GetAddTime(finish3xSpeedTime, sec);
    }

    public bool IsRemain3xSpeedTime()
    {
        if (finish3xSpeedTime == string.Empty)
            return false;
        if (GetRemainSecFor3xSpeed() > 0)
            return true;

        finish3xSpeedTime = string.Empty;
        return false;
    }

    /// <summary>
    /// Public, unlike the other remaining-second helpers, and it goes negative once the boost is
    /// over.
    /// </summary>
    public long GetRemainSecFor3xSpeed()
    {
        return Util.GetDiffSec(finish3xSpeedTime, Util.Now());
    }

    /// <summary>
    /// Formats its result with the same rules as GetRemainTimeForSpeed, including the rounded-up
    /// hours above 60 minutes.
    /// </summary>
    public string GetRemainTimeFor3xSpeed(bool shortInfo = false)
    {
        long sec = GetRemainSecFor3xSpeed();

        if (!shortInfo)
        {
            var time = Util.GetRemainTimeMinInfo(sec);

            if (time.min > 60)
                return string.Format("{0}{1}", Mathf.CeilToInt(time.min / 60f), Locale.Text("시"));
            else if (time.min > 0)
                return string.Format("{0}{1}", time.min, Locale.Text("분"));
            else
                return string.Format("{0}{1}", time.sec, Locale.Text("초"));
        }
        else
        {
            var time = Util.GetRemainTimeInfo(sec);
            if (time.day > 0)
                return string.Format("{0}{1}", time.day, Locale.Text("일"));
            if (time.hour > 0)
                return string.Format("{0}{1}", time.hour, Locale.Text("시"));
            if (time.min > 0)
                return string.Format("{0}{1}", time.min, Locale.Text("분"));
            return string.Format("{0}{1}", time.sec, Locale.Text("초"));
        }
    }

    /// <summary>
    /// True when no stamp is set, or once the progress reaches 1, meaning 86,400 seconds counted by
    /// GetRemainSecForRespect.
    /// </summary>
    public bool CanRespect()
    {
        if (respectTime == string.Empty)
            return true;
        if (GetRemainProgressForRespect() < 1)
            return false;
        return true;
    }

    /// <summary>
    /// Passes now first and the stamp second, the reverse of the countdown timers, so the result
    /// grows as time passes after respectTime.
    /// </summary>
    private long GetRemainSecForRespect()
    {
        return Util.GetDiffSec(Util.Now(), respectTime);
    }

    /// <summary>
    /// Divides by the seconds in one day and clamps the result to 0..1; 43,200 seconds, for
    /// example, give 0.5.
    /// </summary>
    public float GetRemainProgressForRespect()
    {
        return Mathf.Clamp(GetRemainSecForRespect() / (float)(60 * 60 * 24), 0, 1);
    }

    //daily jewel
    public bool IsSubscriptionDailyJewel()
    {
        // A set finish stamp counts as subscribed even after it has passed; only
        // GetRemainTimeForDailyJewel empties it.
        if (this.dailyJewelPackageFinishTime == string.Empty)
            return false;
        return true;
    }

    private long GetRemainSecForDailyJewel()
    {
        return Util.GetDiffSec(this.dailyJewelPackageFinishTime, Util.Now());
    }
    /// <summary>
    /// Once the finish stamp has passed, empties it and shows 0 days. With less than a full day
    /// left it shows 1 day, so an active subscription never reads as 0; otherwise it shows the
    /// whole day count.
    /// </summary>
    public string GetRemainTimeForDailyJewel()
    {
        var remainTime = this.GetRemainSecForDailyJewel();
        if (remainTime < 0)
        {
            this.dailyJewelPackageFinishTime = string.Empty;
            return string.Format("0{0}", Locale.Text("일"));
        }
        var timeInfo = Util.GetRemainTimeInfo(remainTime);
        if (timeInfo.day == 0)
            return string.Format("1{0}", Locale.Text("일"));
        return string.Format("{0}{1}", timeInfo.day, Locale.Text("일"));
    }

    /// <summary>
    /// Divides the remaining seconds by the seconds in a day and clamps the result to 0..1.
    /// </summary>
    public float GetRemainProgressForGetDailyJewel()
    {
        var progress = Mathf.Clamp(this.GetRemainSecForGetDailyJewel() / ((float)TimeSpan.FromDays(1).TotalSeconds), 0f, 1f);
        return progress;
    }

    /// <summary>
    /// Takes the difference between Util.NowOnTime(1) and now, in the same argument order as the
    /// countdowns, and floors it at 0 so the progress and text never go negative.
    /// </summary>
    private long GetRemainSecForGetDailyJewel()
    {
        return Util.Clamp(Util.GetDiffSec(Util.NowOnTime(1), Util.Now()), 0L, long.MaxValue);
    }

    /// <summary>
    /// Shows only the largest nonzero unit among hours, minutes and seconds, with fixed h/m/s
    /// suffixes instead of localized labels; any day part is not shown.
    /// </summary>
    public string GetRemainTimeForGetDailyJewel()
    {
        var timeInfo = Util.GetRemainTimeInfo(this.GetRemainSecForGetDailyJewel());
        if (timeInfo.hour > 0)
            return string.Format("{0}h", timeInfo.hour);
        if (timeInfo.min > 0)
            return string.Format("{0}m", timeInfo.min);
        return string.Format("{0}s", timeInfo.sec);
    }

    //lite daily jewel
    public bool IsSubscriptionLiteDailyJewel()
    {
        // Follows the same rule as the daily jewel check, on its own finish stamp.
        if (this.liteDailyJewelPackageFinishTime == string.Empty)
            return false;
        return true;
    }

    private long GetRemainSecForLiteDailyJewel()
    {
        return Util.GetDiffSec(this.liteDailyJewelPackageFinishTime, Util.Now());
    }
    /// <summary>
    /// Uses the same display and clearing rules as GetRemainTimeForDailyJewel.
    /// </summary>
    public string GetRemainTimeForLiteDailyJewel()
    {
        var remainTime = this.GetRemainSecForLiteDailyJewel();
        if (remainTime < 0)
        {
            this.liteDailyJewelPackageFinishTime = string.Empty;
            return string.Format("0{0}", Locale.Text("일"));
        }
        var timeInfo = Util.GetRemainTimeInfo(remainTime);
        if (timeInfo.day == 0)
            return string.Format("1{0}", Locale.Text("일"));
        return string.Format("{0}{1}", timeInfo.day, Locale.Text("일"));
    }

    public float GetRemainProgressForGetLiteDailyJewel()
    {
        var progress = Mathf.Clamp(this.GetRemainSecForGetLiteDailyJewel() / ((float)TimeSpan.FromDays(1).TotalSeconds), 0f, 1f);
        return progress;
    }

    /// <summary>
    /// Identical computation to GetRemainSecForGetDailyJewel, so both collection countdowns reach
    /// zero together.
    /// </summary>
    private long GetRemainSecForGetLiteDailyJewel()
    {
        return Util.Clamp(Util.GetDiffSec(Util.NowOnTime(1), Util.Now()), 0L, long.MaxValue);
    }

    public string GetRemainTimeForGetLiteDailyJewel()
    {
        var timeInfo = Util.GetRemainTimeInfo(this.GetRemainSecForGetLiteDailyJewel());
        if (timeInfo.hour > 0)
            return string.Format("{0}h", timeInfo.hour);
        if (timeInfo.min > 0)
            return string.Format("{0}m", timeInfo.min);
        return string.Format("{0}s", timeInfo.sec);
    }

    /// <summary>
    /// Sends a GetMyPvPInfo request with this object as the receiver; the data arrives later
    /// through OnResult.
    /// </summary>
    public void UpdateMyPvPInfo()
    {
        SingletonMono<WWWManager>.Instance.CallServerAPI(this, eServerAPIType.GetMyPvPInfo);
    }

    /// <summary>
    /// Only a successful GetMyPvPInfo result replaces myPvPInfo, cast to MyPvPInfoClass. Any other
    /// API or a failed result leaves the current info as it is.
    /// </summary>
    public void OnResult(eServerAPIType apiType, eServerResult result, object data)
    {
        if (apiType == eServerAPIType.GetMyPvPInfo)
        {
            if (result == eServerResult.Success)
            {
                var infoClass = (MyPvPInfoClass)data;
                this.myPvPInfo = infoClass;
            }
        }
    }

    /// <summary>
    /// Credits tickets earned since the creation stamp. Does nothing before GameManager is
    /// initialized or while the asset is at its cap.
    /// </summary>
    public void UpdateTicket(eAssetType asset)
    {
        if (!GameManager.inited)
            return;
        if (this.IsTicketFull(asset))
            return;

        // Elapsed seconds since the creation stamp. Reading the stamp sets it to now if it was
        // empty.
        var diff = Util.GetDiffSec(Util.Now(), this.GetTicketCreateTime(asset));
        // Whole intervals earned, then the leftover seconds. For example, 4,000 seconds elapsed at
        // an 1,800-second interval give divide 2 and remain 400.
        var divide = Mathf.FloorToInt(diff / this.GetTimeToCreateTicketTime());
        var remain = diff - (divide * this.GetTimeToCreateTicketTime());
        if (divide > 0)
        {
            // In that example, the stamp is rebuilt with Util.GetAddTime(-400), which keeps the
            // partial progress toward the next ticket.
            if (asset == eAssetType.PvPTicket)
                this.pvpTicketCrateTime = Util.GetAddTime(-remain);
            else
                this.dungeonTicketCrateTime = Util.GetAddTime(-remain);

            // Credits at most the room left under the cap: with a cap of 5 and 4 held, 2 earned
            // intervals add only 1. The data is then force-saved.
            Singleton<DataManager>.Instance.UpdateAsset(asset, Mathf.Min(divide, this.GetMaxTicketCount(asset) - (int)Singleton<DataManager>.Instance.GetAssetAmount(asset)));
            Singleton<DataManager>.Instance.ForceSaveData();
        }
    }

    /// <summary>
    /// Returns the base cap plus the guild master research bonus for that ticket type, rounded
    /// down; base 5 with a 2.7 bonus, for example, gives 7. Any asset other than PvPTicket uses the
    /// dungeon values.
    /// </summary>
    public int GetMaxTicketCount(eAssetType asset)
    {
        if (asset == eAssetType.PvPTicket)
            return this.maxPvPTicketCount + Mathf.FloorToInt(Singleton<DataManager>.Instance.userData.userGuildData.GetMasterEffectValue(eMasterResearchType.PvPTicketMaxHoldIncrease));
        return this.maxDungeonTicketCount + Mathf.FloorToInt(Singleton<DataManager>.Instance.userData.userGuildData.GetMasterEffectValue(eMasterResearchType.DungeonTicketMaxHoldIncrease));
    }

    public bool IsTicketFull(eAssetType asset)
    {
        return Singleton<DataManager>.Instance.GetAssetAmount(asset) >= this.GetMaxTicketCount(asset);
    }

    /// <summary>
    /// Sets an empty stamp to now when first read, which starts the regeneration clock. Non-PvP
    /// assets share the dungeon stamp.
    /// </summary>
    public string GetTicketCreateTime(eAssetType asset)
    {
        if (asset == eAssetType.PvPTicket)
        {
            if (this.pvpTicketCrateTime == string.Empty)
                this.pvpTicketCrateTime = Util.Now();
            return this.pvpTicketCrateTime;
        }
        else
        {
            if (this.dungeonTicketCrateTime == string.Empty)
                this.dungeonTicketCrateTime = Util.Now();
            return this.dungeonTicketCrateTime;
        }
    }

    /// <summary>
    /// Emptied while the asset is full, so the clock restarts on the first read after a ticket is
    /// spent.
    /// </summary>
    private void ResetTicketCreateTime(eAssetType asset)
    {
        if (asset == eAssetType.PvPTicket)
            this.pvpTicketCrateTime = string.Empty;
        else
            this.dungeonTicketCrateTime = string.Empty;
    }

    /// <summary>
    /// The base 1800 seconds is reduced by the guild's charging-decrease fraction and rounded up. A
    /// decrease of 0.1 gives CeilToInt(1800 - 180) = 1620.
    /// </summary>
    private int GetTimeToCreateTicketTime()
    {
        return Mathf.CeilToInt(1800f - 1800f * Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.GetTicketChargingDecrease());

    }
    /// <summary>
    /// Returns 1 when full; otherwise the fraction of the current interval that has elapsed,
    /// clamped to 0..1.
    /// </summary>
    public float GetProgressToCreateTicket(eAssetType asset)
    {
        if (this.IsTicketFull(asset))
            return 1f;
        return Mathf.Clamp(Util.GetDiffSec(Util.Now(), this.GetTicketCreateTime(asset)) / (float)this.GetTimeToCreateTicketTime(), 0f, 1f);
    }

    /// <summary>
    /// Reading this while full also resets the stamp. For example, 1,000 seconds into an
    /// 1,800-second interval leaves 800 seconds, shown in minutes if the minute field is nonzero
    /// and in seconds otherwise.
    /// </summary>
    public string GetRemainTimeToCreateTicket(eAssetType asset)
    {
        if (this.IsTicketFull(asset))
        {
            this.ResetTicketCreateTime(asset);
            return "Max";
        }
        var remainSec = this.GetTimeToCreateTicketTime() - Util.GetDiffSec(Util.Now(), this.GetTicketCreateTime(asset));
        if (remainSec < 0)
            return "0s";

        var time = Util.GetRemainTimeMinInfo(remainSec);
        if (time.min > 0)
            return string.Format("{0}m", time.min);
        return string.Format("{0}s", time.sec);
    }

    /// <summary>
    /// Runs the same checks as GetRemainTimeToCreateTicket but prints both the minute and second
    /// fields.
    /// </summary>
    public string GetRemainTimeToCreateTicketSec(eAssetType asset)
    {
        if (this.IsTicketFull(asset))
        {
            this.ResetTicketCreateTime(asset);
            return "Max";
        }
        var remainSec = this.GetTimeToCreateTicketTime() - Util.GetDiffSec(Util.Now(), this.GetTicketCreateTime(asset));
        if (remainSec < 0)
            return "0s";

        var time = Util.GetRemainTimeMinInfo(remainSec);
        return string.Format("{0}m {1}s", time.min, time.sec);
    }
}
