using UnityEngine;

/// <summary>
/// The water level's boss: waits on base_holder, and at BossTime shows its obstacle and joins
/// the parallax so it travels in with the level. A hit on the obstacle kills it once.
/// </summary>
public class WaterBoss : MonoBehaviour
{
	public delegate void CallBack();
	public static event CallBack OnDie;

	public Transform base_holder, paralax_holder;

	Animator anim;
	GameObject obstacle;
	bool dead;

	void Awake()
	{
		anim = GetComponent<Animator>();
		// The obstacle child is inactive until BossTime.
		Obsticle obs = GetComponentInChildren<Obsticle>(true);
		if (obs != null)
			obstacle = obs.gameObject;
	}

	void Start()
	{
		transform.SetParent(base_holder);
	}

	void OnEnable()
	{
		PlaygroundController.BossTime += Arrive;
		Obsticle.OnBossHit += Die;
	}

	void OnDisable()
	{
		PlaygroundController.BossTime -= Arrive;
		Obsticle.OnBossHit -= Die;
	}

	void Arrive()
	{
		if (obstacle != null)
			obstacle.SetActive(true);
		transform.SetParent(paralax_holder);
	}

	void Die()
	{
		if (dead)
			return;
		dead = true;
		anim.SetTrigger("Death");
		if (OnDie != null)
			OnDie();
	}
}
