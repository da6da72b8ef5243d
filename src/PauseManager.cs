/*
 * Toggles the pause by flipping the time scale between 0 and 1 on each
 * PauseSlider.PauseButtonPressed event, and listens only while enabled. When the application
 * resumes while paused, it puts the time scale back to 0.
 */
using UnityEngine;
using DG.Tweening;

public class PauseManager : MonoBehaviour {

	public static PauseManager Instance;

	private bool isGamePaused = false;
	private bool isPauseInProgress = false;

	protected virtual void OnEnable()
	{
		PauseSlider.PauseButtonPressed += Pause;
	}

	protected virtual void OnDisable()
	{
		PauseSlider.PauseButtonPressed -= Pause;
	}

	public bool IsPauseOn()
	{
		return isGamePaused;
	}

	public void Pause()
	{
		isGamePaused = !isGamePaused;
		Time.timeScale = isGamePaused ? 0 : 1;
	}

    private void OnApplicationPause(bool pause)
    {
        if(!pause)
            if (isGamePaused)
                if (Time.timeScale > 0)
                    Time.timeScale = 0;
    }

}
