/*
 * Shows the promo panel on sessions that are multiples of frequency, such as 3, 6 and 9 for
 * frequency 3; a frequency of 0 throws.
 */
using UnityEngine;

public class CrossPromotion : MonoBehaviour
{
    public GameObject panel;

    public void ShowPromo(int gamesession, int frequency)
    {
        if (gamesession % frequency == 0)
        {
            panel.SetActive(true);
            Debug.Log("Promo : shown at session " + gamesession);
        }
    }

    public void HidePromo()
    {
        panel.SetActive(false);
    }
}
