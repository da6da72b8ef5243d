using UnityEngine;
using DG.Tweening;

/// <summary>
/// Once a second a flash strikes with the chance the weather sets; 0 means never.
/// </summary>
public class ThunderController : MonoBehaviour
{
	public SpriteRenderer Flash;

	float chance;
	float elapsed;
	Tween flash;

	public void SetThunderChance(float chance)
	{
		this.chance = chance;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < 1f)
			return;
		elapsed -= 1f;
		if (Random.value < chance)
			Strike();
	}

	void Strike()
	{
		if (Flash != null)
		{
			if (flash != null)
				flash.Kill();
			// Fades in, then back out by the yoyo loop.
			flash = Flash.DOFade(0.8f, 0.1f).SetLoops(2, LoopType.Yoyo);
		}
		AudioController.PlaySound("thunder");
	}
}
