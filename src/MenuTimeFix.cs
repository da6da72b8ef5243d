/*
 * FixTime restores normal game speed by setting Time.timeScale to 1.
 */
using UnityEngine;

public class MenuTimeFix : MonoBehaviour {


    public void FixTime(){
        Time.timeScale = 1.0f;
    }
}
