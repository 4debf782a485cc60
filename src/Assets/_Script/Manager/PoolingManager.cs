/*
 * Keeps stacks of reusable game objects keyed by resource path, so callers can take an instance
 * and hand it back instead of instantiating each time. Init creates a persistent container once,
 * then starts the coInit coroutine. That coroutine fills the stacks over several frames, publishes
 * progress as it goes, and finally sets finishedLoading. GetPoolingObject pops a stored instance,
 * or builds a new one when its stack is empty. ReturnInPooling reparents, deactivates and pushes
 * the instance back under the same path, and uiPoolingContainer has to be assigned (for example by
 * SetUIPoolingContainer) before UI objects are returned or ClearAll runs.
 */
using Sysanex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class PoolingManager : SingletonMono<PoolingManager>
{
    public GameObject poolingContainer;
    public GameObject uiPoolingContainer;

    public float progress;
    public bool loadingDone;
    public bool finishedLoading;

    /// <summary>
    /// Static, so the container is built only once per run; later Init calls only reset the flags
    /// and restart preloading.
    /// </summary>
    private static bool isInited = false;
    /// <summary>
    /// Maps a key (a resource path, or Prefabs/Unit/ plus a unit id for units) to its idle
    /// instances, and the most recently returned instance is handed out first.
    /// </summary>
    private Dictionary<string, Stack<PoolingObjectInfo>> poolingDict = new Dictionary<string, Stack<PoolingObjectInfo>>();
    /// <summary>
    /// When true, coInit skips all preloading and only sets finishedLoading, so objects are then
    /// created on demand.
    /// </summary>
    public static bool passPooling = false;

    public void Init()
    {
        // finishedLoading is cleared so waiters see loading as unfinished until the new coroutine
        // completes.
        finishedLoading = false;
        loadingDone = false;

        if (isInited == false)
        {
            poolingContainer = new GameObject();
            poolingContainer.name = "PoolingContainer";
            // The container survives scene loads, which keeps pooled objects alive across scenes.
            DontDestroyOnLoad(poolingContainer);
            isInited = true;
        }

        StartCoroutine(coInit());
    }

    private IEnumerator coInit()
    {
        if(!passPooling)
        {
            string path = string.Empty; 

            // Each loop yields one frame whenever its index is a multiple of mod, e.g. 20 items
            // yield at 0, 5, 10 and 15, spreading instantiation over frames.
            int mod = 5;
            int balloonCount = 20;
            int combatTextCount = 30;
            int bulletCount = 30;
            int effectCount = 114;
            int hpBarCount = 20;
            int unitCount = 533;
            int skillReadyItemCount = 10;
            int skillHaveItemCount = 10;

            int UIAllHeroItem = 20;

            // The sum is 787, so progress is computed as curCount / 786.
            int totalCount = hpBarCount + balloonCount + combatTextCount + bulletCount + effectCount + unitCount + skillReadyItemCount + skillHaveItemCount + UIAllHeroItem;

            int curCount = 0;

            for (int i = 0; i < UIAllHeroItem; i++, curCount++)
            {
                path = Util.GetPrefabPath(eGamePrefabType.UI, "AllHeroItem");
                CreatePoolingObject(path, 1);

                progress = (float)curCount / (totalCount - 1);
                if (i % mod == 0) yield return null;
            }


            for (int i = 0; i < balloonCount; i++, curCount++)
            {
                path = Util.GetPrefabPath(eGamePrefabType.UI, "Balloon");
                CreatePoolingObject(path, 1);

                progress = (float)curCount / (totalCount - 1);
                if (i % mod == 0) yield return null;
            }


            for (int i = 0; i < skillReadyItemCount; i++, curCount++)
            {
                path = Util.GetPrefabPath(eGamePrefabType.UI, "HeroSkillReadyItem");
                CreatePoolingObject(path, 1);

                progress = (float)curCount / (totalCount - 1);
                if (i % mod == 0) yield return null;
            }


            for (int i = 0; i < skillHaveItemCount; i++, curCount++)
            {
                path = Util.GetPrefabPath(eGamePrefabType.UI, "HeroSkillItem");
                CreatePoolingObject(path, 1);

                progress = (float)curCount / (totalCount - 1);
                if (i % mod == 0) yield return null;
            }



            for (int i = 0; i < combatTextCount; i++, curCount++)
            {
                path = Util.GetPrefabPath(eGamePrefabType.UI, "CombatText");
                CreatePoolingObject(path, 1);

                progress = (float)curCount / (totalCount - 1);
                if (i % mod == 0) yield return null;
            }

            for (int i = 0; i < bulletCount; i++, curCount++)
            {
                path = Util.GetPrefabPath(eGamePrefabType.Bullet, "Bullet");
                CreatePoolingObject(path, 1);

                progress = (float)curCount / (totalCount - 1);
                if (i % mod == 0) yield return null;
            }

            // Starts at 2, so the first two eEffectType values are not preloaded; every other
            // value's name is used as the asset name and gets three instances.
            for (int i = 2; i < effectCount; i++, curCount++)
            {
                eEffectType effect = (eEffectType)i;
                string assetName = effect.ToString();

                path = Util.GetPrefabPath(eGamePrefabType.Effect, assetName);
                CreatePoolingObject(path, 3);

                progress = (float)curCount / (totalCount - 1);
                if (i % mod == 0) yield return null;
            }

            for (int i = 0; i < hpBarCount; i++, curCount++)
            {
                path = Util.GetPrefabPath(eGamePrefabType.UI, "HPBar");
                CreatePoolingObject(path, 1);

                progress = (float)curCount / (totalCount - 1);
                if (i % mod == 0) yield return null;
            }

            for (int i = 0; i < unitCount; i++, curCount++)
            {
                string unitID = ((eUnitID)i).ToString();
                // Names containing Start or End are skipped, but the for iterator still runs on
                // continue, so curCount keeps advancing.
                if (unitID.Contains("Start") || unitID.Contains("End")) continue;

                path = Util.GetPrefabPath(eGamePrefabType.Unit, "Unit");

                // All units share the generic Unit prefab path, and the unit id is passed so that
                // two copies are filed under a per-unit key.
                CreatePoolingObject(path, 2, ((eUnitID)i).ToString());

                progress = (float)curCount / (totalCount - 1);
                if (i % mod == 0) yield return null;
            }
        }

        // One more frame passes before finishedLoading is set.
        yield return null;
        finishedLoading = true;
    }


    public void SetUIPoolingContainer()
    {
        uiPoolingContainer = GameObject.Find("/UI Root/PoolingContainer");

    }

    /// <summary>
    /// Instantiates poolingCount copies of the resource at path and pushes each onto the stack for
    /// its key; if the resource is missing, it logs and returns without pooling anything.
    /// </summary>
    public void CreatePoolingObject(string path, int poolingCount = 5, string extName = "")
    {
        string prefabPath = path;
        for (int i = 0; i < poolingCount; i++)
        {
            Object prefab = Resources.Load(path);
            if (prefab == null)
            {
                Debug.Log("not found path:" + path);
                return;
            }

            GameObject newGo = Instantiate(prefab) as GameObject;

            // For Russian, the font is applied through Util.SetFont before the object is stored.
            if (Locale.Instance.GetCurrentSupportLanguage() == eSupportLanguage.Russian)
            {
                Util.SetFont(newGo.transform);
            }

            newGo.transform.SetParent(poolingContainer.transform);

            // Unit instances are keyed as Prefabs/Unit/ plus extName instead of the shared prefab
            // path, while other objects use their own path as the key.
            if (prefabPath.Contains("/Unit")) prefabPath = string.Format("Prefabs/Unit/{0}", extName);

            PoolingObjectInfo poi = new PoolingObjectInfo();
            poi.SetData(prefabPath, newGo);

            Stack<PoolingObjectInfo> pois = GetPoolingStack(prefabPath);
            pois.Push(poi);
        }
    }

    public PoolingObjectInfo GetPoolingObject(eGamePrefabType prefabType, string prefabName = "")
    {
        string path = Util.GetPrefabPath(prefabType, prefabName);

        PoolingObjectInfo poi = GetPoolingObject(path);

        return poi;
    }

    /// <summary>
    /// Ignores null entries and destroyed objects, and otherwise deactivates the object and pushes
    /// it onto the stack for its key.
    /// </summary>
    public void ReturnInPooling(PoolingObjectInfo poi)
    {
        if (poi == null)
        {
            Debug.Log("poi is null");
            return;
        }
        if (poi.go == null)
        {
            Debug.Log(poi.path + " game object is deleted");
            return;
        }

        // Paths containing /UI go under the UI container, which must already be assigned for this
        // reparenting to succeed.
        if (poi.path.Contains("/UI"))
        {
            poi.go.transform.SetParent(uiPoolingContainer.transform);
        }
        else
        {
            poi.go.transform.SetParent(poolingContainer.transform);
        }

        poi.go.SetActive(false);

        // Pushes under poi.path, the key the instance was created with, so a unit goes back to its
        // own unit stack.
        Stack<PoolingObjectInfo> pois = GetPoolingStack(poi.path);
        pois.Push(poi);
    }

    /// <summary>
    /// Creates and registers an empty stack on first use of a path, so callers never receive null.
    /// </summary>
    private Stack<PoolingObjectInfo> GetPoolingStack(string path)
    {
        Stack<PoolingObjectInfo> pois = null;
        poolingDict.TryGetValue(path, out pois);
        if (pois == null)
        {
            pois = new Stack<PoolingObjectInfo>();
            poolingDict.Add(path, pois);
        }

        return pois;
    }

    /// <summary>
    /// When the stack is empty, a fresh instance is built: unit keys load the generic
    /// Prefabs/Unit/Unit prefab, because the key names a unit rather than a resource, but keep the
    /// key as path so ReturnInPooling files the instance correctly.
    /// </summary>
    private PoolingObjectInfo GetPoolingObject(string path)
    {
        Stack<PoolingObjectInfo> pois = GetPoolingStack(path);

        if (pois.Count == 0)
        {
            GameObject go = null;

            if (path.Contains("/Unit"))
            {
                go = Instantiate(Resources.Load("Prefabs/Unit/Unit")) as GameObject;
            }
            else
            {
                go = Instantiate(Resources.Load(path)) as GameObject;
            }

            if (Locale.Instance.GetCurrentSupportLanguage() == eSupportLanguage.Russian)
            {
                Util.SetFont(go.transform);
            }

            PoolingObjectInfo poi = new PoolingObjectInfo();
            poi.SetData(path, go);
            // DoReset runs on both new and reused instances, so callers always receive reset
            // objects.
            poi.DoReset();
            return poi;
        }

        PoolingObjectInfo newPoi = pois.Pop();
        newPoi.DoReset();

        // A destroyed pooled object is only logged, and it is still returned.
        if (newPoi.go == null)
        {
            Debug.Log("go null");
        }


        return newPoi;
    }

    /// <summary>
    /// Drops every key and passes both containers to Util.DestroyChild; later requests then build
    /// instances on demand.
    /// </summary>
    public void ClearAll()
    {
        poolingDict.Clear();
        Util.DestroyChild(poolingContainer, true);
        Util.DestroyChild(uiPoolingContainer, true);
    }

    public float GetProgress()
    {
        // Pooling is reported as at most 0.8 of the overall value, e.g. progress 0.5 gives 0.4.
        return this.progress * 0.8f;
    }

}
