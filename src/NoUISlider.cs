/*
 * Imitates a slider by scaling a fill object along x by value divided by slider_max_value.
 */
using UnityEngine;

public class NoUISlider : MonoBehaviour {
    public GameObject fill;
    public float slider_max_value = 100;

    public void setMaxValue(int value)
    {
        // A zero maximum would divide by zero in setValue, so it is replaced with 30.
        if(value == 0)
            value = 30;
        slider_max_value = value;
    }
    public void setValue(float value)
    {
        // With max 30, value 15 gives an x scale of 0.5; values above the maximum stretch the fill
        // past full.
        fill.transform.localScale = new Vector3(value/slider_max_value, 1, 1);
    }

    public void incValue(float value)
    {
        fill.transform.localScale = new Vector3(fill.transform.localScale.x + value / slider_max_value, 1, 1);
    }
}
