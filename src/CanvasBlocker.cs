using UnityEngine;
using UnityEngine.EventSystems;

public class CanvasBlocker : MonoBehaviour {

    public delegate void Callback(bool locked);
    public static event Callback OnCanvasLocked;

    public delegate void ActionCallback();
    public static event ActionCallback OnClick;

    /// <summary>
    /// Enable reports a locked state to the listeners, and disable an unlocked one.
    /// </summary>
    private void OnEnable()
    {
        if (OnCanvasLocked != null)
            OnCanvasLocked(true);
    }

    private void OnDisable()
    {
        if (OnCanvasLocked != null)
            OnCanvasLocked(false);
    }

    /// <summary>
    /// Passes a click on the blocker on to OnClick listeners, if any.
    /// </summary>
    public void Action(BaseEventData e)
    {
        if (OnClick != null)
            OnClick();
    }
}
