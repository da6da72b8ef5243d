/*
 * Holds an Inspector-set array of ParalaxPlan layers and has no behavior of its own.
 */
using UnityEngine;

public class ParalaxGroup : MonoBehaviour {
    public ParalaxPlan[] Paralaxers;

}
