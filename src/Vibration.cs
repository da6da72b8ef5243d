using UnityEngine;

public static class Vibration
{
	/// <summary>
	/// Handheld.Vibrate has no length, so ms only tells how long the caller means it.
	/// </summary>
	public static void Vibrate(long ms)
	{
		if (GameSettings.IsVibroEnabled())
			Handheld.Vibrate();
	}
}
