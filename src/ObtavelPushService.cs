using UnityEngine;

/// <summary>
/// The push news: a window the news buttons open and close, and a link its action opens.
/// </summary>
public class ObtavelPushService : MonoBehaviour
{
	public static ObtavelPushService Instance;
	/// <summary>
	/// Scales the news elements' offsets (PNAlignment).
	/// </summary>
	public float PushNewsScale = 1;
	public GameObject NewsWindow;
	public string NewsLink;

	void Awake()
	{
		Instance = this;
	}

	public void PSShowNews(bool show)
	{
		NewsWindow.SetActive(show);
	}

	public void PSRunAction()
	{
		Application.OpenURL(NewsLink);
	}
}
