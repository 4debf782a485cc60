/*
 * Keeps at most one speech balloon per unit, reusing a unit's balloon if it already has one and
 * otherwise taking a new "Balloon" object from the pool. BalloonInfo pairs each balloon with its
 * unit so lookups can go either way. Show either re-shows the existing balloon with new text and
 * duration or initialises a pooled one and records the pair. DoDestroy(Balloon) drops a pair from
 * the list, DoDestroy(Unit) only asks that unit's balloon to hide, and Clear hides every balloon
 * before emptying the list.
 */
using UnityEngine;
using System.Collections.Generic;
using Sysanex;

public class BalloonInfo
{
    public Balloon balloon;
    public Unit unit;
}

public class BalloonManager : SingletonMono_Destroyable<BalloonManager> {
    List<BalloonInfo> balloonList = new List<BalloonInfo>();

    float sumTime = 0f;
    float tooltipAppearTime = 10.0f;

    float sumTimeForGag = 0f;
    float gagAppearTime = 13.0f;

    List<string> toolTipList = new List<string>();
    List<string> gagList = new List<string>();


    /// <summary>
    /// A null unit is ignored, and if the pool yields no object nothing is shown or recorded.
    /// </summary>
    public void Show(string text, Unit unit, eEmoticonType emoticonType = eEmoticonType.Smile1, float duration = 5.0f)
    {
        if (unit == null) {
            return;
        }

        Balloon balloon = null;

        // Linear search by unit: the first pair for this unit decides whether its balloon is
        // reused.
        for (int i = 0; i < balloonList.Count; i++) {
            if (balloonList[i].unit == unit) {
                balloon = balloonList[i].balloon;
                break;
            }
        }

        if (balloon == null) {
            PoolingObjectInfo fxObject = PoolingManager.Instance.GetPoolingObject(eGamePrefabType.UI, "Balloon");
            if (fxObject.go == null) {
                return;
            }
            fxObject.go.transform.SetParent(UIManager.Instance.uiEffectContainer.transform);
            fxObject.go.transform.localPosition = Vector3.zero;
            fxObject.go.transform.localScale = Vector3.one;

            Balloon newBalloon = fxObject.go.GetComponent<Balloon>();
            newBalloon.Init(fxObject, text, unit, duration);

            balloonList.Add(new BalloonInfo { balloon = newBalloon, unit = unit });
        } else {
            balloon.Show(text, duration);
        }
    }

    /// <summary>
    /// Removes the first pair holding this balloon; the balloon object is not hidden here.
    /// </summary>
    public void DoDestroy(Balloon ballon) {
        for (int i = 0; i < balloonList.Count; i++ ) {
            if (balloonList[i].balloon == ballon) {
                balloonList.Remove(balloonList[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Only hides the unit's balloon and leaves its pair in balloonList.
    /// </summary>
    public void DoDestroy(Unit unit) {
        for (int i = 0; i < balloonList.Count; i++) {
            if (balloonList[i].unit == unit) {                
                balloonList[i].balloon.DoHide();
                break;
            }
        }
    }

    public void Clear() {
        for (int i = balloonList.Count - 1; i >= 0; i--) {
            BalloonInfo temp = balloonList[i];
            temp.balloon.DoHide();
        }
        balloonList.Clear();
    }
}
