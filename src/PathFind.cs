/*
 * Finds paths on the battle grid with a search that keeps open and closed lists. Each step expands
 * the open node with the lowest F, breaking ties by lower H. The costs G and H and the Parent
 * links are written onto the shared BattleFieldFrag nodes, and GetPath follows the Parent links
 * back to the start. The three searches differ in which neighbours they accept and in what they
 * return on failure: an empty list from PreFindingPath, null from both FindingPath overloads. Step
 * cost and estimate both come from GetDistanceNodes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathFind : MonoBehaviour {

	// Use this for initialization
	void Start () {
    }

	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Finds a route that stops beside endpos. A neighbour equal to endnode ends the search before
    /// its walkability is checked, so the end tile may be occupied. Walkable is not checked for any
    /// tile, only CanMoveTo.
    /// </summary>
    public static List<BattleFieldFrag> PreFindingPath(Vector3 startpos, Vector3 endpos,string objTag) {
        BattleFieldFrag startnode = BattleSceneManager.Instance.battleField.GetPos(startpos);
        BattleFieldFrag endnode = BattleSceneManager.Instance.battleField.GetPos(endpos);
        
            List<BattleFieldFrag> openlist = new List<BattleFieldFrag>();
            List<BattleFieldFrag> closelist = new List<BattleFieldFrag>();
            openlist.Add(startnode);
            while (openlist.Count > 0)
            {
                BattleFieldFrag tempnode = openlist[0];
                // A linear scan, so each step costs time in proportion to the open list's size.
                for (int a = 0; a < openlist.Count; a++)
                {
                    if (openlist[a].F < tempnode.F || openlist[a].F == tempnode.F && openlist[a].H < tempnode.H)
                    {
                        tempnode = openlist[a];
                    }
                }
                openlist.Remove(tempnode);
                closelist.Add(tempnode);
                // Reached only when the start tile is the end tile. GetPath then returns an empty
                // list.
                if (tempnode == endnode)
                {
                    return GetPath(startnode, endnode);
                }
                foreach (var item in BattleSceneManager.Instance.battleField.GetAroundNode(tempnode))
                {
                    // The path ends at tempnode, the tile next to the end. If that is the start
                    // tile, the list is empty.
                    if (item == endnode) return GetPath(startnode, tempnode);
                    if (!item.CanMoveTo(objTag) || closelist.Contains(item)) continue;
                    int tempg = tempnode.G + GetDistanceNodes(tempnode, item);
                    // A node not yet on the open list has its G overwritten whatever its old value
                    // was, so values from an earlier search do not block it.
                    if (tempg < item.G || !openlist.Contains(item))
                    {
                        item.G = tempg;
                        item.H = GetDistanceNodes(item, endnode);
                        item.Parent = tempnode;
                        if (!openlist.Contains(item))
                            openlist.Add(item);
                    }
                }

            }
        

        return new List<BattleFieldFrag>();
    }
    /// <summary>
    /// Full search to endpos. It needs neighbours that are both Walkable and allowed by CanMoveTo
    /// for objTag, and returns null when the open list runs out.
    /// </summary>
    public static List<BattleFieldFrag> FindingPath(Vector3 startpos, Vector3 endpos,string objTag){
        BattleFieldFrag startnode = BattleSceneManager.Instance.battleField.GetPos(startpos);
        BattleFieldFrag endnode = BattleSceneManager.Instance.battleField.GetPos(endpos);
            List<BattleFieldFrag> openlist = new List<BattleFieldFrag>();
            List<BattleFieldFrag> closelist = new List<BattleFieldFrag>();
            openlist.Add(startnode);
            while (openlist.Count > 0)
            {
                BattleFieldFrag tempnode = openlist[0];
                for (int a = 0; a < openlist.Count; a++)
                {
                    if (openlist[a].F < tempnode.F || openlist[a].F == tempnode.F && openlist[a].H < tempnode.H)
                    {
                        tempnode = openlist[a];
                    }
                }
                openlist.Remove(tempnode);
                closelist.Add(tempnode);
                if (tempnode == endnode)
                {
                    return  GetPath(startnode,endnode);
                }
                foreach (var item in BattleSceneManager.Instance.battleField.GetAroundNode(tempnode))
                {
                    if (!item.Walkable||!item.CanMoveTo(objTag) || closelist.Contains(item)) continue;
                    int tempg = tempnode.G + GetDistanceNodes(tempnode, item);
                    if (tempg < item.G || !openlist.Contains(item))
                    {
                        item.G = tempg;
                        item.H = GetDistanceNodes(item, endnode);
                        item.Parent = tempnode;
                        if(!openlist.Contains(item))
                            openlist.Add(item);
                    }
                }

            }
        
        return null;
    }
    /// <summary>
    /// Same as the three-argument FindingPath, but only tiles in movangefrags may be entered, which
    /// limits the route to a given move range. The start tile need not be in that list.
    /// </summary>
    public static List<BattleFieldFrag> FindingPath(Vector3 startpos,Vector3 endpos, string objTag, List<BattleFieldFrag> movangefrags)
    {
        BattleFieldFrag startnode = BattleSceneManager.Instance.battleField.GetPos(startpos);
        BattleFieldFrag endnode = BattleSceneManager.Instance.battleField.GetPos(endpos);
        {
            List<BattleFieldFrag> openlist = new List<BattleFieldFrag>();
            List<BattleFieldFrag> closelist = new List<BattleFieldFrag>();
            openlist.Add(startnode);
            while (openlist.Count > 0)
            {
                BattleFieldFrag tempnode = openlist[0];
                for (int a = 0; a < openlist.Count; a++)
                {
                    if (openlist[a].F < tempnode.F || openlist[a].F == tempnode.F && openlist[a].H < tempnode.H)
                    {
                        tempnode = openlist[a];
                    }
                }
                openlist.Remove(tempnode);
                closelist.Add(tempnode);
                if (tempnode == endnode)
                {
                    return GetPath(startnode, endnode);
                }
                foreach (var item in BattleSceneManager.Instance.battleField.GetAroundNode(tempnode))
                {
                    if (!item.Walkable || !item.CanMoveTo(objTag) || closelist.Contains(item)|| !movangefrags.Contains(item)) continue;
                    int tempg = tempnode.G + GetDistanceNodes(tempnode, item);
                    if (tempg < item.G || !openlist.Contains(item))
                    {
                        item.G = tempg;
                        item.H = GetDistanceNodes(item, endnode);
                        item.Parent = tempnode;
                        if (!openlist.Contains(item))
                            openlist.Add(item);
                    }
                }

            }
        }
        return null;
    }
    /// <summary>
    /// Walks Parent links from endnode back to startnode. The list leaves out the start, ends with
    /// endnode, and is reversed so element 0 is the first step. endnode must link back to startnode
    /// through Parent or the loop never reaches it.
    /// </summary>
    static List<BattleFieldFrag> GetPath(BattleFieldFrag startnode, BattleFieldFrag endnode)
    {
        List<BattleFieldFrag> tempList = new List<BattleFieldFrag>();
        BattleFieldFrag tempnode = endnode;
        while (tempnode != startnode)
        {
            tempList.Add(tempnode);
            tempnode = tempnode.Parent;
        }
        tempList.Reverse();
        return tempList;
    }

    /// <summary>
    /// Grid steps along X and Y, times 10. Example: (2, 3) to (5, 1) gives 10 × (3 + 2) = 50.
    /// </summary>
    static int GetDistanceNodes(BattleFieldFrag a, BattleFieldFrag b)
    {
        int tempx = Mathf.Abs(a.X - b.X);
        int tempy = Mathf.Abs(a.Y - b.Y);
        return 10 * (tempx + tempy);
    }
}
