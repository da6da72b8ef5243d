/*
 * Raises the static OnPop event for this balloon in two cases: a collision with an object tagged
 * Finish (destroyer true), or a LeanTouch finger-down on its own collider (destroyer false). Any
 * other collision eases the rigidbody's rotation back to zero. The touch handler is attached in
 * OnEnable and detached in OnDisable, so a disabled balloon ignores touches.
 */
using UnityEngine;
using DG.Tweening;

public class BalloonCenter : MonoBehaviour
{

    public delegate void Callback(Transform victim, bool destroyer);

    public static event Callback OnPop;

    public Rigidbody2D _rigidbody;
    public Transform Center;
	public LayerMask LayerMask = Physics2D.DefaultRaycastLayers;

    void Init()
    {
        if (Center && _rigidbody)
        {
            // centerOfMass is a local offset, so Center's world position is turned into one.
            _rigidbody.centerOfMass = _rigidbody.transform.InverseTransformPoint(Center.position);
        }
    }

    void Start()
	{
        Init();
	}

    void OnCollisionEnter2D(Collision2D hit)
    {
        if (hit.gameObject.tag.Equals("Finish"))
        {
            if (OnPop != null)
            {
                OnPop(transform, true);
            }
            return;
        }

        if (_rigidbody)
        {
            _rigidbody.transform.DORotate(Vector3.zero, 3f).SetEase(Ease.OutElastic).SetDelay(2f);
        }
    }
	
    void PopBalloon(Lean.LeanFinger finger)
    {
		var t_world_point =  finger.GetLastWorldPosition(0);
        // A zero direction turns the raycast into a point test at the touch position, limited to
        // LayerMask. The pop fires only when the collider found there belongs to this object.
        RaycastHit2D _hit = Physics2D.Raycast(t_world_point, Vector2.zero, 20f, LayerMask);

        if (_hit.collider != null && _hit.collider.gameObject == gameObject)
        {
            if (OnPop != null)
            {
                OnPop(transform, false);
            }
        }
    }

    void OnEnable()
    {
		Lean.LeanTouch.OnFingerDown += PopBalloon;
    }

    void OnDisable()
    {
		Lean.LeanTouch.OnFingerDown -= PopBalloon;
    }
}
