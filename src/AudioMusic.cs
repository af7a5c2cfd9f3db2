/*
 * Plays one-shot sounds by polling the scene name and the summoner count each frame: the death
 * sound on entering GameOver, the evolve sound when the count is exactly 3, 15 or 40 in Share, and
 * the win sound at exactly 90 in Win.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class AudioMusic : MonoBehaviour {


	public AudioSource _deathGameOver;
	public bool _playDeathOnce;
	public AudioSource _pushButton;
	public AudioSource _TwitterButton;
	public AudioSource _teamButton;

	public AudioSource _evolveSound;
	public bool _playedEvolve1;
	public bool _playedEvolve2;
	public bool _playedEvolve3;
	public bool _playedEvolve4;
	public bool _playedEvolve5;
	
	public AudioSource _winSound;

	void Start () {

	}
	
	void Update () {

		Scene scene = SceneManager.GetActiveScene (); 
		if(scene.name == "GameOver" && !_playDeathOnce){
			_deathGameOver.Play();
			_playDeathOnce = true;
		} 
		// SavingSysthem is read from this same GameObject, so both scripts must share it; each
		// _played flag limits its sound to one play, but the flags are kept only in memory and
		// SavingSysthem.Save does not write them.
		if (GetComponent<SavingSysthem> ()._compteurPalier == 3 ) {
						if (!_playedEvolve1) {
								if (scene.name == "Share") {
										_evolveSound.Play ();
										_playedEvolve1 = true;
								}
						}
		}
		if (GetComponent<SavingSysthem> ()._compteurPalier == 15) {
				if(!_playedEvolve2){
						if(scene.name == "Share"){
								_evolveSound.Play ();
								_playedEvolve2 = true;
						}
				}
		}
		if ( GetComponent<SavingSysthem> ()._compteurPalier == 40) {
				if(!_playedEvolve3){
						if(scene.name == "Share"){
								_evolveSound.Play ();
								_playedEvolve3 = true;
						}
				}
		}
		//Win
		if ( GetComponent<SavingSysthem> ()._compteurPalier == 90 ) {
			if(!_playedEvolve5){
				if(scene.name == "Win"){
					_winSound.Play ();
					_playedEvolve5 = true;
				}
			}
		}
	}
}
