/*
 * Scrolls its object down in local space at speed units per second, jumping back to the top once
 * past the bottom, so it falls in an endless loop.
 */
using UnityEngine;

public class CreditObjectFall : MonoBehaviour {

    Transform tr;

    [SerializeField]
    float speed = 10f;

    float maxY = 1300f;
    float minY = -1300f;
    float nextY;

    // Use this for initialization
    void Start() {
        tr = gameObject.transform;
    }
	
    // Update is called once per frame
    void Update() {
        nextY = tr.localPosition.y - Time.deltaTime * speed;

        // Overshoot is dropped: from y -1299 with a step of 5, nextY is -1304, which becomes
        // exactly 1300.
        if (nextY < minY) {
            nextY = maxY;
        }

        tr.localPosition = new Vector3(tr.localPosition.x, nextY, tr.localPosition.z);
    }
}
