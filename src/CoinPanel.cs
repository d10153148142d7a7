/*
 * Shows a coin count as plain text in its counter label.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinPanel : MonoBehaviour
{
    public Text counter;

    public void to(int coins)
    {
        counter.text = coins.ToString();
    }
}
