/*
 * Spins a UI element about its z axis at 45 degrees per second, so one full turn takes eight
 * seconds.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour {

    RectTransform tr;
    Quaternion target;
    float range = 180.0f;

    void Start() {
        tr = GetComponent<RectTransform>();
        target = Quaternion.Euler(0, 0, range);
    }
 
    void Update() {
        tr.Rotate(new Vector3(0, 0, 45 * Time.deltaTime));
    }
}
