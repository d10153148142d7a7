/*
 * Instantiates level prefabs under this object and tracks level progress in PlayerPrefs keys
 * "level_N": 0 or missing, then 1 once opened, then 2 once completed. loadlevel destroys the
 * previous instance, moves the loader into view and hands the new level to the Spawner, which
 * collects its nodes and traps.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
    public GameObject[] levels;
    public GameObject current_level;
    public GameObject LevelList;

    void Awake()
    {
        // Makes sure level 1 is opened on first launch.
        if (!PlayerPrefs.HasKey("level_1"))
        {
            PlayerPrefs.SetInt("level_1", 1);
        }
        PlayerPrefs.Save();
    }

    // Use this for initialization
    void Start()
    {
    }

    public void loadlevel(int id)
    {
        Debug.Log("LoadLevel " + id);
        Clear();
        show();
        // id here is a zero-based index into levels, while open and complete use 1-based level
        // numbers.
        current_level = (GameObject)Instantiate(levels[id], transform.position, Quaternion.identity);
        current_level.transform.parent = transform;
        GameObject.Find("Spawner").GetComponent<Spawner>().attach(current_level);
    }

    public void Clear()
    {
        Destroy(current_level);
    }

    public void besafe()
    {
        // Hides every trap in the loaded level; current_level must already be set.
        Trap[] t = current_level.GetComponentsInChildren<Trap>();
        foreach (Trap trap in t)
            trap.hide();
    }
    public void show()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
    }

    public void hide()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, -100);
    }

    public void open(int levelid)
    {
        // Only a level at 0 changes, so opening a completed level never lowers it back to 1.
        if (PlayerPrefs.GetInt("level_" + levelid) == 0)
        {
            PlayerPrefs.SetInt("level_" + levelid, 1);
            PlayerPrefs.Save();
            // Level 3 refreshes the third LevelItem found under LevelList.
            LevelList.GetComponentsInChildren<LevelItem>()[levelid - 1].updatestate();
        }
    }

    public void complete(int levelid)
    {
        // Always writes 2, whatever the level's earlier state.
        PlayerPrefs.SetInt("level_" + levelid, 2);
        PlayerPrefs.Save();
        LevelList.GetComponentsInChildren<LevelItem>()[levelid - 1].updatestate();
    }
}
