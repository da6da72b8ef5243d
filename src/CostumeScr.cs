/*
 * Lets a tapped 3D object report its HeroType: every instance listens to LeanTouch finger-down
 * events, casts a physics ray from the finger, and raises TappedObject only when the nearest hit
 * collider belongs to its own object.
 */
using UnityEngine;
using static GD;
public class CostumeScr : MonoBehaviour
{
    public delegate void CallBack(Powers type);
    public static event CallBack TappedObject;

    public Powers HeroType;


    protected virtual void OnEnable()
    {
        // Hook into the OnFingerDown event
        Lean.LeanTouch.OnFingerDown += OnFingerDown;
    }

    protected virtual void OnDisable()
    {
        // Unhook into the OnFingerDown event
        Lean.LeanTouch.OnFingerDown -= OnFingerDown;
    }

    
    public void OnFingerDown(Lean.LeanFinger finger)
    {
        Ray ray = finger.GetRay();
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider.gameObject == gameObject)
            {
                TappedObject(HeroType);
            }
        }
    }
}
