/*
 * Holds the menu button handlers and a per-frame redirect for machines that have already joined. A
 * machine joins once: StartGame stores its name on SavingSysthem and raises the shared summoner
 * count, and from then on Update sends it to Share while the deadline has not passed. The other
 * handlers open a web page or a tweet draft, switch scenes and play the matching button sound from
 * AudioMusic on the same persistent object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;


public class MenuScript : MonoBehaviour {

	const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
	const string TWEET_LANGUAGE = "en";

	public string _namePet = "ID001";
	
	private GameObject _savingSysthem;
	// Use this for initialization
	void Start ()
	{
		_savingSysthem = GameObject.Find("SavingSysthem");
	}
	void Update(){
		// A joined machine is kept on Share unless it is already on Share, Win or Credits; Compare
		// not returning -1 means the saved deadline is now or later, so once it has passed,
		// TimerGame's game-over redirect applies instead.
		if (_savingSysthem.GetComponent<SavingSysthem> ()._computerName == System.Environment.MachineName ) {//nom du joueur deja deffini
						if (SceneManager.GetActiveScene ().name != "Share") {//pas deja dans l'écran de partage
								if (DateTime.Compare (_savingSysthem.GetComponent<SavingSysthem> ()._deltaTimeReference,
			                 DateTime.UtcNow) != -1) {
										if (SceneManager.GetActiveScene ().name != "Win") {
												if (SceneManager.GetActiveScene ().name != "Credits") {
														SceneManager.LoadScene ("Share");
												}
										}
								}
						}
				}
		// The pet tag follows the same stage bands; from 90 on it stays at the last stage's tag.
		if(_savingSysthem.GetComponent<SavingSysthem> ()._compteurPalier < 3){_namePet = "ID001";}
		if(_savingSysthem.GetComponent<SavingSysthem> ()._compteurPalier >=3 && _savingSysthem.GetComponent<SavingSysthem> ()._compteurPalier < 15){_namePet = "ID002";}
		if(_savingSysthem.GetComponent<SavingSysthem> ()._compteurPalier >=15 && _savingSysthem.GetComponent<SavingSysthem> ()._compteurPalier < 40){_namePet = "ID003";}
		if(_savingSysthem.GetComponent<SavingSysthem> ()._compteurPalier >=40){_namePet = "ID004";}

		}
	public void StartGame()
	{
				// Only the first press on a machine counts: the count rises by one and the
				// screenshot name carries it, so the fourth summoner writes
				// Screenshot_ComeTogetherTheGame4.png. Scene loading happens on the next frame, so
				// the sound below still plays.
				if (_savingSysthem.GetComponent<SavingSysthem> ()._computerName != System.Environment.MachineName) {//nom du joueur n'est pas entré
						_savingSysthem.GetComponent<SavingSysthem> ()._computerName = System.Environment.MachineName;//on met le nom du pc dans une variable
						_savingSysthem.GetComponent<SavingSysthem> ()._compteurPalier++;//compteur de compte
						Application.CaptureScreenshot("Screenshot_ComeTogetherTheGame" + _savingSysthem.GetComponent<SavingSysthem> ()._compteurPalier + ".png");
						SceneManager.LoadScene("Share");
						_savingSysthem.GetComponent<AudioMusic>()._pushButton.Play();
				} else {
						Debug.Log ("you can't play anymore");
						SceneManager.LoadScene ("Share");}
	}
	public void GoToGlobal()
	{
		Application.OpenURL("http://globalgamejam.org/2016/games/come-together");
		SceneManager.LoadScene("Credits");
		_savingSysthem.GetComponent<AudioMusic>()._teamButton.Play();

	}
	public void GoToTwitter()
	{
		Application.OpenURL("https://twitter.com/hashtag/ComeTogetherTheGame?src=hash&lang=en");
		_savingSysthem.GetComponent<AudioMusic>()._TwitterButton.Play();
	}
	
	public void CloseApplication()
	{
		Application.Quit();
	}
	
	public void ShareToTwitter(string testToDisplay)
	{
		// The fixed text pieces are URL-escaped, but the count and the remaining TimeSpan are
		// appended as they are, the span in its default TimeSpan text; _namePet comes from the
		// stage bands set in Update.
		Application.OpenURL(TWITTER_ADDRESS + "?text=" + WWW.EscapeURL("Clock is ticking! Join the ") + _savingSysthem.GetComponent<SavingSysthem>()._compteurPalier + WWW.EscapeURL(" summoners who have begun the invocation for ")  + (_savingSysthem.GetComponent<TimerGame>()._deltaDateTimeReference - DateTime.UtcNow) + WWW.EscapeURL(". #") + _namePet + WWW.EscapeURL(" #ComeTogetherTheGame #GGJ16") + "&lang=" + WWW.EscapeURL(TWEET_LANGUAGE));
		_savingSysthem.GetComponent<AudioMusic>()._TwitterButton.Play();
	}
	
	public void GoTOSharing()
	{
		// Clearing _reloadCanvasInfo makes TimerGame.Update look up Timer, Palier and the walls
		// again once Share is loaded.
		_savingSysthem.GetComponent<TimerGame> ()._reloadCanvasInfo = false;
		SceneManager.LoadScene ("Share");
		_savingSysthem.GetComponent<TimerGame> ()._reloadCanvasInfo = false;
	}
}
