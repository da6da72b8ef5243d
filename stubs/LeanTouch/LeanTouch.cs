// Stand-in for the LeanTouch input plug-in, written for this project: a scene component that
// raises OnFingerDown when the mouse/finger goes down, and a finger that turns its screen point
// into a camera ray or a world position.
using System;
using UnityEngine;

namespace Lean
{
	public class LeanTouch : MonoBehaviour
	{
		public static event Action<LeanFinger> OnFingerDown;

		// Only one component reports input, however many scenes put in.
		static LeanTouch active;

		void OnEnable() { if (active == null) active = this; }
		void OnDisable() { if (active == this) active = null; }

		void Update()
		{
			if (active == null) active = this;
			if (active != this || !Input.GetMouseButtonDown(0)) return;
			Vector3 p = Input.mousePosition;
			var finger = new LeanFinger { ScreenPosition = new Vector2(p.x, p.y) };
			finger.LastScreenPosition = finger.ScreenPosition; // a finger that has just gone down has not moved
			if (OnFingerDown != null) OnFingerDown(finger);
		}
	}

	public class LeanFinger
	{
		public Vector2 ScreenPosition;
		public Vector2 LastScreenPosition;

		public Ray GetRay(Camera camera = null)
		{
			camera = Pick(camera);
			return camera.ScreenPointToRay(new Vector3(ScreenPosition.x, ScreenPosition.y, 0f));
		}

		public Vector3 GetWorldPosition(float distance, Camera camera = null)
		{
			return Pick(camera).ScreenToWorldPoint(new Vector3(ScreenPosition.x, ScreenPosition.y, distance));
		}

		public Vector3 GetLastWorldPosition(float distance, Camera camera = null)
		{
			return Pick(camera).ScreenToWorldPoint(new Vector3(LastScreenPosition.x, LastScreenPosition.y, distance));
		}

		static Camera Pick(Camera camera)
		{
			if (camera == null) camera = Camera.main;
			if (camera == null) throw new InvalidOperationException("LeanFinger: no camera given and no Camera.main");
			return camera;
		}
	}
}
