/*
 * A level-select button: the PlayerPrefs value "level_<id>" decides whether the number, the lock
 * or the completed mark shows, and a click loads the arcade level unless that value reads 0, as it
 * does for a level never saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour
{
    public int id;
    public GameManager gm;
    public Text number;
    public GameObject lockmark;
    public GameObject completemark;

    void Start()
    {
        updatestate();
    }

    //0 - закрыт, 1 - открыт, 2 - пройден
    public void updatestate()
    {
        int state = PlayerPrefs.GetInt("level_" + id);
        number.text = id.ToString();
        number.gameObject.SetActive(state == 1);
        lockmark.SetActive(state == 0);
        completemark.SetActive(state == 2);
    }

    public void click()
    {
        if (PlayerPrefs.GetInt("level_" + id) != 0)
            gm.LoadArcadeLevel(id);
    }
}
