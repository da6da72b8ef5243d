/*
 * Fires the Animator's "Punch" trigger whenever UIController raises ScoreUP, while this component
 * is enabled.
 */
using UnityEngine;

public class ScoreEfect : MonoBehaviour {

    void OnEnable()
    {
        UIController.ScoreUP += JUMP;
    }
    void OnDisable()
    {
        UIController.ScoreUP -= JUMP;
    }

    void JUMP(){
        Animator anim = GetComponent<Animator>();

        // Objects without an Animator ignore the event.
        if(anim != null)
        {
            anim.SetTrigger ("Punch");
        }

    }


}
