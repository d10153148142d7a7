/*
 * Once startgrowing is called, Update grows the scale toward one at one unit a second, which takes
 * a second from the zero set by reset, and then calls gm.LoadLevelComplete once and stops.
 */
using UnityEngine;

public class GJpopup : MonoBehaviour
{
    public GameManager gm;
    bool growing;

    public void reset()
    {
        growing = false;
        transform.localScale = Vector3.zero;
    }

    public void startgrowing()
    {
        growing = true;
    }

    void Update()
    {
        if (growing)
        {
            transform.localScale = Vector3.MoveTowards(transform.localScale, new Vector3(1, 1, 1), Time.deltaTime);
            if (transform.localScale == new Vector3(1, 1, 1))
            {
                growing = false;
                gm.LoadLevelComplete();
            }
        }
    }
}
