/*
 * Each frame turns this object so its forward axis faces target.
 */
using UnityEngine;

public class LookAtTest : MonoBehaviour {

    public Transform target;

    void Start () {
	}
	
	void Update () {
        transform.LookAt(target);
    }
}
