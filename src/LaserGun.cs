/*
 * Grows a LineRenderer beam from this object toward a target, one step per frame after Activate,
 * then hides the object when the step counter passes the distance.
 */
using UnityEngine;

public class LaserGun : MonoBehaviour {

    LineRenderer lineRenderer;
    float counter;
    float dist;

    Transform origin;
    Transform distanation;

    public bool Activated;
    public float drawspeed;

    public void Activate(Transform _distanation){
        origin = transform;
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.SetPosition(0,origin.position);
        lineRenderer.SetWidth(0.2f,0.35f);
        distanation = _distanation;
        // A target left of the gun makes the gun its own destination; the direction then
        // normalizes to zero and the beam end stays put.
        if (distanation.position.x < transform.position.x ){
            distanation = origin;
        }
        // Uses the original target, so the run length is unchanged even when redirected.
        dist = Vector3.Distance(origin.position,_distanation.position);
        Activated = true;
        counter = 0;
        gameObject.SetActive(true);
    }

    void Update () {
        if (Activated) {
            if (counter < dist) {
                if (distanation != null) {
                    counter += 0.1f * drawspeed;
                    // Lerp clamps counter to 0..1, so x = dist*counter; with dist 5 and drawspeed
                    // 1 the beam is full after 10 frames and stays until counter reaches 5, around
                    // frame 50.
                    float x = Mathf.Lerp(0,dist,counter);

                    Vector3 pointA = origin.position;
                    Vector3 pointB = distanation.position;

                    Vector3 pointAlongLine = x * Vector3.Normalize(pointB - pointA) + pointA;

                    lineRenderer.SetPosition(1,pointAlongLine);

                }
            }
            else {
                Activated = false;
                gameObject.SetActive(false);
                // Collapses the beam onto its start point.
                lineRenderer.SetPosition(1,origin.position);
            }
        }
    }
}
