/*
 * Switches between screens and popups, which share the panels array by index. It also passes
 * scores and coin counts to labels, coin panels and the coin slider. One current panel and one
 * current popup are tracked, and showing a new one hides the one before. Indexes used here are 3
 * for level complete, 4 for game over, 6 for the revive timer, 11 for a popup suppressed the first
 * time, and 14 for the GJ popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UImanager : MonoBehaviour
{
    public GameObject current_panel;
    public GameObject current_popup;
    public GameObject[] panels;
    public int unlockSkinCounter;
    public NoUISlider coinSlider;
    public Text ReviveTimerText;
    public Text complscorelabel;
    public Text complbestlabel;
    public Text endscorelabel;
    public Text endbestlabel;
    public CoinPanel complete_screen_coin_panel;
    public CoinPanel gameover_screen_coin_panel;
    public CoinPanel main_menu_screen_coin_panel;
    public CoinPanel endless_screen_copanel;

    // Use this for initialization
    void Start()
    {
        foreach (GameObject go in panels)
            go.SetActive(false);
        // "skinstate" stays 0 until popup 11 has been suppressed once.
        unlockSkinCounter = PlayerPrefs.GetInt("skinstate");
    }

    public void loadscreen(int id)
    {
        if (current_panel != null)
        {
            current_panel.SetActive(false);
        }

        current_panel = panels[id];
        current_panel.SetActive(true);

        if (id == 2) //in game screen
        {
            // The coin slider is visible only on screen 2 and hidden on every other screen.
            coinSlider.gameObject.SetActive(true);
        }
        else
        {
            coinSlider.gameObject.SetActive(false);
        }
    }

    public void loadlevelcomplete(int score, int best, int coins)
    {
        loadscreen(3);
        complscorelabel.text = score.ToString();
        complbestlabel.text = best.ToString();
        complete_screen_coin_panel.to(coins);
    }

    public void loadgameover(int score, int best, int coins)
    {
        loadscreen(4);
        endscorelabel.text = score.ToString();
        endbestlabel.text = best.ToString();
        gameover_screen_coin_panel.to(coins);
    }
    public void bar(int coins)
    {
        gameover_screen_coin_panel.to(coins);
    }

    public void bar2(int coins)
    {
        complete_screen_coin_panel.to(coins);
    }
    public void updatecopanelfrommenu(int coins)
    {
        main_menu_screen_coin_panel.to(coins);
    }
    public void updatecopanelfromendless(int coins)
    {
        endless_screen_copanel.to(coins);
    }

    public void loadpopup(int id)
    {

        hidepopup();
        current_popup = panels[id];
        current_popup.SetActive(true);

        // The first request for popup 11 is hidden right after being shown and the counter is
        // saved as 1, so later requests do show it.
        if (id == 11 && unlockSkinCounter == 0)
        {
            current_popup.SetActive(false);
            unlockSkinCounter = 1;
            PlayerPrefs.SetInt("skinstate", unlockSkinCounter);
        }
        else
        {
            current_popup.SetActive(true);
        }

    }

    public void hidepopup()
    {
        if (current_popup != null)
            current_popup.SetActive(false);
    }

    public void loadGJPopup()
    {
        loadpopup(14);
        // Popup 14 must carry a GJpopup component; it is reset before it starts growing.
        current_popup.GetComponent<GJpopup>().reset();
        current_popup.GetComponent<GJpopup>().startgrowing();
    }

    public void setSliderMaxValue(int value)
    {
        coinSlider.setMaxValue(value);
    }
    public void setSliderValue(int value)
    {
        coinSlider.setValue(value);
    }

    public void incSliderValue(int increment)
    {
        coinSlider.incValue(increment);
    }

    public void setReviveTimerValue(float value)
    {
        if (ReviveTimerText == null)
        {
            // On first use, takes the first Text found under panel 6.
            ReviveTimerText = panels[6].GetComponentInChildren<Text>();
        }
        // The cast truncates toward zero, so 2.9 seconds displays as "2".
        ReviveTimerText.text = ((int)value).ToString();
    }
}
