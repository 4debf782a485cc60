/*
 * Builds the world map's pathfinding grid from text assets and answers position queries on it.
 * Init stores the grid size and pivot and starts coCreateNewNodes. That coroutine reads one map
 * text and one map-object text per map index, fills a Node array of height*mapCount rows by width
 * columns, and collects object, dungeon, NPC and base camp positions, yielding one frame per map.
 * FinishInit turns true only after all maps and UpdateUnit are done, and GetProgress reports the
 * loading fraction in the meantime. World positions are found by moving this manager's own
 * transform. PoolingObjectInfo pairs a pooled GameObject with its path and resets it for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A map-object marker cell. level is its index in objectPosList, counted across all maps in load
/// order.
/// </summary>
public class WorldMapObjectPosInfo
{
    public int mapIndex;
    public int level;
    public Vector3 pos;
}
public class NodeManager : SingletonMono<NodeManager>
{
    public Camera uiCamera;
    /// <summary>
    /// Rows come in blocks of height rows. Map file a fills the block starting at row
    /// (mapCount-1-a)*height, so the highest map index occupies rows 0 to height-1.
    /// </summary>
    Node[,] nodes;
    int width;
    int height;
    int mapCount;
    GameObject pivotObject;
    private bool inited = false;
    /// <summary>
    /// Fraction of maps loaded, (temp+1)/(mapCount+1). It never reaches 1, because the denominator
    /// counts one more than the number of maps.
    /// </summary>
    float progress;
    List<Vector3> dungeonPosList = new List<Vector3>();
    List<Vector3> npcPosList = new List<Vector3>();
    public List<WorldMapObjectPosInfo> objectPosList = new List<WorldMapObjectPosInfo>();
    /// <summary>
    /// After building, this holds the lowest node of map 0, then map 1 and so on, followed by the
    /// highest node of the last map.
    /// </summary>
    private List<Vector3> baseCampPosList = new List<Vector3>();

    public void Init(int width, int height, int mapCount, GameObject pivotObject)
    {
        this.width = width;
        this.height = height;
        this.mapCount = mapCount;
        this.pivotObject = pivotObject;
        StartCoroutine(coCreateNewNodes());
    }

    public bool FinishInit()
    {
        return inited;
    }

    IEnumerator coCreateNewNodes()
    {
        nodes = new Node[height * mapCount, width];
        Vector3 maxPos = Vector3.zero;
        int temp = 0;

        // Maps are loaded from the highest index down; temp counts the maps finished, for
        // progress.
        for (int a = mapCount - 1; a >= 0; a--)
        {
            string mapFile = "WorldMap/map" + a;
            TextAsset testAsset = (TextAsset)Resources.Load(mapFile);
            string map = testAsset.text;

            string mapObjectFile = "WorldMapObject/mapobject" + a;
            testAsset = (TextAsset)Resources.Load(mapObjectFile);
            string mapObject = testAsset.text;

            int level = 0;

            Vector3 minPos = new Vector3(0, float.MaxValue, 0);
            // minPos and maxPos track the lowest and highest node by world y within this map only.
            maxPos = new Vector3(0, float.MinValue, 0);

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    // With mapCount 2 and height 10, map 1 fills rows 0 to 9 and map 0 fills rows
                    // 10 to 19.
                    int x = (mapCount - 1 - a) * height + i;
                    int y = j;
                    nodes[x, y] = new Node();
                    nodes[x, y].nodeX = x;
                    nodes[x, y].nodeY = y;
                    nodes[x, y].x = x;
                    nodes[x, y].y = y;

                    Vector3 localPos = GetNodeLocalPos(a, j, i);
                    nodes[x, y].SetLocalPos(GetNodeLocalPos(a, j, i));
                    nodes[x, y].SetWorldPos(GetNodeWorldPos(a, j, i));

                    // Each text is read as one character per cell, row by row: cell (row i, column
                    // j) is character i*width+j. Substring throws if a text is shorter than
                    // width*height characters.
                    int k = i * width + j;
                    string strMap = map.Substring(k, 1);
                    // Only '1' in the map text makes a node walkable; any other character leaves
                    // the default.
                    if (strMap == "1")
                    {
                        nodes[x, y].isWalkable = true;
                    }
                    strMap = mapObject.Substring(k, 1);
                    // In the map-object text, '2' marks an object, '3' a dungeon and '4' an NPC.
                    // Each is recorded at the node's world position.
                    if (strMap == "2")
                    {
                        AddObjectPos(a, GetNodeWorldPos(a, j, i));
                        level++;
                    }
                    strMap = mapObject.Substring(k, 1);
                    if (strMap == "3")
                    {
                        AddDungeonPos(GetNodeWorldPos(a, j, i));
                        level++;
                    }
                    strMap = mapObject.Substring(k, 1);
                    if (strMap == "4")
                    {
                        AddNPCPos(GetNodeWorldPos(a, j, i));
                        level++;
                    }
                    Vector3 tempPos = GetNodeWorldPos(a, j, i);
                    if (minPos.y > tempPos.y)
                    {
                        minPos = tempPos;
                    }
                    if (maxPos.y < tempPos.y)
                    {
                        maxPos = tempPos;
                    }
                }
            }
            // The first map loaded (the last index) adds both its top and bottom positions, and
            // every other map adds only its bottom. After the Reverse below, mapCount 2 gives [min
            // of map 0, min of map 1, max of map 1].
            if (a == mapCount - 1)
            {
                baseCampPosList.Add(maxPos);
                baseCampPosList.Add(minPos);
            }
            else
                baseCampPosList.Add(minPos);

            progress = ((temp + 1) * 1.0f) / (mapCount + 1);
            yield return null;
            temp++;
        }

        baseCampPosList.Reverse();

        // GetNodeWorldPos moved this transform for every cell, so it is put back at local zero
        // before the data is marked ready.
        transform.localPosition = Vector3.zero;
        UpdateUnit();
        inited = true;
    }

    public Vector3 GetBaseCampPos(int index)
    {
        return baseCampPosList[index];
    }

    void AddDungeonPos(Vector3 pos)
    {
        dungeonPosList.Add(pos);
    }

    void AddNPCPos(Vector3 pos)
    {
        npcPosList.Add(pos);
    }

    void AddObjectPos(int mapIndex, Vector3 pos)
    {
        WorldMapObjectPosInfo worldMapObjectPosInfo = new WorldMapObjectPosInfo();
        worldMapObjectPosInfo.mapIndex = mapIndex;
        worldMapObjectPosInfo.level = objectPosList.Count;
        worldMapObjectPosInfo.pos = pos;
        objectPosList.Add(worldMapObjectPosInfo);
    }

    /// <summary>
    /// Both lists were filled in load order, highest map first. Reversing makes index 0 the
    /// last-found cell of map 0, and each index is written to the dungeon entry or NPC slot with
    /// the same number.
    /// </summary>
    void UpdateUnit()
    {
        dungeonPosList.Reverse();
        for (int i = 0; i < dungeonPosList.Count; i++)
        {
            Vector3 pos = dungeonPosList[i];
            Singleton<DataManager>.Instance.userData.worldMapDungeonData.dungeonList[i].SetPos(pos);
        }

        npcPosList.Reverse();
        for (int i = 0; i < npcPosList.Count; i++)
        {
            Vector3 pos = npcPosList[i];
            Singleton<DataManager>.Instance.userData.worldMapNPCData.SetPos(i, pos);
        }
    }

    /// <summary>
    /// Scales progress into the range 0 to 0.1. With mapCount 3, after the first map this gives
    /// 0.25 * 0.1 = 0.025.
    /// </summary>
    public float GetProgress()
    {
        return progress * 0.1f;
    }

    public void NodesReset()
    {
        for (int a = 0; a < mapCount; a++)
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    int x = a * height + i;
                    int y = j;
                    nodes[x, y].Reset();
                }
            }
    }

    public Node[,] GetNodes()
    {
        return nodes;
    }

    public Vector3 GetBaseLocalPos()
    {
        return pivotObject.transform.localPosition;
    }

    /// <summary>
    /// Each cell is 4 units, and rows count downward from the top of the map's band. With height 10
    /// and the pivot at the origin, map 0 cell (x 2, y 1) is at (8, 36, 0), and map 1's band sits
    /// 40 units higher.
    /// </summary>
    public Vector3 GetNodeLocalPos(int mapIndex, int x, int y)
    {
        Vector3 localPos = Vector3.zero;
        localPos = new Vector3(GetBaseLocalPos().x + x * 4, GetBaseLocalPos().y + (height * 4 * (mapIndex + 1) - y * 4));
        return localPos;
    }

    /// <summary>
    /// Places this manager's transform at the local position and reads back its world position. The
    /// result therefore depends on the parent's transform, and the manager is left at that
    /// position.
    /// </summary>
    public Vector3 GetNodeWorldPos(int mapIndex, int x, int y)
    {
        Vector3 localPos = GetNodeLocalPos(mapIndex, x, y);

        transform.localPosition = localPos;
        return transform.position;
    }

    /// <summary>
    /// Linear search over all walkable nodes. Nodes 9999 or more units away are never chosen, so
    /// null is returned when no walkable node is closer.
    /// </summary>
    public Node GetNearestNode(Vector3 worldPos)
    {
        float nearestDist = 9999;
        Node nearestNode = null;

        for (int a = 0; a < mapCount; a++)
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    int x = a * height + i;
                    int y = j;
                    Node node = nodes[x, y];
                    if (node.isWalkable == false)
                        continue;
                    float distance = Vector3.Distance(worldPos, node.GetWorldPos());
                    if (distance < nearestDist)
                    {
                        nearestDist = distance;
                        nearestNode = node;
                    }
                }
            }
        return nearestNode;
    }

    /// <summary>
    /// Same search by local position, compared against each node's stored local position.
    /// </summary>
    public Node GetNearestNodeInLocal(Vector3 localPos)
    {
        float nearestDist = 9999;
        Node nearestNode = null;

        for (int a = 0; a < mapCount; a++)
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    int x = a * height + i;
                    int y = j;
                    Node node = nodes[x, y];
                    if (node.isWalkable == false)
                        continue;
                    float distance = Vector3.Distance(localPos, node.GetLocalPos());
                    if (distance < nearestDist)
                    {
                        nearestDist = distance;
                        nearestNode = node;
                    }
                }
            }
        return nearestNode;
    }

    /// <summary>
    /// Searches only rows from mapIndex*height onward, which hold map file mapCount-1-mapIndex. It
    /// measures with Vector2.Distance, so z is ignored.
    /// </summary>
    public Node GetNearestNode(int mapIndex, Vector3 worldPos)
    {
        float nearestDist = 9999;
        Node nearestNode = null;

        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                int x = mapIndex * height + i;
                int y = j;
                Node node = nodes[x, y];
                if (node.isWalkable == false)
                    continue;
                float distance = Vector2.Distance(worldPos, node.GetWorldPos());
                if (distance < nearestDist)
                {
                    nearestDist = distance;
                    nearestNode = node;
                }
            }
        }

        return nearestNode;
    }

}
public class PoolingObjectInfo
{
    public string path;
    public GameObject go;

    /// <summary>
    /// Stores the pooled object and leaves it inactive until DoReset or SetParent activates it.
    /// </summary>
    public void SetData(string path, GameObject go)
    {
        this.path = path;
        this.go = go;
        go.SetActive(false);
    }

    /// <summary>
    /// Puts the object back at an identity local transform, activates it, and restarts every
    /// particle system under it from the beginning with Stop then Play.
    /// </summary>
    public void DoReset()
    {
        if (go == null)
            return;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;
        go.SetActive(true);

        ParticleSystem[] particleArray = go.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particleArray.Length; i++)
        {
            ParticleSystem p = particleArray[i].GetComponent<ParticleSystem>();
            if (p != null)
            {
                p.Stop();
                p.Play();
            }
        }
    }

    /// <summary>
    /// Reparents the object with an identity local transform. Deactivating and then activating it
    /// makes Unity run OnEnable on its components even when it was already active.
    /// </summary>
    public void SetParent(Transform parent)
    {
        go.transform.SetParent(parent);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.SetActive(false);

        go.SetActive(true);
    }
}
