/*
 * Picks the character's animation state every frame from two values on the persistent
 * SavingSysthem object: the wall fraction _positionnerLeft computed by TimerGame and the summoner
 * count _compteurPalier. The fraction chooses the mood (Happy, Iddle or Sad) and the count chooses
 * the stage suffix 1 to 4, so each state name is mood plus stage.
 */
using UnityEngine;

public class AnimatorCharacter : MonoBehaviour {

	private GameObject _savingSystem;
	private Animator _myAnimator;

	/// <summary>
	/// The saving object is looked up by name, so a GameObject called SavingSysthem carrying both
	/// TimerGame and SavingSysthem must exist when this Start runs.
	/// </summary>
	void Start () {
		_myAnimator = GetComponent<Animator> ();
		_savingSystem = GameObject.Find("SavingSysthem");
	}
	
	void Update () {

		// The fraction is seconds left divided by 900 and held at 1 above that, so above 0.35
		// means more than 315 seconds remain, 0.1 to 0.35 means 90 to 315 seconds, and below 0.1
		// means under 90 seconds.
		if (_savingSystem.GetComponent<TimerGame> ()._positionnerLeft > 0.35f) { // 1/3 du temps restant
			// Stage bands are below 3, 3 to 14, 15 to 39 and 40 to 89; at 90 or more no branch
			// plays, so the state last played stays.
			if(_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier < 3){
				_myAnimator.Play("Happy1");
			}
			if(_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier >= 3 && _savingSystem.GetComponent<SavingSysthem> ()._compteurPalier < 15){
				_myAnimator.Play("Happy2");
			}
			if(_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier >= 15 && _savingSystem.GetComponent<SavingSysthem> ()._compteurPalier < 40){
				_myAnimator.Play("Happy3");
			}
			if(_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier >= 40 && _savingSystem.GetComponent<SavingSysthem> ()._compteurPalier < 90){
				_myAnimator.Play("Happy4");
			}
		}
		if (_savingSystem.GetComponent<TimerGame> ()._positionnerLeft <= 0.35f && _savingSystem.GetComponent<TimerGame> ()._positionnerLeft >= 0.1f ) {
			if(_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier < 3 ){
				_myAnimator.Play("Iddle1");
			}
			if(_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier >= 3 && _savingSystem.GetComponent<SavingSysthem> ()._compteurPalier < 15){
				_myAnimator.Play("Iddle2");
			}
			if(_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier >= 15 && _savingSystem.GetComponent<SavingSysthem> ()._compteurPalier < 40){
				_myAnimator.Play("Iddle3");
			}
			if(_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier >= 40 && _savingSystem.GetComponent<SavingSysthem> ()._compteurPalier < 90){
				_myAnimator.Play("Iddle4");
			}
		}
		if (_savingSystem.GetComponent<TimerGame> ()._positionnerLeft < 0.1f ) {
			if(_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier < 3 ){
				_myAnimator.Play("Sad1");
			}
			if(_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier >= 3 && _savingSystem.GetComponent<SavingSysthem> ()._compteurPalier < 15){
				_myAnimator.Play("Sad2");
			}
			if(_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier >= 15 && _savingSystem.GetComponent<SavingSysthem> ()._compteurPalier < 40){
				_myAnimator.Play("Sad3");
			}
			if(_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier >= 40 && _savingSystem.GetComponent<SavingSysthem> ()._compteurPalier < 90){
				_myAnimator.Play("Sad4");
			}
		}
	}
}
