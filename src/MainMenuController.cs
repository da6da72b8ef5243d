/*
 * Holds a music source and track name; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour {

    public AudioSource MusicSrc;
    private string BackMusic = "MenuMusic";

    void Start () {
    }

    void Update () {

    }
}
