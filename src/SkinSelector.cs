/*
 * Keeps skin state in PlayerPrefs: "skin_N" is 0 while locked, 1 when owned and 2 when equipped,
 * and "skin_equiped" holds the equipped id. Start loads the equipped CharacterItem. equip moves
 * the equipped state from the old item to the new one and refreshes both. Coin checks read the
 * "coins" key.
 */
using UnityEngine;

public class SkinSelector : MonoBehaviour {
    public Sprite[] skin;
    public int equiped_id;
    public CharacterItem equipeditem;
    public GameObject skinList;
    public CoinPanel copanel;

    void Awake()
    {
        // On first launch skin 1 is stored as equipped.
        if (!PlayerPrefs.HasKey("skin_1"))
        {
            PlayerPrefs.SetInt("skin_1", 2);
        }
    }

    // Use this for initialization
    void Start () {
        equiped_id = PlayerPrefs.GetInt("skin_equiped", 1);
        // Skin ids are 1-based; id 1 maps to the first CharacterItem under skinList.
        equipeditem = skinList.GetComponentsInChildren<CharacterItem>()[equiped_id - 1];
        updatecounter();
	}

    public void unlockall()
    {
        CharacterItem[] ci = skinList.GetComponentsInChildren<CharacterItem>();
        foreach(CharacterItem item in ci)
            if(item.getState() == 0)
                item.freeunlock(item.id);
    }

    public void equip(CharacterItem item)
    {
        if(equipeditem != item)
        {
            // The old item is stored back as owned (1) before the new one is stored as equipped
            // (2).
            equipeditem.skin_open();
            PlayerPrefs.SetInt("skin_"+equiped_id, 1);
            equipeditem.updatestate();
            equipeditem = item;
            equiped_id = equipeditem.id;
            PlayerPrefs.SetInt("skin_equiped", equiped_id);
            PlayerPrefs.SetInt("skin_"+equiped_id, 2);
            equipeditem.updatestate();
            Debug.Log("Skin " + equiped_id + " equiped");
        }
    }

    public void updatecounter()
    {
        int coins = PlayerPrefs.GetInt("coins");
        copanel.to(coins);
    }

    public bool checkaboutunlockableskins()
    {
        int coins = PlayerPrefs.GetInt("coins");
        // Scans ids 1 to 30 and returns true for the first locked skin whose price is strictly
        // below the coin balance. A price equal to the balance does not count, and a missing price
        // key reads as 0.
        for(int i = 1; i <= 30; i++)
        {
            if(PlayerPrefs.GetInt("skin_" + i) == 0 && PlayerPrefs.GetInt("skin_price_" + i) < coins){
                return true;
            }
        }
        return false;
    }
}
