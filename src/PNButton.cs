/*
 * Implements a sprite button that polls the mouse every frame and switches between pressed and
 * released art. A release inside its collider runs the action for its type: News and Exit show or
 * hide the push service's news, Action runs its action, and Back and Forward do nothing. A press
 * inside gives focus, dragging in and out switches the look, and a focused release inside fires
 * the press. Any event whose point falls outside the bounds-sized box goes to OnTouchExit instead.
 */
using UnityEngine;

public class PNButton : MonoBehaviour
{
	public enum Button
	{
		News,
		Action,
		Back,
		Forward,
		Exit
	}
	
	protected bool focus;
	public 
	PNButton.Button type;
	/// <summary>
	/// Index 0 is the released sprite and 1 the pressed one. Radio buttons use 2 and 3 for these
	/// when is_enabled is false.
	/// </summary>
	public Sprite[] sprites;
	public bool radio;
	
	private SpriteRenderer button_renderer;
	private Collider2D button_collider;
	
	/// <summary>
	/// Picks which sprite pair a radio button uses; it has no effect when radio is false.
	/// </summary>
	public bool is_enabled = true;
	
	public bool IsFocused() {
		return focus;
	}
	
	void Awake ()
	{
		button_renderer = gameObject.GetComponent<SpriteRenderer> ();
		button_collider = gameObject.GetComponent<Collider2D> ();
	}
	
	void Start ()
	{
		Init ();
	}
	
	public void Init ()
	{
		ButtonUp ();
	}
	
	public void NewsBtn ()
	{
		ObtavelPushService.Instance.PSShowNews (true);
	}
	
	public void ActionBtn ()
	{
		ObtavelPushService.Instance.PSRunAction ();
	}
	public void BackBtn ()
	{
		
	}
	public void ForwardBtn ()
	{
		
	}
	public void ExitBtn ()
	{
		ObtavelPushService.Instance.PSShowNews (false);
	}
	public void OnButtonPress ()
	{
		switch (type) {
		case PNButton.Button.News:
			NewsBtn ();
			break;
		case PNButton.Button.Action:
			ActionBtn ();
			break;
		case PNButton.Button.Back:
			BackBtn ();
			break;
		case PNButton.Button.Forward:
			ForwardBtn ();
			break;
		case PNButton.Button.Exit:
			ExitBtn ();
			break;
		default:
			break;
		}
	}
	
	public void ButtonDown ()
	{
		if (radio) {
			button_renderer.sprite = (is_enabled ? sprites [1] : sprites [3]); 
		} else {
			button_renderer.sprite = sprites [1]; 
		}
	}
	
	public void ButtonUp ()
	{
		if (radio) {
			button_renderer.sprite = (is_enabled ? sprites [0] : sprites [2]);
		} else {
			button_renderer.sprite = sprites [0]; 
		}
	}
	
	/// <summary>
	/// Tests the collider's exact shape and returns whether it was hit. A miss leaves focus
	/// unchanged.
	/// </summary>
	public virtual bool OnTouchDown (Vector2 point)
	{
		if (button_collider.OverlapPoint (point)) {
			focus = true;
			ButtonDown ();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Only a release that follows a press on this button counts. Focus is cleared first, so one
	/// press fires once.
	/// </summary>
	public virtual bool OnTouchUp (Vector2 point)
	{
		if (focus) {
			focus = false;
			ButtonUp ();
			if (button_collider.OverlapPoint (point)) {
				OnButtonPress ();
			}
		}
		return true;
	}
	
	public virtual bool OnTouchMove (Vector2 point)
	{
		if (focus) {
			if (button_collider.OverlapPoint (point)) {
				ButtonDown ();
			} else {
				ButtonUp ();
			}
		}
		return true;
	}
	
	public virtual bool OnTouchExit(Vector2 point) {
		focus = false;
		ButtonUp();
		return true;
	}
	
	/// <summary>
	/// Tests against a box the size of the collider bounds centred on the transform, not on the
	/// bounds centre. Points on an edge count as outside.
	/// </summary>
	private bool  CheckPos(Vector3  pos)
	{
		bool poss = false;
		if (pos.x > gameObject.transform.position.x - gameObject.GetComponent<Collider2D>().bounds.size.x / 2 )
		if (pos.x < gameObject.transform.position.x + gameObject.GetComponent<Collider2D>().bounds.size.x / 2 ) 
		if (pos.y > gameObject.transform.position.y - gameObject.GetComponent<Collider2D>().bounds.size.y / 2 ) 
		if (pos.y < gameObject.transform.position.y + gameObject.GetComponent<Collider2D>().bounds.size.y / 2 ) 
			poss = true;
		return poss;

	}
	
	public void Update ()
	{
		// Down, up and held are checked in that order, so each frame handles at most one of them.
		// A point outside the box always goes to OnTouchExit, which drops focus and shows the
		// released sprite.
		Vector3 pos = PNGetScreen.ScreenToWorldPoint (Input.mousePosition);
		if (Input.GetMouseButtonDown (0)) {
			if (CheckPos (pos))
				OnTouchDown (new Vector2 (pos.x, pos.y));
			else
				OnTouchExit(new Vector2(pos.x, pos.y));
		} else if (Input.GetMouseButtonUp (0)) {
			if (CheckPos (pos))
				OnTouchUp (new Vector2 (pos.x, pos.y));
			else
				OnTouchExit(new Vector2(pos.x, pos.y));
		} else if (Input.GetMouseButton (0)) {			
			if (CheckPos (pos))
				OnTouchMove (new Vector2 (pos.x, pos.y));
			else
				OnTouchExit(new Vector2(pos.x, pos.y));
		}
	}
}
