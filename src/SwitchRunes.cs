/*
 * Updates the scene art from the summoner count each frame: a rune image for each threshold
 * reached, two wall sprites per stage and one pair of arm objects per stage. The saving object is
 * found by name in Start, which replaces any value set on _savingSystem in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchRunes : MonoBehaviour {

	public Sprite _rune1;
	public Sprite _rune2;
	public Sprite _rune3;
	public Sprite _rune4;

	public GameObject _savingSystem;

	public GameObject _G_rune1;
	public GameObject _G_rune2;
	public GameObject _G_rune3;
	public GameObject _G_rune4;

	public Sprite _mur1;
	public Sprite _mur2;
	public Sprite _mur3;
	public Sprite _mur4;

	public Sprite _mur11;
	public Sprite _mur22;
	public Sprite _mur33;
	public Sprite _mur44;
	
	public GameObject _G_mur1;
	public GameObject _G_mur2;

	public GameObject _bras;
	public GameObject _brass;
	public GameObject _bras1;
	public GameObject _bras2;
	public GameObject _bras3;
	public GameObject _bras4;
	public GameObject _bras5;
	public GameObject _bras6;
	void Start () {
		_savingSystem = GameObject.Find("SavingSysthem");
	}
	
	void Update () {

		// Runes switch at 3, 15, 40 and 90 summoners, and nothing here switches them back, so
		// every earlier rune stays lit as the count grows.
		if (_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier > 2) {_G_rune1.GetComponent<Image>().sprite = _rune1;}
		if(_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier > 14){_G_rune2.GetComponent<Image>().sprite = _rune2;}
		if(_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier > 39){_G_rune3.GetComponent<Image>().sprite = _rune3;}
		if(_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier > 89){_G_rune4.GetComponent<Image>().sprite = _rune4;}

		// Stages are below 3, 3 to 14, 15 to 39 and 40 to 89. Each stage shows its own wall
		// sprites and turns on exactly one arm pair while turning the other three off: _bras and
		// _brass, then 1 and 2, 3 and 4, and 5 and 6. At 90 or more no block runs, so the last
		// look stays.
		if(_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier < 3){
				_G_mur1.GetComponent<Image>().sprite = _mur1;
				_G_mur2.GetComponent<Image>().sprite = _mur11;
				_bras.SetActive(true);
				_brass.SetActive(true);
				_bras1.SetActive(false);
				_bras2.SetActive(false);
				_bras3.SetActive(false);
				_bras4.SetActive(false);
				_bras5.SetActive(false);
				_bras6.SetActive(false);
			}
		if(_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier >= 3 && _savingSystem.GetComponent<SavingSysthem> ()._compteurPalier < 15){
				_G_mur1.GetComponent<Image>().sprite = _mur2;
				_G_mur2.GetComponent<Image>().sprite = _mur22;
				_bras.SetActive(false);
				_brass.SetActive(false);
				_bras1.SetActive(true);
				_bras2.SetActive(true);
				_bras3.SetActive(false);
				_bras4.SetActive(false);
				_bras5.SetActive(false);
				_bras6.SetActive(false);
			}
		if(_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier >= 15 && _savingSystem.GetComponent<SavingSysthem> ()._compteurPalier < 40){
				_G_mur1.GetComponent<Image>().sprite = _mur3;
				_G_mur2.GetComponent<Image>().sprite = _mur33;
				_bras.SetActive(false);
				_brass.SetActive(false);
				_bras1.SetActive(false);
				_bras2.SetActive(false);
				_bras3.SetActive(true);
				_bras4.SetActive(true);
				_bras5.SetActive(false);
				_bras6.SetActive(false);
			}
		if(_savingSystem.GetComponent<SavingSysthem> ()._compteurPalier >= 40 && _savingSystem.GetComponent<SavingSysthem> ()._compteurPalier < 90){
				_G_mur1.GetComponent<Image>().sprite = _mur4;
				_G_mur2.GetComponent<Image>().sprite = _mur44;
				_bras.SetActive(false);
				_brass.SetActive(false);
				_bras1.SetActive(false);
				_bras2.SetActive(false);
				_bras3.SetActive(false);
				_bras4.SetActive(false);
				_bras5.SetActive(true);
				_bras6.SetActive(true);
			}
		}
	}
