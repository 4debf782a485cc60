using Sysanex;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using JsonFx.Json;

public class GPGSManager : Singleton<GPGSManager>
{
    public bool finishLogin = false;

    public void Init()
    {
#if !UNITY_EDITOR
        PlayGamesPlatform.Activate();
#endif

        DoLogin();
    }

    public void DoLogin()
    {
        if (UnityEngine.Social.localUser.authenticated == false)
        {
            UnityEngine.Social.localUser.Authenticate((bool success) =>
            {
                finishLogin = true;
            });
        }
        else
        {
            finishLogin = true;
        }
    }

    public bool IsLogon()
    {
        if (GetID() == string.Empty)
            return false;

        return true;
    }

    public void DoLogout()
    {
        if (UnityEngine.Social.localUser.authenticated == true)
        {
#if !UNITY_EDITOR
            ((PlayGamesPlatform)UnityEngine.Social.Active).SignOut();
#endif

            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.NormalMessage, Locale.Text("구글 플레이에 로그아웃 됐습니다."), 0, 2.3f);
        }
    }

    public string GetID()
    {
        if (UnityEngine.Social.localUser.authenticated == true)
        {
            return UnityEngine.Social.localUser.id;
        }
        return string.Empty;
    }

    public string GetName()
    {
        if (UnityEngine.Social.localUser.authenticated == true)
        {
            return UnityEngine.Social.localUser.userName;
        }
        return string.Empty;
    }

    //이하 업적 및 리더보드
    string GetArchivementID(eArchivementType archivementType)
    {
        switch (archivementType)
        {
            case eArchivementType.STAGE_CLEAR_10: return "YOUR_ACHIEVEMENT_ID_STAGE_CLEAR_10";
            case eArchivementType.STAGE_CLEAR_50: return "YOUR_ACHIEVEMENT_ID_STAGE_CLEAR_50";
            case eArchivementType.STAGE_CLEAR_100: return "YOUR_ACHIEVEMENT_ID_STAGE_CLEAR_100";
            case eArchivementType.STAGE_CLEAR_300: return "YOUR_ACHIEVEMENT_ID_STAGE_CLEAR_300";
            case eArchivementType.STAGE_CLEAR_500: return "YOUR_ACHIEVEMENT_ID_STAGE_CLEAR_500";
        }

        return string.Empty;
    }

    public void ReportArchivement(eArchivementType archivementType)
    {
        if (UnityEngine.Social.localUser.authenticated == false)
        {
            return;
        }

        PlayGamesPlatform.Instance.ReportProgress(GetArchivementID(archivementType), 100.0f, null);
    }

    string GetLeaderBoardID(eLeaderBoardType leaderBoardType)
    {
        switch (leaderBoardType)
        {
            case eLeaderBoardType.UserLevel: return "YOUR_LEADERBOARD_ID_USER_LEVEL";
        }

        return string.Empty;
    }

    public void ReportScore(eLeaderBoardType leaderBoardType, long score)
    {
        if (UnityEngine.Social.localUser.authenticated == false)
        {
            return;
        }

        UnityEngine.Social.ReportScore(score, GetLeaderBoardID(leaderBoardType), (bool success) =>
        {

        });
    }

    public void ShowArchivement()
    {
        if (IsLogon() == true)
        {
            UnityEngine.Social.ShowAchievementsUI();
        }
        else
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("구글 플레이 로그인이 필요합니다."), 0, 2.3f);
        }
    }

    public void ShowLeaderBoard()
    {
        if (IsLogon() == true)
        {
            UnityEngine.Social.ShowLeaderboardUI();
        }
        else
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("구글 플레이 로그인이 필요합니다."), 0, 2.3f);
        }
    }
}
