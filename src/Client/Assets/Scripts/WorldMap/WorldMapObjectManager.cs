/*
 * Spawns and drives the world map's object items. Init clears the container and, after a 0.1
 * second delay, AddItem spawns one item per NodeManager position entry plus one dungeon progress
 * item. Once both GameManager and this manager are initialized, each frame runs BattleUpdate on
 * every item. Every 60th frame, items at max stack are flagged and queued, and one queued item is
 * asked to move if an idle worker NPC exists.
 */
using Sysanex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 월드맵의 오브젝트
/// npc를 제외한 가게들을 담당한다
/// </summary>
public class WorldMapObjectManaer : SingletonMono_Destroyable<WorldMapObjectManaer>
{
    public GameObject objectContainer;
    bool inited = false;
    List<WorldMapObjectItem> worldMapObjectItem = new List<WorldMapObjectItem>();
    /// <summary>
    /// The request flag is set before enqueueing, so an item is not queued twice while it waits.
    /// </summary>
    Queue<WorldMapObjectItem> moveStack = new Queue<WorldMapObjectItem>(); // 수확 요청 스택
    public void Init()
    {
        inited = true;

        Util.DestroyChild(objectContainer, true);

        // Until AddItem runs, Update iterates an empty list, so nothing is updated or queued.
        Invoke("AddItem", 0.1f);
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.inited == false)
            return;

        if (inited == false)
            return;

        for (int i = 0; i < worldMapObjectItem.Count; i++)
        {
            var item = worldMapObjectItem[i];
            item.BattleUpdate();
        }

        CheckStackFull();
        RequestMove();
    }

    // 이동 요청 큐 체크
    void RequestMove()
    {
        // Update calls CheckStackFull just before this on the same 60-frame boundary, so an item
        // queued at frame 120 can be served at frame 120.
        if (Time.frameCount % 60 != 0)
            return;

        if (moveStack.Count == 0)
            return;

        var sparePeon = WorldMap.Instance.GetIdleNpc(eNPCID.Worker);
        if (sparePeon != null)
        {
            // At most one request is served per 60 frames, so three full items wait up to 120
            // frames for the last.
            var request = moveStack.Peek();
            moveStack.Dequeue();
            request.RequestMove();
        }
    }

    // 스택 꽉참 체크
    void CheckStackFull()
    {
        if (Time.frameCount % 60 != 0)
            return;

        for (int i = 0; i < worldMapObjectItem.Count; i++)
        {
            var item = worldMapObjectItem[i];
            if (item.IsMaxStack())
            {
                if (item.IsRequestedCollecting() == false)
                {
                    item.SetRequestCollecting(true);
                    moveStack.Enqueue(item);
                }
            }
        }
    }

    void AddItem()
    {
        var objectPosList = NodeManager.Instance.objectPosList;

        GameObject template = null;
        for (int i = 0; i < objectPosList.Count; i++)
        {
            template = Util.CreateGameObject(eGamePrefabType.UI, "WorldMapObjectItem");

            template.transform.SetParent(objectContainer.transform);
            template.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            template.transform.localPosition = Vector3.zero;
            template.transform.position = objectPosList[i].pos;

            var item = template.GetComponent<WorldMapObjectItem>();
            // The loop index is cast to the object type, so entry i becomes type i.
            item.Init((eWorldMapObjectType)i, objectPosList[i].mapIndex, objectPosList[i].level);
            worldMapObjectItem.Add(item);
        }

        template = Util.CreateGameObject(eGamePrefabType.UI, "DungeonRemainProgressItem");
        template.transform.SetParent(objectContainer.transform);
        template.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        template.transform.localPosition = Vector3.zero;
        var progressItem = template.GetComponent<DungeonRemainProgressItem>();
        progressItem.Init();
    }

    public WorldMapObjectItem GetObjectItem(eWorldMapObjectType objectType, int mapIndex)
    {
        // Returns the first item matching both type and map index, or null if none matches.
        for (int i=0; i< worldMapObjectItem.Count; i++)
        {
            var item = worldMapObjectItem[i];
            if (item.GetObjectType() != objectType)
                continue;

            if (item.GetMapIndex() != mapIndex)
                continue;

            return item;
        }

        return null;
    }

    public Vector3 GetPos(eWorldMapObjectType objectType, int mapIndex)
    {
        // Callers must pass a type and map index that match a spawned item.
        return GetObjectItem(objectType, mapIndex).GetPos();
    }
    
    public void SetEmpty(eWorldMapObjectType objectType, int mapIndex)
    {
        GetObjectItem(objectType, mapIndex).SetEmpty();
    }
}
