/*
 * Binds one chain of Node objects to a path: it names and tags them on Start and gives the Hero
 * the node to move to next.
 */
using UnityEngine;
using System.Collections.Generic;

public class Path : MonoBehaviour {
    public List<Node> node;
    public int direct;

    // Use this for initialization
    void Start () {
        // The root Node and every Node under the first child point to this path. Each child is
        // named tag plus index (for example "Green 3") and tagged with the path's tag, which Hero
        // uses to tell paths apart and to trigger automatic flips.
        node = new List<Node>();
        GetComponent<Node>().path = this;
        Node[] nodes = gameObject.transform.GetChild(0).gameObject.GetComponentsInChildren<Node>();
        for(int i = 0; i < nodes.Length; i++){
            node.Add(nodes[i]);
            nodes[i].name = tag + " " + i;
            nodes[i].path = this;
            nodes[i].tag = tag;
        }
    }

    public Node getNext(Node old)
    {
        // The next node is the current node's first child, unless there is no child or it is a
        // trap. In those cases the path loops back to its root node.
        if (old.transform.childCount != 0 && old.transform.GetChild(0).tag != "Trap")
        {
            return old.transform.GetChild(0).gameObject.GetComponent<Node>();
        }
        else
            return transform.GetComponent<Node>();
    }

    public Node getStart()
    {
        return transform.GetComponent<Node>();
    }
}
