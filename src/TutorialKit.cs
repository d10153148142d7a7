/*
 * Walks the player through numbered tutorial notices. notice records the id and acts on it. Ids 1,
 * 2, 4 and 6 show a panel with a highlight hole and localised text. Id 0 starts a one-second timer
 * that leads to notice 1 at the hero. Ids 3 and 5 hide the panel and poll each frame for a trap or
 * a coin, then show notice 4 or 6 there. Id 7 hides everything and destroys the tutorial object.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class TutorialKit : MonoBehaviour {
    public GameObject hole;
    public GameObject hole2;
    public Text text;
    public GameObject panel;
    public GameManager gm;
    public bool looptrap;
    public bool loopcoin;
    /// <summary>
    /// -1 means idle; notice 0 sets it to 0 to start counting.
    /// </summary>
    float timer = -1;
    int lastnotice = -1;

    public void log(string s){
        Debug.Log(s);
    }
    
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
        // After about a second the first notice is placed at the object named Hero, and the timer
        // goes idle again.
        if (timer >= 0)
            timer += Time.deltaTime;

        if (timer >= 1)
        {
            notice(1, GameObject.Find("Hero").transform.position);
            timer = -1;
        }

        if (looptrap)
        {
            // Polls every frame until any trap exists, then clears the flag so the notice fires
            // only once.
            Trap t = FindObjectOfType<Trap>();
            if (t != null)
            {
                notice(4, t.transform.position);
                looptrap = false;
            }
        }

        if (loopcoin)
        {
            GameObject c = GameObject.FindGameObjectWithTag("Coin");

            if (c != null)
            {
                notice(6, c.transform.position);
                loopcoin = false;
            }
        }
        
    }

    public void reset()
    {
        timer = -1;
        looptrap = false;
        loopcoin = false;
        lastnotice = -1;
    }

    public void nextnotice()
    {
        // nextnotice passes Vector3.zero, so steps 1 and 4 reached this way place their hole at
        // the origin; Update passes the real position instead.
        lastnotice++;
        notice(lastnotice, Vector3.zero);
    }

    public void notice(int id, Vector3 pos)
    {
        lastnotice = id;
        switch(id)
        {
            case 0:
                timer = 0;
                break;
            case 1:   //первый кружок
                {
                    partA(pos);
                    break; 
                }
            case 2: //овал
                {
                    // Needs at least three Coin-tagged objects, and highlights the third one in
                    // FindGameObjectsWithTag order.
                    partB(GameObject.FindGameObjectsWithTag("Coin")[2].transform.position);
                    break;
                }
            case 3:
                {
                    hide();
                    looptrap = true;
                    break;
                }
            case 4:
                {
                    partC(pos);
                    break;
                }
            case 5:
                {
                    hide();
                    loopcoin = true;
                    break;
                }
            case 6:
	            {
                    partD(Vector3.zero);
                    break;
                }
            case 7:
                {
                    hide();
                    // Destroying this object ends the tutorial; no later notice can run.
                    Destroy(gameObject);
                    break;
                }
            default:
                {
                    log("Опаньки, сработал default notice для туториала");
                    break;
                }
        }
    }



    public void partA(Vector3 pos)
    {
        Debug.Log("Tutorial : PartA");
        // partA, partC and partD pause the session; partB does not. The hole's z of -1 places it
        // in front.
        gm.sessionpause();
        panel.SetActive(true);
        hole.gameObject.SetActive(true);
        hole.transform.position = new Vector3(pos.x, pos.y, -1);
        text.text = LanguageManager.Instance.GetTextValue("tutor_sentence_1");
    }

    public void partB(Vector3 pos)
    {
        Debug.Log("Tutorial : PartB");
        panel.SetActive(true);
        hole.gameObject.SetActive(true);
        hole.transform.position = new Vector3(pos.x, pos.y, -1);
        text.text = LanguageManager.Instance.GetTextValue("tutor_sentence_2");
    }

    public void partC(Vector3 pos)
    {
        Debug.Log("Tutorial : PartC");
        gm.sessionpause();
        panel.SetActive(true);
        hole.gameObject.SetActive(true);
        hole.transform.position = new Vector3(pos.x, pos.y, -1);
        text.text = LanguageManager.Instance.GetTextValue("tutor_sentence_3");
    }

    public void partD(Vector3 pos)
    {
        Debug.Log("Tutorial : PartD");
        gm.sessionpause();
        panel.SetActive(true);
        // partD uses hole2 where it already sits and ignores pos.
        hole2.gameObject.SetActive(true);
        text.text = LanguageManager.Instance.GetTextValue("tutor_sentence_4");
    }

    public void hide()
    {
        panel.SetActive(false);
        hole.gameObject.SetActive(false);
        hole2.gameObject.SetActive(false);
        // Always resumes the session, even after a step that did not pause it.
        gm.sessionresume();
    }

}
