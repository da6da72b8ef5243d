using UnityEngine;

/// <summary>
/// Reports Escape, the phone's back key, to the menus.
/// </summary>
public class KeyListener : MonoBehaviour
{
	public delegate void KeyCallback(KeyCode key);
	public static event KeyCallback OnKeyPressed;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && OnKeyPressed != null)
			OnKeyPressed(KeyCode.Escape);
	}
}
