/*
 * Fills the loaded level with traps and coins. attach resets all state, collects the level's nodes
 * and traps, and enables spawning. Traps move between two lists: freetraps (hidden, available) and
 * activetraps (shown). spawntrap moves one trap from free to active and removetrap moves one back.
 * Update refills coins: when none are left it places a full set, and when a single coin has been
 * left for three seconds it tops up toward maxcoins. The menu circle level uses ManualDot nodes
 * and shows its traps from the start.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spawner : MonoBehaviour
{
    bool isEnabled;
    bool ready;
    public List<Trap> activetraps;
    public List<Trap> freetraps;
    public List<Node> coinnode;
    public Node[] nodes;
    GameObject shape;
    public bool isAttached;
    public GameObject trap;
    public GameObject coin;
    float timer;
    public float limiter;
    public Hero hero;
    int maxcoins = 5;
    float alonecointimer;
    public Trap hitted;
    
    /// <summary>
    /// A trap that spawns within this distance of the hero gets true passed to show; farther traps
    /// get false.
    /// </summary>
    public float distanceA = 1.5f;

    public void log(string s)
    {
        Debug.Log(s);
    }

    // Use this for initialization
    void Start()
    {
        coinnode = new List<Node>();
        freetraps = new List<Trap>();
        activetraps = new List<Trap>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isEnabled){
            if (coinnode.Count == 0){
                // The menu level is recognised by the name of its instantiated clone.
                if(shape.name == "MenuCircle(Clone)"){
                    spawn_coins_manual();
                }else{
                    spawn_coins(maxcoins);
                }
            }else if (coinnode.Count == 1){
                // The timer builds up only while exactly one coin remains, and it is reset once
                // two or more exist.
                alonecointimer+=Time.deltaTime;
                if(alonecointimer >= 3){
                    alonecoin();
                }
            }else{
                alonecointimer = 0;
            }
                
        }
    }

    void alonecoin(){
        // Asks for the shortfall: with maxcoins 5 and one coin left, it requests 4.
        spawn_coins(maxcoins - coinnode.Count);
    }

    public void setMaxCoins(int value){
        maxcoins = value;
        log("Установлено новое максимальное количество монет :" + maxcoins);
    }

    public void reset(){
        isEnabled = false;
        isAttached = false;
        if(activetraps != null)
            activetraps.Clear();
        if(coinnode != null)
            coinnode.Clear();
        if(freetraps != null)
            freetraps.Clear();
        if(nodes != null)
            nodes = null;


    }

    public void off()
    {
        isEnabled = false;
    }

    public void on()
    {
        // Spawning can be resumed only after attach has run.
        if(isAttached)
            isEnabled = true;
        else
            log("Spawner не может выйти из паузы : Спавнер не прикреплен к объекту");
    }

    public void attach(GameObject go)
    {
        reset();
        shape = go;
        if (shape.name == "MenuCircle(Clone)"){
            // In the menu level, nodes come from ManualDot-tagged objects anywhere in the scene,
            // in FindGameObjectsWithTag order, and its traps start active.
            GameObject[] dots = GameObject.FindGameObjectsWithTag("ManualDot");
            nodes = new Node[dots.Length];
            for (int i = 0; i < dots.Length;i++){
                nodes[i] = dots[i].GetComponent<Node>();
            }

            foreach (Trap trap in (shape.transform.GetComponentsInChildren<Trap>()))
            {
                activetraps.Add(trap);
                trap.show(false);
            }

        }
        else{
            nodes = shape.transform.GetComponentsInChildren<Node>();

            // In other levels every trap starts deactivated in freetraps.
            freetraps.AddRange(shape.transform.GetComponentsInChildren<Trap>());
            foreach (Trap t in freetraps)
            {
                t.gameObject.SetActive(false);
            }
        }
        hero = GameObject.Find("Hero").GetComponent<Hero>();
        log("Свободных ловушек : "+freetraps.Count);
 
        isAttached = true;
        log("Spawner прикреплен к объекту "+shape.name);
        on();
    }

   public void spawntrap()
	{
        if (freetraps.Count != 0)
        {

            Trap t = null;
            float max = -1;

            // If the first free trap's closerdistance is 0, a random free trap is chosen.
            // Otherwise the free trap with the largest closerdistance wins.
            if (freetraps[0].closerdistance == 0)
            {
                t = freetraps[Random.Range(0, freetraps.Count)];
            }
            else
            {
                foreach (Trap tr in freetraps)
                {
                    if (tr.closerdistance > max)
                    {
                        max = tr.closerdistance;
                        t = tr;
                    }
                }
            }

            freetraps.Remove(t);

            if (Vector3.Distance(t.transform.position, hero.transform.position) > distanceA)
                t.show(false);
            else
                t.show(true);

            activetraps.Add(t);

            foreach (Trap trap in freetraps)
            {
                // Recomputes each free trap's closerdistance against the updated active list, so
                // the next pick uses it.
                trap.findCloserDistance(activetraps);
            }
        } else
        {
            log("Свободных ловушек нет");
        }

	}
 
    public void removetrap(Trap t)
    {
        if (activetraps.Count != 0){
            Trap new_t;
            // A null argument removes a random active trap.
            if(t == null)
                new_t = activetraps[Random.Range(0, activetraps.Count)];
            else 
                new_t = t;

            activetraps.Remove(new_t);
            new_t.hide();
            freetraps.Add(new_t);
             foreach (Trap trap in freetraps)
            {
                trap.findCloserDistance(activetraps);
            }
        }else{
            log("Активных ловушек нет");
        }
    }

    public int getTrapCount()
    {
        return activetraps.Count;
    }

    void spawn_coins_manual()
    {
        // Needs at least five nodes, and places one coin on each of the first five with direct -1.
        coinnode.Add(nodes[0].justSetCoin(coin, -1));
        coinnode.Add(nodes[1].justSetCoin(coin, -1));
        coinnode.Add(nodes[2].justSetCoin(coin, -1));
        coinnode.Add(nodes[3].justSetCoin(coin, -1));
        coinnode.Add(nodes[4].justSetCoin(coin, -1));
    }

    void spawn_coins(int count)
    {
        int manual_counter = count;
        // Runs up to 100 rounds because setCoin can reject nodes; each round tries the remaining
        // shortfall. Starting empty with count 5: if three coins land, the next round asks for 2,
        // and once those land the loop stops. After 100 rounds it gives up even if the count is
        // not reached.
        for(int i = 0; i < 100; i++){
            if (manual_counter != 0){
                spawncoinFOR(manual_counter);
                manual_counter = count - coinnode.Count;
            }else{
                break;
            }
        }
    }

    void spawncoinFOR(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Node n = spawncoin();
            if (n != null){
                coinnode.Add(n);
            }
        }
    }

    Node spawncoin()
    {
        // Nodes are drawn at random and can repeat; setCoin rejects a node that already has a
        // coin.
        Node n = nodes[Random.Range(0, nodes.Length)];
        bool result = n.setCoin(coin, coinnode, activetraps, freetraps, hero.transform.position);
        if (result)
            return n;
        return null;
    }

    public void removecoin(Node n){
        coinnode.Remove(n);
        n.resetCoin();
    }

}
