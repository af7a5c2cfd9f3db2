/*
 * Runs the countdown: keeps a deadline, shows it with the summoner count on the Menu and Share
 * canvases, slides the two walls inward over the last fifteen minutes, and switches to Win or
 * GameOver. Each stage's deadline is the game start plus a fixed duration, set once per stage
 * through the palier flags on SavingSysthem, which also receives it for saving.
 * SavingSysthem.Awake fills in the start date and, on a resumed game, the deadline.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class TimerGame : MonoBehaviour {
	DateTime _currentDate;
	public System.DateTime _dateAtTheStartOfTheGame;
	
	TimeSpan TimeAddedForPalier1;
	TimeSpan TimeAddedForPalier2;
	TimeSpan TimeAddedForPalier3;
	TimeSpan TimeAddedForPalier4;
	
	DateTime _DateToPalier1;
	DateTime _DateToPalier2;
	DateTime _DateToPalier3;
	DateTime _DateToPalier4;

	public GameObject _savingSytem;
	
	public DateTime _deltaDateTimeReference;

	public Text _TimerAffichage; //recup variables texts sur le canvas
	public Text _PalierAffichage;

	public GameObject _WallLeft;
	public GameObject _WallRight;
	
	[Range(0,1)]
	public float _positionnerLeft;

	[Range(0,1)]
	public float _positionnerRight;

	public bool _reloadCanvasInfo;

	void Awake () {
		_savingSytem = GameObject.Find("SavingSysthem");
		
		// TimeSpan normalises the minutes, giving 5 minutes, 2 hours, 7 hours 20 minutes and 16
		// hours 40 minutes.
		TimeAddedForPalier1 = new TimeSpan(0,5,0);
		TimeAddedForPalier2 = new TimeSpan(0,120,0);
		TimeAddedForPalier3 = new TimeSpan(0,440,0);
		TimeAddedForPalier4 = new TimeSpan(0,1000,0);
		
		Scene scene = SceneManager.GetActiveScene (); //pour pas recup des var inutiles
		// The canvas texts and walls are looked up here only in Menu and in Update only in Share,
		// and only those two scenes use them below.
		if(scene.name == "Menu"){
			_TimerAffichage = GameObject.Find("Timer").GetComponent<Text>();
			_PalierAffichage = GameObject.Find("Palier").GetComponent<Text>();
			_WallLeft = GameObject.Find("WallLeft");
			_WallRight = GameObject.Find("WallRight");
		}
	}
	// Use this for initialization

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// The win redirect fires only when the count is exactly 90.
		if (GetComponent<SavingSysthem> ()._compteurPalier == 90) {
			Scene sceneWin = SceneManager.GetActiveScene ();//pour pas recup des var inutiles
			if(sceneWin.name != "Win") {
				SceneManager.LoadScene("Win");
			}
		}
		Scene scene = SceneManager.GetActiveScene (); 
		if (scene.name == "Share" && !_reloadCanvasInfo) {
			_TimerAffichage = GameObject.Find("Timer").GetComponent<Text>();
			_PalierAffichage = GameObject.Find("Palier").GetComponent<Text>();
			_WallLeft = GameObject.Find("WallLeft");
			_WallRight = GameObject.Find("WallRight");
			_reloadCanvasInfo = true;
		}
		
		if(scene.name == "Menu" || scene.name == "Share") {
			// At fraction 1 the left wall sits at x -750 and the right wall at 750; at 0 they
			// reach -270 and 270, so the walls close in as time runs out.
			_WallLeft.GetComponent<RectTransform>().anchoredPosition = new Vector3(-480 * _positionnerLeft - 270 ,55, 0);
			_WallRight.GetComponent<RectTransform>().anchoredPosition = new Vector3(480 * _positionnerRight + 270 ,55, 0);
		}
		
		//les calcul pour changer le temps selon les paliers
		
		//le premeir palier
		if (_savingSytem.GetComponent<SavingSysthem> ()._compteurPalier < 3 && !GetComponent<SavingSysthem> ()._palierActive1) {//une fois quil est dépassé il y retourne plus jamais
			// The deadline counts from the game start, not from reaching the stage: a game started
			// at 12:00 that reaches 3 summoners gets 14:00. The flag keeps this from running again
			// each frame and, because it is saved, after a restart too.
			_deltaDateTimeReference=_dateAtTheStartOfTheGame;
			_deltaDateTimeReference= _deltaDateTimeReference.Add(TimeAddedForPalier1);
			
			GetComponent<SavingSysthem> ()._palierActive1 = true;
			GetComponent<SavingSysthem> ()._deltaTimeReference = _deltaDateTimeReference;
		} //deuxieme palier
		if (_savingSytem.GetComponent<SavingSysthem> ()._compteurPalier >= 3 && _savingSytem.GetComponent<SavingSysthem> ()._compteurPalier < 15 && !GetComponent<SavingSysthem> ()._palierActive2) {//une fois quil est dépassé il y retourne plus jamais
			_deltaDateTimeReference=_dateAtTheStartOfTheGame;
			_deltaDateTimeReference= _deltaDateTimeReference.Add(TimeAddedForPalier2);
			
			GetComponent<SavingSysthem> ()._palierActive2 = true;
			GetComponent<SavingSysthem> ()._deltaTimeReference = _deltaDateTimeReference;
		} //troisieme palier
		if (_savingSytem.GetComponent<SavingSysthem> ()._compteurPalier >= 15 && _savingSytem.GetComponent<SavingSysthem> ()._compteurPalier < 40 && !GetComponent<SavingSysthem> ()._palierActive3) {//une fois quil est dépassé il y retourne plus jamais
			_deltaDateTimeReference=_dateAtTheStartOfTheGame;
			_deltaDateTimeReference= _deltaDateTimeReference.Add(TimeAddedForPalier3);
			
			GetComponent<SavingSysthem> ()._palierActive3 = true;
			GetComponent<SavingSysthem> ()._deltaTimeReference = _deltaDateTimeReference;
		} //quatrieme palier 
		if (_savingSytem.GetComponent<SavingSysthem> ()._compteurPalier >= 40 && _savingSytem.GetComponent<SavingSysthem> ()._compteurPalier < 90 && !GetComponent<SavingSysthem> ()._palierActive4) {//une fois quil est dépassé il y retourne plus jamais
			_deltaDateTimeReference=_dateAtTheStartOfTheGame;
			_deltaDateTimeReference= _deltaDateTimeReference.Add(TimeAddedForPalier4);
			
			GetComponent<SavingSysthem> ()._palierActive4 = true;
			GetComponent<SavingSysthem> ()._deltaTimeReference = _deltaDateTimeReference;
		}
		//on implemente les   text a la main
		if(scene.name == "Menu" || scene.name == "Share") {
			// The remaining span goes negative once the deadline passes. The count is shown
			// against the next threshold, so 4 gives "Summoners  4 / 15", and from 90 on the text
			// is left unchanged.
			_TimerAffichage.text = (_deltaDateTimeReference - DateTime.UtcNow).ToString ();
			if(_savingSytem.GetComponent<SavingSysthem>()._compteurPalier <3){ _PalierAffichage.text =  "Summoners  " + _savingSytem.GetComponent<SavingSysthem>()._compteurPalier.ToString () + " / 3" ;}
			if(_savingSytem.GetComponent<SavingSysthem>()._compteurPalier >= 3 && _savingSytem.GetComponent<SavingSysthem>()._compteurPalier < 15){ _PalierAffichage.text =  "Summoners  " + _savingSytem.GetComponent<SavingSysthem>()._compteurPalier.ToString () + " / 15";}
			if(_savingSytem.GetComponent<SavingSysthem>()._compteurPalier >= 15 && _savingSytem.GetComponent<SavingSysthem>()._compteurPalier < 40){ _PalierAffichage.text =  "Summoners  " + _savingSytem.GetComponent<SavingSysthem>()._compteurPalier.ToString () + " / 40";}
			if(_savingSytem.GetComponent<SavingSysthem>()._compteurPalier >= 40 && _savingSytem.GetComponent<SavingSysthem>()._compteurPalier < 90){ _PalierAffichage.text =  "Summoners  " + _savingSytem.GetComponent<SavingSysthem>()._compteurPalier.ToString () + " / 90";}
		}
		//gameOveer
		if (DateTime.Compare (_deltaDateTimeReference,
		                     DateTime.UtcNow) == -1) { 
				// This point is reached only when Compare returns -1, meaning the deadline is
				// past; any scene then goes to GameOver unless the count has reached 90.
				if(SceneManager.GetActiveScene().name != "GameOver"){
						if(_savingSytem.GetComponent<SavingSysthem>()._compteurPalier<90){
						SceneManager.LoadScene("GameOver");
						}
				}
		}
		//on set les wall
		TimeSpan timeLoose = _deltaDateTimeReference - DateTime.UtcNow;
		// Whole minutes, hours included, plus seconds: 1 h 2 min 30 s gives 3750 seconds.
		float _minutesLoose = (long) timeLoose.TotalMinutes * 60;
		float _secondsLoose = timeLoose.Seconds;
		// Up to 900 seconds the fraction falls linearly, so 7 min 30 s left gives 450/900 = 0.5;
		// above 900 it is held at 1. After the deadline the sum and the fraction are negative,
		// because the Range attribute limits only Inspector editing.
		if (_minutesLoose + _secondsLoose <= 900) { 
				_positionnerLeft = (_minutesLoose + _secondsLoose)/900; 
				_positionnerRight = (_minutesLoose + _secondsLoose)/900; 
		} else {_positionnerLeft= 1; 
				_positionnerRight = 1; }
	}
}
