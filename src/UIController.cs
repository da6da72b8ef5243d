/*
 * Counts obstacle hits as the score and toggles the win screen. Each close or far hit on an
 * Obsticle adds one point, updates both score texts and raises ScoreUP. ShowWinScreen sets the win
 * screen and balloons to its argument and every playground object to the opposite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour {

	public delegate void Call();
	public static event Call ScoreUP;
	public static UIController Instance;
	void Awake(){
		Instance = this;
	}
	public GameObject Winscreen, Ballons;
	public int Score;

	public SpriteRenderer Fade;
	public Text ScoreTxt, ScoreTxtWin;
	public GameObject[] PlaygroundObjects;
	
	// Use this for initialization
	void Start () {
		ScoreTxt.text = "0";
	}

	protected virtual void OnEnable(){
		Obsticle.ActCloseHit += AddScore;
		Obsticle.ActFarHit += AddScore;
	}

	protected virtual void OnDisable(){
		Obsticle.ActCloseHit -= AddScore;
		Obsticle.ActFarHit -= AddScore;
	}

	void AddScore(){
		Score ++;
		if(ScoreUP != null)
			ScoreUP ();
		// The win text is kept in step now so it is already correct when the win screen appears.
		ScoreTxtWin.text = Score.ToString ();
		ScoreTxt.text = Score.ToString ();
	}

	public void ShowWinScreen(bool param){
		Winscreen.SetActive (param);
		Ballons.SetActive (param);
		ShowPlaygroundGUI (!param);
	}

	void ShowPlaygroundGUI(bool param){
		foreach (var item in PlaygroundObjects) {
			item.SetActive (param);
		}
	}
	// Update is called once per frame
	void Update () {
	}
}
