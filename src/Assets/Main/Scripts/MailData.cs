/*
 * Holds the player's mailbox. MailInfo adds a short countdown string to the shared mail fields.
 * MailData fills its list from JSON through SetData, drops expired mail from Update, and hands out
 * a copy sorted by expiry time. The list is appended to on each SetData call, never replaced.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx.Json;
using Sysanex;

public class MailInfo : MailInfoClass
{
    public MailInfo()
    {

    }

    /// <summary>
    /// Shows at most the two largest nonzero units, e.g. 1 day 5 hours gives "1d 5h", 2 hours 0
    /// minutes gives "2h", and 40 seconds gives "40s". Minutes are dropped whenever days are shown.
    /// </summary>
    public string GetRemainTime()
    {
        long diffSec = Util.GetDiffSec(remainTime, Util.Now());
        // A negative difference from now shows "-" instead of a time.
        if (diffSec < 0)
            return "-";

        RemainTimeInfo info = Util.GetRemainTimeInfo(diffSec);

        if (info.day > 0)
        {
            if (info.hour > 0)
                return string.Format("{0}d {1}h", info.day, info.hour);
            else
                return string.Format("{0}d", info.day);
        }
        else if (info.hour > 0)
        {
            if (info.min > 0)
                return string.Format("{0}h {1}m", info.hour, info.min);
            else
                return string.Format("{0}h", info.hour);
        }

        if (info.min > 0)
            return string.Format("{0}m", info.min);

        return string.Format("{0}s", info.sec);
    }
}

public class MailData 
{
    public List<MailInfo> mailList = new List<MailInfo>();

    public MailData()
    {
       
    }

    public void Update()
    {
        UpdateMailList();
    }

    public string ToJson()
    {
        return JsonWriter.Serialize(mailList);
    }

    public void SetData(string data)
    {
        // An empty string is treated as no saved mail.
        if (data == string.Empty)
            return;

        MailInfoClass[] list = JsonReader.Deserialize<MailInfoClass[]>(data);
        for (int i = 0; i < list.Length; i++)
        {
            // Entries are appended, not replacing the list, and only title, asset list and
            // remainTime are carried over from each deserialized entry.
            mailList.Add(new MailInfo()
            {
                title = list[i].title,
                assetList = list[i].assetList,
                remainTime = list[i].remainTime,
            });
        }

        // Any received mail sets the new-mail alarm.
        if (list.Length > 0)
            AlramManager.Instance.SetShowNew(eAlramType.Mail);
    }

    void UpdateMailList()
    {
        // Runs its check only every 300th frame to limit the cost of time comparisons.
        if (Time.frameCount % 300 != 0)
            return;
        
        // Walks backward so removing an entry does not skip the one after it.
        for (int i = mailList.Count - 1; i >= 0; i--)
        {            
            MailInfo info = mailList[i];
            if (Util.GetDiffSec(info.remainTime, Util.Now()) <= 0)
                mailList.Remove(info);
        }
    }

    public List<MailInfo> GetSortedMailList()
    {
        List<MailInfo> sortedList = new List<MailInfo>();
        sortedList.AddRange(mailList.ToArray());
        // Sorts a copy, so mailList keeps its order; later expiry comes first because b is
        // compared to a.
        sortedList.Sort(delegate (MailInfo a, MailInfo b) {

            return b.remainTime.ToDateTime().CompareTo(a.remainTime.ToDateTime());
        });

        return sortedList;
    }
}
