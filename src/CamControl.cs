/*
 * Sets the orthographic size of the Camera on the same object to one of three Inspector values: 5
 * by default, 6 for star bird, 7 for direwolf.
 */
using UnityEngine;

public class CamControl : MonoBehaviour
{
    public float defaultsize = 5f;
    public float starbirdsize = 6f;
    public float direwolfsize = 7f;

    public void setDefaultZoom()
    {
        GetComponent<Camera>().orthographicSize = defaultsize;
    }

    public void setStarBirdZoom()
    {
        GetComponent<Camera>().orthographicSize = starbirdsize;
    }

    public void setDirewolfZoom()
    {
        GetComponent<Camera>().orthographicSize = direwolfsize;
    }
}
