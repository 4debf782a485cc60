/*
 * Describes one achievement. Each level raises the target by a fixed step for the ID, count
 * accumulates progress, and CanReward holds once count reaches the target. The reward is jewels
 * that grow with the level, and DoLevelUp moves on to the next target without resetting count.
 */
using UnityEngine;
using Sysanex;

//-------------------------------------------------------------------------------------------
// ArchivementInfo
// 업적 하나의 정보 (단계별 목표 횟수와 보상)
public class ArchivementInfo
{
    public eArchivementID archivementID;
    public int level;
    public long count;

    /// <summary>
    /// Needed by the JSON reader to build saved entries.
    /// </summary>
    public ArchivementInfo()
    {
    }

    public ArchivementInfo(eArchivementID archivementID)
    {
        this.archivementID = archivementID;
    }

    public UIAtlas GetAtlas()
    {
        return Util.GetAtlas(eAtlasType.EtcIcon);
    }

    public string GetIcon()
    {
        // The icon name comes from the lower-cased enum name, so ClearStage gives
        // "archivement_clearstage".
        return string.Format("archivement_{0}", archivementID.ToString().ToLower());
    }

    public string GetTitle()
    {
        switch (archivementID)
        {
            // Every title shows the current target, which grows with the level.
            case eArchivementID.ClearStage: return string.Format(Locale.Text("스테이지 {0}회 클리어"), GetMaxCount().ToNumberFormat());
            case eArchivementID.ClearBossStage: return string.Format(Locale.Text("보스 스테이지 {0}회 클리어"), GetMaxCount().ToNumberFormat());
            case eArchivementID.ClearDungeon: return string.Format(Locale.Text("던전 {0}회 클리어"), GetMaxCount().ToNumberFormat());
            case eArchivementID.RebirthCount: return string.Format(Locale.Text("환생 {0}회"), GetMaxCount().ToNumberFormat());
            case eArchivementID.RebirthPoint: return string.Format(Locale.Text("환생 포인트 {0} 획득"), GetMaxCount().ToNumberFormat());
            case eArchivementID.NormalPvPWin: return string.Format(Locale.Text("일반 PvP {0}회 승리"), GetMaxCount().ToNumberFormat());
            case eArchivementID.SeasonPvPWin: return string.Format(Locale.Text("시즌 PvP {0}회 승리"), GetMaxCount().ToNumberFormat());
            case eArchivementID.BeginnerPvPWin: return string.Format(Locale.Text("일일 초보자 PvP {0}회 승리"), GetMaxCount().ToNumberFormat());
            case eArchivementID.IntermediatePvPWin: return string.Format(Locale.Text("일일 중수 PvP {0}회 승리"), GetMaxCount().ToNumberFormat());
            case eArchivementID.ExpertPvPWin: return string.Format(Locale.Text("일일 숙련자 PvP {0}회 승리"), GetMaxCount().ToNumberFormat());
            case eArchivementID.ArtifactList: return string.Format(Locale.Text("유물 {0}개 구매"), GetMaxCount().ToNumberFormat());
            case eArchivementID.TeamMember: return string.Format(Locale.Text("영웅 {0}명 영입"), GetMaxCount().ToNumberFormat());
        }

        // IDs not listed get an empty title.
        return string.Empty;
    }

    // 단계별 목표 증가량
    long GetBaseCount()
    {
        switch (archivementID)
        {
            case eArchivementID.ClearStage: return 100;
            case eArchivementID.RebirthPoint: return 100;
            case eArchivementID.ClearBossStage:
            case eArchivementID.ClearDungeon:
            case eArchivementID.NormalPvPWin:
            case eArchivementID.SeasonPvPWin:
            case eArchivementID.BeginnerPvPWin:
            case eArchivementID.IntermediatePvPWin:
            case eArchivementID.ExpertPvPWin:
                return 10;
        }

        // The step is 1 for ArtifactList, TeamMember and any ID not listed.
        return 1;
    }

    public long GetMaxCount()
    {
        // For ClearStage at level 2, the target is 100 × 3 = 300.
        return GetBaseCount() * (level + 1);
    }

    public long GetCurrentCount()
    {
        // Progress is capped at the target, while the raw count keeps growing.
        return count < GetMaxCount() ? count : GetMaxCount();
    }

    public float GetProgress()
    {
        // For ClearStage at level 1 (target 200) with a count of 150, the progress is 0.75.
        return Mathf.Clamp(GetCurrentCount() / (float)GetMaxCount(), 0f, 1f);
    }

    public bool CanReward()
    {
        // Count is never lowered, so a large count meets several targets in turn. A ClearStage
        // count of 350 at level 0 meets 100, 200 and 300 and allows three rewards.
        return count >= GetMaxCount();
    }

    public eAssetType GetRewardAsset()
    {
        return eAssetType.Jewel;
    }

    public long GetRewardAmount()
    {
        // Level 0 pays 10 jewels and level 4 pays 50.
        return 10 * (level + 1);
    }

    public void DoLevelUp()
    {
        level++;
    }
}
