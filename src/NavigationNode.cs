/*
 * Node of a navigation graph that wraps a Navigation area and holds a Parent link plus G and H
 * costs, whose sum F orders nodes.
 */
using System.Collections.Generic;
using Lantaro.MyChild;

public class NavigationNode : System.IComparable<NavigationNode> {
    public Navigation area;
    [System.NonSerialized]
    public NavigationNode Parent;
    [System.NonSerialized]
    public List<NavigationNode> AccessibleNodes;

    public readonly string Name;

    public int G;
    public int H;
    public int F { get { return G + H; } }

    public NavigationNode(Navigation tArea) {
        area = tArea;
        Name = area.Name;
        AccessibleNodes = new List<NavigationNode>();
    }

    /// <summary>
    /// Orders by F ascending, so sorting puts the cheapest node first. Equal F compares as 0, so
    /// ties keep no defined order in List.Sort.
    /// </summary>
    public int CompareTo(NavigationNode other) {
        if (F < other.F) {
            return -1;
        } else if (F == other.F) {
            return 0;
        } else {
            return 1;
        }
    }

    /// <summary>
    /// Adds an array of nodes to the accessible nodes of this node
    /// </summary>
    public void AssignAccessibleNodes(params NavigationNode[] nodes) {
        AccessibleNodes.AddRange(nodes);
    }
}
