/*
 * Keeps a route between the player's current place and a requested destination, over a fixed graph
 * of rooms and outdoor areas. OnGameLoaded subscribes to the Place and Navigation/NavigateTo
 * global properties, builds the node graph and caches the Navigation rules. Each change resolves a
 * Navigation rule by name or scene, looks up its node and reruns FindPath, a search in which every
 * hop costs 10. The path leaves out the starting node, so its first entry is the next place to go,
 * and ClearPath drops both the destination and the path.
 */
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.Events;
using Log = PRIBEVAN.Log;

public class NavigationService : Service<NavigationService>
{
    /// <summary>
    /// Static, like Nodes below, so the rule cache and the graph are shared by every instance and
    /// rebuilt on each OnGameLoaded.
    /// </summary>
    private static List<Navigation> _cachedNavigationRules;
    private Navigation _startNavigation;
    private Navigation _endNavigation;

    private NavigationNode _startNode;
    private NavigationNode _endNode;

    private List<NavigationNode> _nodePath;

    /// <summary>
    /// Holds the steps after the start, nearest first; it is null when start equals end or when no
    /// route exists.
    /// </summary>
    private List<NavigationNode> _currentPath = new List<NavigationNode>();

    /// <summary>
    /// Invoked after every Place or destination change that resolves to a rule, even when no path
    /// could be built.
    /// </summary>
    public UnityEvent OnPathUpdated = new UnityEvent();

    private static List<NavigationNode> Nodes = new List<NavigationNode>();
    private NavigationNode _livingroom;
    private NavigationNode _workroom;
    private NavigationNode _kitchen;
    private NavigationNode _bathroom;
    private NavigationNode _bedroom;

    protected override void OnGameLoaded()
    {
        GlobalProperties.Register("Place", OnStartUpdated);
        GlobalProperties.Register("Navigation/NavigateTo", OnEndUpdated);

        SetupNodes();

        _currentPath = new List<NavigationNode>();
        // GetNavigationByNavOrSceneName reads this cache, so the handlers need it filled before
        // they can resolve any name.
        _cachedNavigationRules = GameRules.GetAs<INavigation, Navigation>();

        base.OnGameLoaded();
    }

    public bool CurrentPathContainsNavigation(Navigation nav)
    {
        if (_currentPath.IsNullOrEmpty())
            return false;

        // Matches by scene name, so any node whose area shares the rule's scene counts as a match.
        return _currentPath.Any(node => node.area.SceneName == nav.SceneName);
    }

    public bool CurrentPathBeginsAtNavigation(Navigation nav)
    {
        return _currentPath.First().area.SceneName == nav.SceneName;
    }

    private void OnStartUpdated(GameProperty place)
    {
        // The Place value may be either a rule Name or a SceneName.
        _startNavigation = GetNavigationByNavOrSceneName(place.Get<string>());

        if (_startNavigation == null)
        {
            Log.Error("Navigation",
                $@"Unable to parse place {place.Get<string>()} to Navigation rule, valid names are: {string.Join(", ",
                    NamedUtils.GetNames(_cachedNavigationRules))}");
            return;
        }

        CreatePathFromStartToEnd();
        OnPathUpdated.Invoke();
    }

    private void OnEndUpdated(GameProperty destination)
    {
        // An empty destination, such as the one ClearPath writes, leaves the current end and path
        // untouched.
        if (string.IsNullOrEmpty(destination.Get<string>()))
        {
            return;
        }

        _endNavigation = GetNavigationByNavOrSceneName(destination.Get<string>());

        if (_endNavigation == null)
        {
            Log.Error("Navigation",
                $"Unable to parse destination {destination.Get<string>()} to Navigation rule");
            return;
        }

        CreatePathFromStartToEnd();

        OnPathUpdated.Invoke();
    }


    public Navigation GetNavigationByNavOrSceneName(string sceneName)
    {
        // Returns the first rule, in cache order, whose SceneName or Name equals the text; returns
        // null when none does.
        return _cachedNavigationRules.FirstOrDefault(nav =>
            nav.SceneName == sceneName ||
            nav.Name == sceneName);
    }

    /// <summary>
    /// Need <see cref="_startNode" /> & <see cref="_endNode" /> to be assigned before the we want to call this
    /// </summary>
    /// <returns>Returns true if Navigation & Nodes are properly assigned</returns>
    private bool CanFindStartAndEndNode()
    {
        // Also stores the resolved nodes in _startNode and _endNode as a side effect, and
        // CreatePathFromStartToEnd then feeds them to FindPath.
        if (_startNavigation == null || _endNavigation == null)
            return false;

        _startNode = GetNodeByNavigation(_startNavigation);
        _endNode = GetNodeByNavigation(_endNavigation);

        return _startNode != null && _endNode != null;
    }

    /*
     * Should only be created when we've gotten a new navigation start or end
     */
    private void CreatePathFromStartToEnd()
    {
        // Without both a start node and an end node, the previous path is kept as it is.
        if (!CanFindStartAndEndNode())
            return;

        _currentPath = FindPath(_startNode, _endNode, Nodes);
        LogCurrentPath();
    }


    private void LogCurrentPath()
    {
        if (!CanFindStartAndEndNode())
            return;

        if (_currentPath == null)
        {
            return;
        }

        var count = _currentPath.Count;
    }


    /// <summary>
    /// Sets a NavigationNode from a Navigation
    /// </summary>
    /// <param name="tArea">Navigation to be converted into a node</param>
    private static NavigationNode GetNodeByNavigation(Navigation tArea)
    {
        // Linear scan that compares Name, not SceneName; it returns null when the rule has no node
        // in the graph.
        foreach (var n in Nodes)
        {
            if (n.area.Name == tArea.Name)
            {
                return n;
            }
        }

        return null;
    }

    /*USED BY UI NAVIGATION BUTTON*/
    public bool HasAnyPath()
    {
        return !_currentPath.IsNullOrEmpty();
    }

    /// <summary>
    /// Returns the first step after the current place, following the order FindPath produces.
    /// </summary>
    public Navigation NextNavigationInPath()
    {
        if (_currentPath.IsNullOrEmpty()) return null;
        return _currentPath.First().area;
    }

    /// <summary>
    /// Called when we've navigated to the correct scene. Removed the global property of the destination,
    /// And empties the node path & _endNavigation
    /// </summary>
    public void ClearPath()
    {
        // Empties the property rather than removing it. With _endNavigation null, later Place
        // changes cannot rebuild a path until a new destination arrives.
        GlobalProperties.Set<string>("Navigation/NavigateTo", "");
        _endNavigation = null;
        _currentPath?.Clear();
    }

    #region Pathfinding

    /// <summary>
    /// Can return a list of all the nodes or just the first
    /// </summary>
    /// <param name="tStart">Beginning Navigation.</param>
    /// <param name="tEnd">Destination Navigation.</param>
    /// <param name="tNodes">All Valid Nodes in the world(right now all Areas involved with Navigation from School to Child)</param>
    /// <returns></returns>
    public List<NavigationNode> FindPath(NavigationNode tStart, NavigationNode tEnd, List<NavigationNode> tNodes)
    {
        // Start and destination are the same node, so there is nowhere to go and no path.
        if (tStart == tEnd)
        {
            return null;
        }

        // Parent doubles as the marker for a node already reached, so it is cleared on every node
        // before the search.
        foreach (var n in tNodes)
        {
            n.Parent = null;
        }

        var openList = new List<NavigationNode>();
        var closedList = new List<NavigationNode>();

        NavigationNode current = null;

        openList.Add(tStart);
        while (openList.Count > 0)
        {
            current = openList[0];

            // The search stops only when the destination is taken from the front of the open list,
            // not when it is first added.
            if (current == tEnd)
            {
                break;
            }

            openList.RemoveAt(0);
            closedList.Add(current);

            foreach (var accessNode in current.AccessibleNodes)
            {
                if (closedList.Contains(accessNode))
                    continue;

                // The first time a node is reached, it records its parent and a cost 10 above the
                // current node's cost.
                if (accessNode.Parent == null)
                {
                    accessNode.G = current.G + 10;
                    accessNode.Parent = current;
                    accessNode.H *= 10;
                    openList.Add(accessNode);
                }
                //Check if the traversed path is quicker
                else if (current.G + 10 < accessNode.G)
                {
                    accessNode.Parent = current;
                    accessNode.G = current.G + 10;
                }
            }

            // Reorders candidates by NavigationNode's own comparison, which decides which node is
            // expanded next.
            openList.Sort();
        }

        // The open list emptied without reaching tEnd, so the graph has no route between the two
        // nodes.
        if (current != tEnd)
        {
            Log.Error("#Navigation# Was unable to find path from " + tStart.Name + " to " + tEnd.Name);
            return null;
        }

        // Example, Kitchen to Shop: the walk below gives Shop, Outside, Livingroom, Kitchen.
        // Dropping the last entry and reversing leaves Livingroom, Outside, Shop, so
        // NextNavigationInPath returns Livingroom.
        List<NavigationNode> path = new List<NavigationNode>();
        path.Add(current);

        // Walking parents back from the destination gives end-to-start order. It ends at the
        // start, because the start's Parent was cleared and a closed node is never given a new
        // parent.
        while (current.Parent != null)
        {
            path.Add(current.Parent);
            current = current.Parent;
        }

        //removing it's self from list
        path.RemoveAt(path.Count - 1);

        //Invert path so that i'ts in the right order
        path.Reverse();

        if (path.Count <= 0)
            return null;

        return path;
    }

    #endregion

    private void SetupNodes()
    {
        // Rebuilt from scratch on each call, so the graph keeps no nodes from an earlier load.
        Nodes = new List<NavigationNode>();

        //Building Navigation Nodes from Navigation Rules
        _livingroom = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("Livingroom"));
        _workroom = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("Workroom"));
        _kitchen = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("Kitchen"));
        var counter = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("Counter"));
        var table = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("Table"));
        _bathroom = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("Bathroom"));
        var sink = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("Sink"));
        var tub = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("Tub"));
        _bedroom = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("Bedroom"));
        var closet = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("Closet"));
        var bed = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("Bed"));
        var outside = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("Outside"));
        var shop = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("Shop"));
        var work = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("Work"));
        var school = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("School"));
        var schoolRoad = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("SchoolRoad"));
        var schoolYard = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("SchoolYard"));
        var forest = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("Forest"));
        var lake = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("Lake"));
        var train = new NavigationNode(GameRules.GetAs<INavigation, Navigation>("Train"));

        // Each room hub links to every other hub; only Livingroom also links to Outside, so every
        // trip outdoors passes through it.
        AssignHubNodesAsAccessible(_livingroom, "Livingroom");
        _livingroom.AssignAccessibleNodes(outside);

        AssignHubNodesAsAccessible(_workroom, "Workroom");

        AssignHubNodesAsAccessible(_kitchen, "Kitchen");
        _kitchen.AssignAccessibleNodes(table, counter);

        AssignHubNodesAsAccessible(_bathroom, "Bathroom");
        _bathroom.AssignAccessibleNodes(sink, tub);

        AssignHubNodesAsAccessible(_bedroom, "Bedroom");
        _bedroom.AssignAccessibleNodes(bed, closet);

        // Furniture spots such as Counter or Bed link back to all five hubs, not only to their own
        // room.
        AssignHubNodesAsAccessible(counter);
        AssignHubNodesAsAccessible(table);
        AssignHubNodesAsAccessible(sink);
        AssignHubNodesAsAccessible(tub);
        AssignHubNodesAsAccessible(closet);
        AssignHubNodesAsAccessible(bed);

        // Outside reaches every outdoor area, and each area assigned below links back only to
        // Outside.
        outside.AssignAccessibleNodes(_livingroom, shop, work, school, schoolRoad, schoolYard, forest, lake, train);
        work.AssignAccessibleNodes(outside);
        shop.AssignAccessibleNodes(outside);
        school.AssignAccessibleNodes(outside);
        schoolRoad.AssignAccessibleNodes(outside);
        schoolYard.AssignAccessibleNodes(outside);
        forest.AssignAccessibleNodes(outside);
        lake.AssignAccessibleNodes(outside);

        // Only the nodes added here take part in FindPath's parent reset and in
        // GetNodeByNavigation lookups.
        Nodes.AddRange(_livingroom, _workroom, _kitchen, counter, table, _bathroom, sink, tub, _bedroom, closet, bed,
            outside, shop, work, school, schoolRoad, schoolYard, forest, lake, train);
    }

    private void AssignHubNodesAsAccessible(NavigationNode node, string excluding = "")
    {
        node.AccessibleNodes.AddRange(GetHubNodes(excluding));
    }

    private List<NavigationNode> GetHubNodes(string excluding = "")
    {
        var hubNodes = new List<NavigationNode>();
        hubNodes.Add(_workroom);
        hubNodes.Add(_kitchen);
        hubNodes.Add(_bathroom);
        hubNodes.Add(_bedroom);
        hubNodes.Add(_livingroom);

        // The excluded name is compared against the area Name, so a hub never lists itself when
        // its own name is passed in.
        return hubNodes.Where(t => t.area.Name != excluding).ToList();
    }
}
