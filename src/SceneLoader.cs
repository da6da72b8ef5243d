using UnityEngine;
using UnityEngine.SceneManagement;
using FenveFen;

public class SceneLoader : MonoBehaviour
{
	public enum TransitionMethod { Default }

	public static SceneLoader Instance;
	public Loading LoadingScreen;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The default transition shows the loading screen until the new scene replaces this one, so
	/// the duration has nothing to time.
	/// </summary>
	public void SwitchToScene(Scenes scene, TransitionMethod method = TransitionMethod.Default, float duration = -1)
	{
		if (LoadingScreen != null)
			LoadingScreen.ShowLoading();
		SceneManager.LoadScene(scene.ToString());
	}
}
