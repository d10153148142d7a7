/*
 * Moves the hero node by node along a Path, spinning its sprite as it travels and easing its scale
 * toward a target size. Once enabled, Update counts down the invulnerability timer and steps
 * toward the current target node. On arrival it calls next, which asks the path for the following
 * node. flip jumps the hero onto the nearest node of another path found by an overlap circle, and
 * the flipflag it sets makes the hero move at flipspeed until the next node is reached. Trap and
 * coin collisions are passed to the GameManager.
 */
using UnityEngine;

public class Hero : MonoBehaviour
{

    Node target;
    public Node oldtarget;
    public Path path;
    public bool isInteractive;
    public Transform sprite;
    public float speed;
    public float StartSpeed = 2.0f;
    public bool moving = true;
    /// <summary>
    /// Seconds of invulnerability left. A negative value means traps can hit. revival sets it to 1,
    /// and Update lowers it by frame time only while the hero is moving.
    /// </summary>
    public float godmode = -1;
    bool isPause;
    public GameManager gm;
    public float overlap_radius = 2.8f;
    bool isEnabled = false;
    static float maxscale = 0.167f;
    static float minscale = 0;
    /// <summary>
    /// Starts at minscale (0), so the hero stays invisible until revival raises the target to
    /// maxscale.
    /// </summary>
    Vector3 targetscale = new Vector3(minscale, minscale, 1);
    public float flipspeed;
    public bool flipflag;

    public void updateSkin()
    {
        // The skin id defaults to 1 when nothing is stored, and it indexes the SkinSelector sprite
        // array directly, so the array needs an entry at that index.
        int skin_id = PlayerPrefs.GetInt("skin_equiped", 1);
        Sprite cur = gm.GetComponentInChildren<SkinSelector>().skin[skin_id];
        sprite.GetComponent<SpriteRenderer>().sprite = cur;
    }

    public void enable()
    {
        // z=0 brings the hero back into view; hide parks it at z=-100.
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        updateSkin();
        isEnabled = true;
    }

    public void resetSpeed()
    {
        speed = StartSpeed;
        moving = true;
    }

    public void hide()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, -100);
        isEnabled = false;
    }

    public void setPath(Path p)
    {
        path = p;
        // A path starts at the node on the Path object itself. The hero is snapped there and aimed
        // at that node's first child.
        oldtarget = path.getStart();
        transform.position = oldtarget.transform.position;
        target = path.getNext(oldtarget);
    }
    public void boost(float value)
    {
        speed += value;
    }

    Path find()
    {
        // Fallback used when there is no target. It walks a fixed hierarchy under the
        // LevelLoader's first child and throws if any object in that chain is absent.
        return GameObject.Find("LevelLoader").GetComponent<LevelLoader>().gameObject.transform.GetChild(0).Find("Paths").Find("PathGreen").GetComponent<Path>();
    }

    void Update()
    {
        if (isEnabled)
        {
            if (target != null)
            {
                if (moving == true)
                {
                    if (godmode >= 0)
                        godmode -= Time.deltaTime;
                    else
                        godmode = -1;

                    // The sprite turns 300 degrees per unit of speed per second, one way on
                    // PathGreen and the other way elsewhere; speed 2 gives 600 degrees per second.
                    if (path != null && path.name == "PathGreen")
                        sprite.Rotate(Vector3.forward, -getSpeed() * Time.deltaTime * 300);
                    else
                        sprite.Rotate(Vector3.forward, getSpeed() * Time.deltaTime * 300);

                    // MoveTowards never overshoots, so the exact equality test below becomes true
                    // on the frame the remaining distance fits within one step.
                    transform.position = Vector3.MoveTowards(transform.position, target.transform.position, getSpeed() * Time.deltaTime);

                    if (transform.position == target.transform.position)
                        next();
                    if (isInteractive)
                    {
                        if (Input.GetKeyDown(KeyCode.F))
                        {
                            flip();
                        }
                    }
                    else
                    {
                        // Without player input the hero flips on its own when its target is one of
                        // these nodes. The names match the tag-plus-index names that Path.Start
                        // assigns.
                        if (target.name == "Green 3" || target.name == "Green 25" || target.name == "Blue 14" || target.name == "Blue 30" || target.name == "Blue 9")
                        {
                            flip();
                        }
                    }
                }
                // Scale eases by 0.03 per frame even after death clears moving, so the death
                // shrink still plays.
                transform.localScale = Vector3.MoveTowards(transform.localScale, targetscale, 0.03f);
            }
            else
            {
                // With no target yet, the hero attaches to the fallback path and starts from its
                // root node.
                setPath(find());
            }

        }
    }

    public void tryingtiflip()
    {
        if (isInteractive)
            flip();
    }

    void OnTriggerEnter2D(Collider2D other)
    {

        // Traps are ignored while godmode is zero or above. gm is looked up by name only if it was
        // never assigned.
        if (other.tag == "Trap" && godmode < 0)
        {
            if (gm == null)
                gm = GameObject.Find("GameManager").GetComponent<GameManager>();
            Handheld.Vibrate();
            gm.traphit(other.transform.GetComponent<Trap>());
        }
        else
            if (other.tag == "Coin")
            {
                // A coin's collider is a child of its Node, so the parent's Node is reported.
                gm.coincollected(other.transform.parent.GetComponent<Node>());
            }
    }

    public void setStartSpeed(float value)
    {
        // Zero or negative values are ignored and the previous start speed is kept.
        if (value > 0)
            StartSpeed = value;
    }

    public void resettargetscale()
    {
        targetscale = new Vector3(minscale, minscale, 1);

        // Unlike death and revival, this applies the size at once instead of easing to it.
        transform.localScale = new Vector3(minscale, minscale, 1);
    }

    public void death()
    {
        targetscale = new Vector3(minscale, minscale, 1);
        GetComponentInChildren<ParticleSystem>().Play();
        moving = false;
        gm.aus.hit();
    }

    public void revival()
    {
        targetscale = new Vector3(maxscale, maxscale, 1);
        godmode = 1;
    }

    void next()
    {
        oldtarget = target;
        Node nextnode = path.getNext(oldtarget);
        target = nextnode;
        // Clearing flipflag returns movement from flipspeed to speed once the flip destination is
        // reached.
        flipflag = false;
    }

    void log(string s)
    {
        Debug.Log(s);
    }

    /// <summary>
    /// Returns the Node of the closest collider, or null if none qualifies. Nodes carry their
    /// path's tag, so comparing with path.tag excludes nodes of the hero's own path; trap, coin and
    /// hero colliders are skipped too.
    /// </summary>
    Node nearest(Collider2D[] nodes)
    {
        Node res = null;


        if (nodes != null)
        {
            float distance = float.PositiveInfinity;
            Vector3 t = transform.position;
            foreach (Collider2D c in nodes)
            {
                if (c.tag == path.tag || c.tag == "Trap" || c.tag == "Coin" || c.tag == "Hero")
                    continue;
                else{
                    float d = Vector3.Distance(c.transform.position, t);
                    if (d < distance)
                    {
                        res = c.GetComponent<Node>();
                        distance = d;
                    }
                }
                
            }
        }
        return res;
    }

    float getSpeed()
    {
        if (flipflag)
            return flipspeed;
        else
            return speed;
    }

    public void flip()
    {
        // If a node of another path lies within overlap_radius, it becomes the target and the hero
        // switches to that node's path. Otherwise nothing changes and no flip sound plays.
        Node candidat = nearest(Physics2D.OverlapCircleAll(transform.position, overlap_radius));
        if (candidat != null)
        {
            target = candidat;
            path = target.getPath();
            gm.aus.flip();
            flipflag = true;
        }
    }
}
