/*
 * An editor helper whose public bool fields work as one-shot buttons: ticking one in the Inspector
 * makes Update run the matching action once and then clear the flag. Because of ExecuteInEditMode,
 * Update runs in the editor without entering play mode. The actions arrange scene objects by name,
 * compute Node angles, gather traps under a "Pattern" object, spawn or clear random traps, and
 * reset or seed saved preferences. randomcount is shared by packing, spawning and clearing, and
 * counts how many traps remain out of ten.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Exec : MonoBehaviour {

	/// <summary>
	/// Highest "dot (i)" index that parenting links; dots above it are left alone.
	/// </summary>
	public int limiter_of_iterations;
	public GameObject trapfab;
	public bool RandomTraps;
	/// <summary>
	/// Packing sets this to ten minus the packed count, each random run subtracts what it spawned,
	/// and clearing restores ten.
	/// </summary>
	public int randomcount = 10;
	public bool PackTraps;
	public bool ClearTraps;
	public bool ParentAngeling;
	public bool Naming;
	public bool Cheat;
	public bool ClearPref;
	public bool Parenting;

	/// <summary>
	/// Flags are checked in this fixed order, so several ticked together run as parenting, prefs,
	/// cheat, naming, pack, random, clear, angles.
	/// </summary>
	void Update () {
		if (Parenting) {
            parenting();
            Parenting = false;
        }
        if (ClearPref) {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
            ClearPref = false;
        }
        if (Cheat) {
            PlayerPrefs.SetInt("coins",2500);
            PlayerPrefs.Save();
            Cheat = false;
        }
		if (Naming) {
            log("naming");
            // Items "CharacterItem (0)" to "CharacterItem (50)" get ids 1 to 51; missing ones are
            // logged and skipped.
            for (int i = 0; i < 51; i++) {
                GameObject g = GameObject.Find("CharacterItem (" + i + ")");
                if (g != null) {
                    g.GetComponent<CharacterItem>().id = (i + 1);
                }
                else {
                    log("CharacterItem (" + i + ") not found");
                }
            }
            Naming = false;
        }

		if (PackTraps) {
            int c = 0;
            GameObject pattern = GameObject.Find("Pattern");
            if (pattern == null) {
                pattern = new GameObject();
                pattern.name = "Pattern";
                // A new Pattern becomes a sibling of "Paths", so an active object with that name
                // must exist.
                pattern.transform.parent = GameObject.Find("Paths").transform.parent;
            }

            foreach (Trap t in GameObject.FindObjectsOfType<Trap>()) {
                t.transform.parent = pattern.transform;
                t.name = "Trap";
                c++;
            }

            PackTraps = false;
            Debug.Log(c + " traps was packed");
            // For example, 4 packed traps leave 6 to spawn.
            randomcount = 10 - c;
        }
        if (RandomTraps) {
            // When nothing remains to spawn, all traps are destroyed and the count is reset to ten
            // first.
            if (randomcount == 0) {
                cleartraps();
                randomcount = 10;
            }

            Node[] origs = GameObject.FindObjectsOfType<Node>();
            List<Node> spawned = new List<Node>();
            int c = 0;
            // Makes 50 random Node picks and counts only those where setTrap succeeds, so fewer
            // than randomcount traps may appear.
            for (int i = 0; i < 50; i++) {
                if (c < randomcount) {
                    Node orig = origs[Random.Range(0, origs.Length)];
                    bool res = orig.setTrap(trapfab, new Vector3(100, 100, 0), spawned);
                    if (res) {
                        spawned.Add(orig);
                        c++;
                    }
                }
            }

            Debug.Log(c + " trap was spawned");
            randomcount -= c;
            RandomTraps = false;
        }
        if (ClearTraps) {
            cleartraps();
            ClearTraps = false;
        }
        if (ParentAngeling) {
            angeling();
            ParentAngeling = false;
        }
	}

    private void cleartraps() {
        Trap[] traps = GameObject.FindObjectsOfType<Trap>();
        foreach (Trap t in traps) {
            // DestroyImmediate is used because Destroy cannot be called in edit mode.
            DestroyImmediate(t.gameObject);
        }
        randomcount = 10;
    }

    void buttons() {

    }

	void parenting() {
		log("parenting..");
		for (int i = limiter_of_iterations; i > 0; i--) {
            GameObject child = GameObject.Find("dot ("+ i + ")");
            GameObject parent = GameObject.Find("dot (" + (i - 1) + ")");

            if (child != null && parent != null) {
                child.transform.parent = parent.transform;
            }
        }
        GameObject.Find("dot (1)").transform.parent = GameObject.Find("dot").transform;
	}

    void angeling() {
        log("angeling...");

        GameObject[] dots = GameObject.FindObjectsOfType<GameObject>();

        foreach (GameObject o in dots) {
            Node node = o.GetComponent<Node>();
            if (node != null && o.transform.parent != null) {
                Vector3 direction;
                // A Node with a non-Node parent is the first in its chain, so its direction points
                // away from its first child, which must exist. Other Nodes point away from their
                // parent.
                if (o.transform.parent.GetComponent<Node>() == null) {
                    direction = (o.transform.position - o.transform.GetChild(0).transform.position);
                }
                else {
                    direction = (o.transform.position - o.transform.parent.position);
                }
                // The result is in degrees from -180 to 180, measured from +x; for example,
                // direction (0,1) gives 90.
                node.angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            }
        }
    }

    void directing(){
        log("directing...");
        
        Path[] paths = GameObject.FindObjectsOfType<Path>();
        foreach (Path p in paths) {
            // Paths named "PathGreen" run with direct -1 and all others with 1.
            if (p.name == "PathGreen") {
                p.direct = -1;
            }
            else {
                p.direct = 1;
            }
        }
    }

    private void log(string s) {
        Debug.Log(s);
    }

}
