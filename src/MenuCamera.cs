/*
 * Makes the menu camera drift between its start position and a random point up to distance away in
 * x and y, and back again. Each leg takes about ten seconds, because timer grows by 0.1 per
 * second. A new random point is picked each time the camera returns home.
 */
using UnityEngine;

public class MenuCamera : MonoBehaviour {

    public float distance = 2;
    private Vector3 initPos, rndPos;
    private Vector3 myPos;

    private float timer = 0;

    // Use this for initialization
    void Start () {
        initPos = transform.position;
        myPos = initPos;

        float x = initPos.x + Random.Range(-distance, distance);
        float y = initPos.y + Random.Range(-distance, distance);
        rndPos = new Vector3(x, y, initPos.z);
    }
	
	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime * 0.1f;

        // Vector3.Lerp clamps its factor to 1, so once timer passes 1 the camera sits exactly on
        // the target and this comparison succeeds.
        if (transform.position == initPos && timer > 1)
        {
            float x = initPos.x + Random.Range(-distance, distance);
            float y = initPos.y + Random.Range(-distance, distance);
            rndPos = new Vector3(x, y, initPos.z);
            myPos = transform.position;
            timer = 0;
        }
        else if (transform.position == rndPos && timer > 1)
        {
            rndPos = initPos;
            myPos = transform.position;
            timer = 0;
        }
        // Interpolates from where the current leg began (myPos), not from the current position, so
        // motion is linear over the leg.
        transform.position = Vector3.Lerp(myPos, rndPos, timer);
    }
}
