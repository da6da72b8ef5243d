/*
 * Makes an object drift in a small loop. Start picks random sine and cosine weights and a divisor.
 * Each unpaused frame adds the weighted sine to x and the weighted cosine to y, divided by
 * divForse.
 */
using UnityEngine;

public class CloudLevitateScr : MonoBehaviour {
    public float time;
    public Vector2 factor1;
    public Vector2 factor2;
    public int divForse;
    public bool Plane;
    // Use this for initialization
    void Start () {
        factor1 = new Vector2(Random.Range(0f, 2f), Random.Range(0.1f, 0.8f));
        factor2 = new Vector2(Random.Range(0.1f, 2f), Random.Range(0f, 2f));
        // Plane objects get a divisor about ten times smaller, so they sway about ten times more.
        if (Plane)
            divForse = UnityEngine.Random.Range(400, 500);
        else
            divForse = Random.Range(4000, 5000);
    }
	
	// Update is called once per frame
	void Update () {
        if (Time.timeScale > 0) {
            time += Time.deltaTime;
            float x = Mathf.Sin(time) * factor1.x + Mathf.Sin(time) * factor1.y;
            float y = Mathf.Cos(time) * factor2.x + Mathf.Cos(time) * factor2.y;

            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x + x / divForse,
                gameObject.transform.localPosition.y + y / divForse, gameObject.transform.localPosition.z);
        }
	}
}
