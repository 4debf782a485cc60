/*
 * Finds a grid path with A* over the node array held by NodeManager. FindPath resets the nodes'
 * search state, then takes nodes one by one from a priority queue keyed by F and closes each one.
 * It asks GetNeighbors for the walkable cells around it that are in bounds and not yet closed, and
 * gives each improved neighbor a new G, H, F and parent. Once the goal is taken from the queue,
 * GetBackTracePath follows the parent links back to the start. Step costs are counted in tenths of
 * a cell, and the chosen heuristic and search mode decide how strongly the distance to the goal
 * steers the search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AStar
{
    public enum eAStarType
    {
        Normal = 0,
        BestFirstSearch,
    }

    public enum eHeuristicType
    {
        Manhatan = 0,
        Euclidean,
        Chebyshev,
    }

    private class NodeComparer : IComparer<int>
    {
        public NodeComparer()
        {

        }
        public int Compare(int x, int y)
        {
            return x - y;
        }
    }

    /// <summary>
    /// Costs are scaled by 10 so G stays an int: a straight step adds 10 and a diagonal step adds
    /// 14, which approximates the square root of two.
    /// </summary>
    private const int DIAGONAL_COST = 14;    // 1.4  * 10
    private const int STRAIGHT_COST = 10;    // 1    * 10

    private PriorityQueue<int, Node> openList;
    private eAStarType m_eAStarType;
    private eHeuristicType m_eHeuristicType;

    public AStar(eAStarType astarType = eAStarType.BestFirstSearch, eHeuristicType heuristicType = eHeuristicType.Manhatan)
    {
        openList = new PriorityQueue<int, Node>();

        m_eAStarType = astarType;
        m_eHeuristicType = heuristicType;
    }

    public void SetAStarType(eAStarType astarType)
    {
        m_eAStarType = astarType;
    }

    public void SetHeuristicType(eHeuristicType heuristicType)
    {
        m_eHeuristicType = heuristicType;
    }

    /// <summary>
    /// Turns the absolute cell distance to the goal into H. For dX=3, dY=4, Manhattan gives 7,
    /// Euclidean 5 and Chebyshev 4. BestFirstSearch multiplies H by 100 (Manhattan 700), so
    /// distance outweighs the 10/14 step costs. In Normal mode H is left unscaled against G.
    /// </summary>
    private float CalcHuristic(ref int dX, ref int dY)
    {
        float H = 0;

        if (m_eHeuristicType == eHeuristicType.Manhatan)
        {
            H = dX + dY;
        }
        else if (m_eHeuristicType == eHeuristicType.Euclidean)
        {
            H = Mathf.Sqrt(dX * dX + dY * dY);
        }
        else
        {
            H = Mathf.Max(dX, dY);
        }

        if (m_eAStarType == eAStarType.BestFirstSearch)
        {
            H *= 100;
        }

        return H;
    }

    public List<Node> FindPath(Node startNode, Node endNode)
    {
        // The node flags from the previous search are cleared, and the shared queue is drained of
        // leftovers, before anything is opened; otherwise cells would still count as opened or
        // closed.
        SingletonMono<NodeManager>.Instance.NodesReset();
        while (!openList.IsEmpty) openList.Dequeue();
        var nodes = SingletonMono<NodeManager>.Instance.GetNodes();

        // The goal is forced walkable so that GetNeighbors' obstacle filter cannot exclude it.
        endNode.isWalkable = true;

        startNode.isOpened = true;
        openList.Enqueue(startNode.F, startNode);

        Node _neighborInfo = new Node();
        Node _currentNode = null;

        while (!openList.IsEmpty)
        {
            _currentNode = openList.Dequeue().Value;
            _currentNode.isClosed = true;

            if (_currentNode == endNode)
            {
                return GetBackTracePath(endNode);
            }

            Node[] _neighbors = GetNeighbors(_currentNode, nodes);

            int _i;
            int dX;
            int dY;

            for (_i = 0; _i < _neighbors.Length; _i++)
            {
                _neighborInfo = _neighbors[_i];

                // A neighbor that differs from the current node on both x and y is diagonal and
                // costs 14; otherwise the step costs 10. The neighbor is rewritten when it is seen
                // for the first time or when this route gives it a lower G.
                int _G = _currentNode.G + ((_neighborInfo.x != _currentNode.x && _neighborInfo.y != _currentNode.y) ? DIAGONAL_COST : STRAIGHT_COST);
                if (!_neighborInfo.isOpened || _G < _neighborInfo.G)
                {
                    dX = Mathf.Abs(_neighborInfo.nodeX - endNode.nodeX);
                    dY = Mathf.Abs(_neighborInfo.nodeY - endNode.nodeY);


                    _neighborInfo.G = _G;
                    _neighborInfo.H = CalcHuristic(ref dX, ref dY);

                    // F is G plus H truncated to an int; for example, G 24 plus a Euclidean H of
                    // 2.236 (dX 1, dY 2) gives F 26.
                    _neighborInfo.F = (int)(_neighborInfo.G + _neighborInfo.H);
                    _neighborInfo.parent = _currentNode;

                    // Only a node seen for the first time is enqueued. An already open node gets
                    // its new G, F and parent in place, and a log line is written.
                    if (!_neighborInfo.isOpened)
                    {
                        _neighborInfo.isOpened = true;
                        openList.Enqueue(_neighborInfo.F, _neighborInfo);
                    }
                    else
                    {
                        Debug.Log("AStar need to update current node");
                    }
                }
            }
        }


        //no path found
        return null;
    }

    /// <summary>
    /// Follows the parent links up from the goal and adds each ancestor's DeepCopy, then reverses
    /// the list. The result runs from the start node to the goal's parent and does not contain the
    /// goal itself.
    /// </summary>
    private List<Node> GetBackTracePath(Node node)
    {
        List<Node> path = new List<Node>();
        while (node.parent != null)
        {
            node = node.parent;
            path.Add(node.DeepCopy());
        }

        path.Reverse();

        return path;
    }

    /// <summary>
    /// Builds the eight surrounding offsets as temporary nodes that carry only coordinates and a
    /// step cost, then resolves each one to nodes[x, y]. Cells outside the array, closed cells and
    /// unwalkable cells are dropped. x and y index the array, while nodeX and nodeY feed the
    /// heuristic.
    /// </summary>
    private Node[] GetNeighbors(Node curNode, Node[,] nodes)
    {
        List<Node> src = new List<Node>();
        src.Add(new Node() { x = curNode.x - 1, y = curNode.y - 1, nodeX = curNode.nodeX - 1, nodeY = curNode.nodeY - 1, G = DIAGONAL_COST });
        src.Add(new Node() { x = curNode.x, y = curNode.y - 1, nodeX = curNode.nodeX, nodeY = curNode.nodeY - 1, G = STRAIGHT_COST });
        src.Add(new Node() { x = curNode.x + 1, y = curNode.y - 1, nodeX = curNode.nodeX + 1, nodeY = curNode.nodeY - 1, G = DIAGONAL_COST });
        src.Add(new Node() { x = curNode.x - 1, y = curNode.y, nodeX = curNode.nodeX - 1, nodeY = curNode.nodeY, G = STRAIGHT_COST });
        src.Add(new Node() { x = curNode.x + 1, y = curNode.y, nodeX = curNode.nodeX + 1, nodeY = curNode.nodeY, G = STRAIGHT_COST });
        src.Add(new Node() { x = curNode.x - 1, y = curNode.y + 1, nodeX = curNode.nodeX - 1, nodeY = curNode.nodeY + 1, G = DIAGONAL_COST });
        src.Add(new Node() { x = curNode.x, y = curNode.y + 1, nodeX = curNode.nodeX, nodeY = curNode.nodeY + 1, G = STRAIGHT_COST });
        src.Add(new Node() { x = curNode.x + 1, y = curNode.y + 1, nodeX = curNode.nodeX + 1, nodeY = curNode.nodeY + 1, G = DIAGONAL_COST });

        List<Node> dest = new List<Node>();

        int _G = 0;
        int _i = 0;
        int _x = 0;
        int _y = 0;

        for (_i = 0; _i < src.Count; _i++)
        {
            _x = src[_i].x;
            _y = src[_i].y;

            _G = src[_i].G;

            // make sure that is still inside the nodes map
            if (_x >= 0 && _x < nodes.GetLength(0) && _y >= 0 && _y < nodes.GetLength(1))
            {

                //if closed dont do nothing
                if (nodes[_x, _y].isClosed)
                {
                    continue;
                }

                // make sure the current node isnt an obstacle
                if (!nodes[_x, _y].isWalkable) continue;

                // return the neighbor 

                if (!nodes[_x, _y].isOpened) nodes[_x, _y].G = _G;

                //강제로 원래 노드에 원본을 추가 시키지 않게 빼버림
                if (nodes[_x, _y].nodeX == 0 && nodes[_x, _y].nodeY == 0)
                {
                    continue;
                }

                // A cell whose nodeX and nodeY are both 0 never reaches this line, so it is never
                // expanded and never appears on a path.
                dest.Add(nodes[_x, _y]);
            }
        }

        return dest.ToArray();
    }
}
