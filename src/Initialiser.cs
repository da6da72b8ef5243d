using UnityEngine;

using DG.Tweening;

/// <summary>
/// Responsible for making sure that certain objects are initialised at startup (for any scene)
/// </summary>
public class Initialiser : MonoBehaviour 
{
	[ContextMenu("ClearPrefs")]
	void ClearPrefs()
	{
		PlayerPrefs.DeleteAll();
	}

	void Awake()
	{
		// Settings load before audio and languages. LocalizationManager waits until Start, after
		// every Awake has run.
		GameSettings.UpdateSettings();

		AudioController.InitStreams(this.gameObject);

		Languages.Init();

		// Set up dotween.
		DOTween.Init(true, true, LogBehaviour.Verbose).SetCapacity(200, 10);
	}

	void Start()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		LocalizationManager.Instance.Init();
	}
}
