using UnityEngine;

/// <summary>
/// NodeInfo on The World Map
/// These are used to calculate and optimize the path between Nodes
/// </summary>
public class Node
{
    /// <summary>
    /// Search state below (parent, isOpened, isClosed, G, H, F) is cleared by Reset; position and
    /// walkability are kept.
    /// </summary>
    public Node parent;
    public int x, y;
    public int nodeX, nodeY;
    public bool isWalkable;
    public bool isOpened;
    public bool isClosed;
    public int G;
    public float H;
    public int F;

    private Vector3 _worldPos;
    private Vector3 _localPos;

    /// <summary>
    /// Clears only the per-search fields so the node can be reused for the next path search.
    /// </summary>
    public void Reset()
    {
        isOpened = false;
        isClosed = false;
        G = 0;
        H = 0;
        F = 0;
        parent = null;
    }

    /// <summary>
    /// parent is copied as a reference, so the copy points at the same parent Node as the source.
    /// </summary>
    public Node DeepCopy()
    {
        return new Node()
        {
            parent = parent,
            x = x,
            y = y,
            nodeX = nodeX,
            nodeY = nodeY,
            isWalkable = isWalkable,
            isOpened = isOpened,
            isClosed = isClosed,
            G = G,
            H = H,
            F = F,
            _localPos = _localPos,
            _worldPos = _worldPos
        };
    }

    public void SetLocalPos(Vector3 pos)
    {
        _localPos = pos;
    }

    public void SetWorldPos(Vector3 pos)
    {
        _worldPos = pos;
    }

    public Vector3 GetWorldPos()
    {
        Vector3 pos = _worldPos;
        // The map's Y offset is added on every read; _worldPos is stored without it. This needs
        // WorldMap.Instance to exist.
        pos.y += WorldMap.Instance.GetMapOffsetY();
        return pos;
    }

    public Vector3 GetLocalPos()
    {
        //Local posisiton doesn't need a offset so we return directly
        //Note: world posisiton offset is different from map to map!
        return _localPos;
    }

    /// <summary>
    /// Two distinct Node objects with the same nodeX and nodeY compare equal; x, y and search state
    /// are ignored.
    /// </summary>
    public static bool operator ==(Node a, Node b)
    {
        if (ReferenceEquals(a, b))
            return true;
        // The cast to object makes this a reference null check, so it does not recurse into this
        // operator.
        if ((object)a == null || (object)b == null)
            return false;
        if (a.nodeX == b.nodeX && a.nodeY == b.nodeY)
            return true;
        return false;
    }

    public static bool operator !=(Node a, Node b)
    {
        return !(a == b);
    }
}
