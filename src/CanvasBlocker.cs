using UnityEngine;
using UnityEngine.EventSystems;

public class CanvasBlocker : MonoBehaviour {

    public delegate void Callback(bool locked);
    public static event Callback OnCanvasLocked;

    public delegate void ActionCallback();
    public static event ActionCallback OnClick;

    /// <summary>
    /// Both enable and disable report a locked state to the listeners.
    /// </summary>
    private void OnEnable()
    {
        if (OnCanvasLocked != null)
            OnCanvasLocked(true);
    }

    private void OnDisable()
    {
        if (OnCanvasLocked != null)
            OnCanvasLocked(true);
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
