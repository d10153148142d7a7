/*
 * One shop skin whose state and price are read from the PlayerPrefs keys "skin_<id>" and
 * "skin_price_<id>" on every call. A click on a locked item buys it when coins reach the price,
 * saving coins and state, or else opens the no-money popup; any other state hands the item to the
 * skin selector to equip.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterItem : MonoBehaviour
{
    public int id;
    public GameManager gm;
    public Text price;
    public GameObject lockmark;
    public GameObject equipedmark;

    void Start()
    {
        updatestate();
    }

    //0 - закрыт, 1 - открыт, 2 - надет
    public int getState()
    {
        return PlayerPrefs.GetInt("skin_" + id);
    }

    /// <summary>
    /// Unlocks the skin named by the argument rather than by the field, though the marks it
    /// refreshes are this item's.
    /// </summary>
    public void freeunlock(int id)
    {
        PlayerPrefs.SetInt("skin_" + id, 1);
        PlayerPrefs.Save();
        updatestate();
    }

    public void skin_open()
    {
        lockmark.SetActive(false);
        equipedmark.SetActive(false);
    }

    public void updatestate()
    {
        int state = getState();
        price.text = PlayerPrefs.GetInt("skin_price_" + id).ToString();
        price.gameObject.SetActive(state == 0);
        lockmark.SetActive(state == 0);
        equipedmark.SetActive(state == 2);
    }

    public void click()
    {
        // A key that was never saved reads 0, so such a skin counts as locked and its price reads
        // 0.
        if (getState() == 0)
        {
            int cost = PlayerPrefs.GetInt("skin_price_" + id);
            if (gm.coins >= cost)
            {
                gm.coins -= cost;
                gm.savecoins();
                freeunlock(id);
                gm.aus.skinunlocked();
                gm.skselector.updatecounter();
            }
            else
                gm.showNomoneyPopup();
        }
        else
            gm.skselector.equip(this);
    }
}
