/*
 * A point on a Path that can hold one trap and one coin as child objects. Nodes are chained parent
 * to child in the hierarchy: Path.getNext follows that chain, and the gizmo draws each link.
 * setTrap and setCoin place an object only when spacing rules hold against the parent node, the
 * hero and existing objects. Each returns whether it placed anything, so the Spawner can try other
 * nodes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Node : MonoBehaviour
{
    public GameObject trap;
    public GameObject coin;
    public Path path;
    /// <summary>
    /// Z rotation in degrees given to traps and coins spawned here.
    /// </summary>
    public float angle;
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        if (transform.parent != null){
            // Draws the line only when the parent is also a Node, so the path's root is not linked
            // to its container.
            if (transform.parent.GetComponent<Node>() != null)
                Gizmos.DrawLine(this.transform.position, this.transform.parent.position);
        }
    }

    public Path getPath()
    {
        return path;
    }

    public bool setTrap(GameObject trapfab, Vector3 hero, List<Node> nodes)
    {
        // Places a trap only if this node has no coin, lies more than 0.1 from its parent node and
        // more than 1 from the hero, and lies more than 1 from every node in nodes. An empty list
        // gives infinity, so that check passes. The node must have a parent.
        if (!isCoin() && Vector3.Distance(transform.position, transform.parent.position) > 0.1f && Vector3.Distance(transform.position, hero) > 1 && nearestDistance(nodes) > 1)
        {
            trap = (GameObject)Instantiate(trapfab, transform.position, Quaternion.Euler(new Vector3(0, 0, angle)));
            trap.transform.parent = gameObject.transform;
            return true;
        }
        else
            return false;
    }

    public bool setCoin(GameObject coinfab, List<Node> coinnodes, List<Trap> activetraps, List<Trap> freetraps, Vector3 hero)
    {
        // A coin needs a node with no coin and a path, not the path root (the root carries a Path
        // component). The node must lie more than 0.1 from its parent, more than 1 from the hero,
        // and more than 0.5 from every coin node and every active or free trap.
        if (!isCoin() && path != null && Vector3.Distance(transform.position, transform.parent.position) > 0.1f && nearestDistance(coinnodes) > 0.5f && nearestDistance(activetraps) > 0.5f && nearestDistance(freetraps) > 0.5f && Vector3.Distance(transform.position, hero) > 1 && GetComponent<Path>() == null)
        {
            coin = (GameObject)Instantiate(coinfab, transform.position, Quaternion.Euler(new Vector3(0, 0, angle)));
            // Shifts the coin 0.08 units along its local up axis; path.direct sets the sign, which
            // decides the side of the line it sits on.
            coin.transform.Translate(Vector3.up * 0.08f * path.direct,Space.Self);
            coin.transform.parent = gameObject.transform;
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Places a coin without any spacing checks, on the side given by direct, and returns this node
    /// so the caller can record it.
    /// </summary>
    public Node justSetCoin(GameObject coinfab, int direct)
    {
        coin = (GameObject)Instantiate(coinfab, transform.position, Quaternion.Euler(new Vector3(0, 0, angle)));
        coin.transform.Translate(Vector3.up * 0.08f * direct, Space.Self);
        coin.transform.parent = gameObject.transform;
        return this;
    }

    public void resetCoin(){
        // coin must not be null. After Destroy runs, Unity's null comparison treats the coin as
        // null, so isCoin becomes false.
        Destroy(coin.gameObject);
    }

    public bool isCoin()
    {
        return (coin != null);
    }

    float nearestDistance(List<Node> nodes)
    {
        // An empty list returns positive infinity, so any threshold comparison with it passes.
        float d = float.PositiveInfinity;
        Vector3 t = transform.position;
        foreach (Node n in nodes)
        {
            float l = Vector3.Distance(n.transform.position, t);
            if (l < d)
                d = l;
        }
        return d;

    }

    float nearestDistance(List<Trap> traps)
    {
        float d = float.PositiveInfinity;
        Vector3 t = transform.position;
        foreach (Trap tr in traps)
        {
            float l = Vector3.Distance(tr.transform.position, t);
            if (l < d)
                d = l;
        }
        return d;

    }
}
