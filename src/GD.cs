/*
 * Keeps a static Instance set in Awake, plays two spark effects wherever Obsticle.AskFarHit
 * reports a hit while enabled, and instantiates prefabs looked up by enum in three inspector
 * tables. GetNewMessage picks a random Threat that differs from the last one it returned.
 */
using UnityEngine;

public class GD : MonoBehaviour
{
	public static GD Instance;

	/// <summary>
	/// The last threat GetNewMessage returned, shared by all instances. It starts as fire, the enum
	/// default, so the first call never returns fire.
	/// </summary>
	static Threat prew;

	#region spark
	public ParticleSystem Spark1;
	public ParticleSystem Spark2;

	public Transform Spark1transform;
	public Transform Spark2transform;
	#endregion

	#region Animal heroes
	public enum Animal : int
	{
		giraf,
		racoon,
		hippo
	}

	[System.Serializable]
	public struct Family
	{
		public Animal type;
		public GameObject Object;
	}

	public Family[] AllPersonages;
	#endregion

	#region Power heroes
	public enum Powers : int
	{
		super,
		bat,
		spider,
		iron,
		hulk,
	}

	[System.Serializable]
	public struct Hero
	{
		public Powers type;
		public GameObject Object;
	}

	public Hero[] AllHeroes;

	public Hero[] AllUIHeroes;

	#endregion

	#region Threat
	public enum Threat : int
	{
		fire,
		water,
		spider
	}
	#endregion

	void Awake()
	{
		Instance = this;
	}

	void OnEnable()
	{
		Obsticle.AskFarHit += SparkSet;
	}

	void OnDisable()
	{
		Obsticle.AskFarHit -= SparkSet;
	}

	public void SparkSet(Vector3 pos)
	{
		Spark1transform.position = Spark2transform.position = pos;
		Spark1.Play();
		Spark2.Play();
	}

	/// <summary>
	/// Returns a new copy of the first entry whose type matches, scanning in array order, or null
	/// when none matches. GetHero and GetWinHero do the same over their own tables.
	/// </summary>
	public GameObject GetFamily(Animal type)
	{
		for (int i = 0; i < AllPersonages.Length; i++)
		{
			if (AllPersonages[i].type == type)
			{
				return Instantiate(AllPersonages[i].Object);
			}
		}

		return null;
	}

	public GameObject GetHero(Powers type)
	{
		for (int i = 0; i < AllHeroes.Length; i++)
		{
			if (AllHeroes[i].type == type)
			{
				return Instantiate(AllHeroes[i].Object);
			}
		}

		return null;
	}

	public GameObject GetWinHero(Powers type)
	{
		for (int i = 0; i < AllUIHeroes.Length; i++)
		{
			if (AllUIHeroes[i].type == type)
			{
				return Instantiate(AllUIHeroes[i].Object);
			}
		}

		return null;
	}

	public Threat GetNewMessage()
	{
		Threat t = Utils.GetRandomEnum<Threat>();

		while (t == prew)
		{
			t = Utils.GetRandomEnum<Threat>();
		}

		prew = t;

		return t;
	}
}
