/*
 * A trap that is shown and hidden by its owner. show(true) turns its collider off and starts
 * safetimer at 0, and Update turns the collider back on after one full second; show(false) enables
 * the collider at once. findCloserDistance stores the shortest distance to the listed traps: an
 * empty list leaves infinity, and a list holding this trap gives 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class Trap : MonoBehaviour
{
    public float closerdistance;
    float safetimer = -1;

    void Update()
    {
        if (safetimer >= 0)
        {
            safetimer += Time.deltaTime;
            if (safetimer >= 1)
            {
                GetComponent<Collider2D>().enabled = true;
                safetimer = -1;
            }
        }
    }

    public void findCloserDistance(List<Trap> traps)
    {
        closerdistance = float.PositiveInfinity;
        foreach (Trap t in traps)
        {
            float d = Vector3.Distance(transform.position, t.transform.position);
            if (d < closerdistance)
                closerdistance = d;
        }
    }

    //close - появилась рядом с героем: первую секунду безопасна
    public void show(bool close)
    {
        gameObject.SetActive(true);
        GetComponent<Collider2D>().enabled = !close;
        safetimer = close ? 0 : -1;
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }
}
