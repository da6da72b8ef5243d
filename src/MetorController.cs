/*
 * Spawns meteors on a timer and places pooled explosions and craters where they crash. Update
 * advances two timers only while counting is allowed: hero Go events resume it, and hero Stop and
 * boss-time events pause it. A spawn is small and shifted sideways unless the big timer has
 * reached its threshold, in which case a full-size meteor drops straight from the spawn point.
 * Crashes from all meteors reach MeteorCrash through the static event subscribed in OnEnable.
 */
using UnityEngine;
using DG.Tweening;
public class MetorController : MonoBehaviour {
	public GameObject[] ExplosionPool;
	public GameObject CraterPrefab;
	public GameObject MeteorPrefab;
	public Transform ParentMeteor;
	public Transform GroundPos;
	public Transform MeteorSpawnPosition;
	/// <summary>
	/// Seconds between spawns. SpawnMeteor sets it to 2, so only the first spawn comes after 1 s.
	/// </summary>
	private float SpawnDistance=1;
	/// <summary>
	/// Seconds of counted time after which the next spawn is big.
	/// </summary>
	private float SpawnBigDistance=5;
	/// <summary>
	/// Next pool slot to reuse; it wraps back to 0.
	/// </summary>
	private int ExplodeIndex;
	private float CurrentDistance;
	private float CurrentBigDistance;
	public Boss LavaBoss;
	private bool CanCount = true;
	void Awake () {

	}

	void Start () {
	}



	void  OnEnable (){
		Metor.Crash +=new Metor.Callback(MeteorCrash);
		PersonageHero.Go += new PersonageHero.Callback (Go);
		PersonageHero.Stop += new PersonageHero.Callback (Stop);
		PlaygroundController.BossTime += new PlaygroundController.CallBack (Stop);
	}
	private void Stop(){
		CanCount = false;
	}
	private void Go(){
		CanCount = true;
	}
	void  OnDisable (){
		Metor.Crash -=new Metor.Callback(MeteorCrash);
		PersonageHero.Go -= Go;
		PersonageHero.Stop -= Stop;
		PlaygroundController.BossTime -= Stop;
	}
	private void SpawnMeteor(){
		GameObject SpawnedMetoer = Instantiate (MeteorPrefab);
		Vector3 pos = MeteorSpawnPosition.position;
		float Scale = 1;
		Metor meteor = SpawnedMetoer.GetComponent<Metor> ();
		SpawnDistance = 2;
		// Both timers gain the same time and the big one is not reset until a big spawn. Spawns
		// fall at 1 s or later, then at least 2 s apart, so the third finds at least 5 s and is
		// big. After that, every third spawn is big.
		if (CurrentBigDistance >=SpawnBigDistance) {
			CurrentBigDistance=0;
			Scale = 1;
		} else {
			// The integer Range(-4,1) gives -4 to 0, so small meteors shift left by up to 4 units
			// or not at all.
			pos.x+=UnityEngine.Random.Range(-4,1);
			Scale = 0.5f;
		}
		SpawnedMetoer.transform.position = pos;
		SpawnedMetoer.transform.parent = ParentMeteor;
		meteor.Init (MeteorSpawnPosition.position.y,GroundPos.position.y,Scale);
		meteor.Fall ();
		AudioController.PlaySound("mt_fly");
	}
	/// <summary>
	/// Explosions come from a fixed pool used in turn. With n entries, crash n+1 moves the first
	/// effect again.
	/// </summary>
	private void MeteorCrash(Transform tra,float scale,bool crater=false){
		ExplosionPool[ExplodeIndex].SetActive (false);
		// Parenting to the meteor's parent instead of the meteor keeps the effect from being
		// destroyed along with the meteor.
		ExplosionPool[ExplodeIndex].transform.parent = tra.parent;
		ExplosionPool[ExplodeIndex].transform.position = tra.position;
		ExplosionPool[ExplodeIndex].transform.localScale = Vector3.one*scale;
		ExplosionPool[ExplodeIndex].SetActive (true);
		ExplodeIndex++;
		if (ExplodeIndex >= ExplosionPool.Length) {
			ExplodeIndex=0;		
		}
		if (crater) {
			GameObject _crater= Instantiate (CraterPrefab);
			// The crater is given the meteor transform and the ground height.
			_crater.GetComponent<Krater> ().Appear (tra, GroundPos.position.y);	
		}
	}
	void Update () {
		if (CanCount) {
			CurrentDistance+=Time.deltaTime;
			CurrentBigDistance+=Time.deltaTime;
			if (CurrentDistance>=SpawnDistance) {
				CurrentDistance=0;
				SpawnMeteor();		
			}		
		}
	}
}
