/*
 * Keeps the persistent game state in one object that survives scene loads and writes it to a
 * binary file under the application data folder. The first instance loads the file in Awake, then
 * either starts a new game clock or hands the saved start date and deadline to the TimerGame on
 * the same object; any later copy destroys itself. Save runs on application quit, and Load and
 * Save must handle the same fields in the same order.
 */
using UnityEngine;
using System.IO;

public class SavingSysthem : MonoBehaviour {
	public static SavingSysthem _saving;//me permet de stocker une seule instance de ce script

	public string _savingPath;//chemin de sauvegarde
	//Vars sauvegardés en local sur le PC : 
	public string _computerName;
	public int _compteurPalier;
	public bool _gameStarted;
	public System.DateTime _dateTimeGameStarted;
	
	public bool _palierActive1;
	public bool _palierActive2;
	public bool _palierActive3;
	public bool _palierActive4;

	public System.DateTime _deltaTimeReference;

	void Awake () {
		// A scene that brings its own copy of this object creates a second instance, and that
		// instance finds _saving already set to the first one.
		if (_saving == null) {//permet de savoir si une instance existe deja
			DontDestroyOnLoad(gameObject);//detruit par defaut
			_saving = this;//l'instance du script(variable static) est donc le jeu actuellement dans lequel on joue
			Load();
			// With no save file, _gameStarted is false, so the game starts now and TimerGame
			// derives the deadline from that time. On a resumed game, the loaded palier flags for
			// stages already reached are true, so TimerGame keeps the restored deadline instead of
			// recomputing it.
			if (!_gameStarted) {
				_gameStarted = true;
				GetComponent<TimerGame> ()._dateAtTheStartOfTheGame = System.DateTime.UtcNow;
				_dateTimeGameStarted = System.DateTime.UtcNow;
			} else {
				GetComponent<TimerGame> ()._dateAtTheStartOfTheGame = _dateTimeGameStarted;
				GetComponent<TimerGame> ()._deltaDateTimeReference = _deltaTimeReference;
			}
		}else if (_saving != this) {
			Destroy(gameObject);
		}
	}
	public void Load(){
		// _savingPath is appended to Application.dataPath with no separator added. The layout is a
		// length-prefixed string, an Int32, a bool, a DateTime.ToBinary Int64, four bools and
		// another Int64; a shorter file makes the reader throw EndOfStreamException.
		if(File.Exists(Application.dataPath + _savingPath)){

			FileStream file = File.Open (Application.dataPath + _savingPath, FileMode.Open);
			BinaryReader reader = new BinaryReader(file);
			PlayerData data = new PlayerData();
			data.computerName = reader.ReadString();
			data.compteurPalier = reader.ReadInt32();
			data.gameStarted = reader.ReadBoolean();
			data.dateTimeGameStarted = System.DateTime.FromBinary(reader.ReadInt64());
			data.palierActive1 = reader.ReadBoolean();
			data.palierActive2 = reader.ReadBoolean();
			data.palierActive3 = reader.ReadBoolean();
			data.palierActive4 = reader.ReadBoolean();
			data.deltaTimeReference = System.DateTime.FromBinary(reader.ReadInt64());
			file.Close();
			
			_computerName = data.computerName;
			_compteurPalier = data.compteurPalier;
			_gameStarted = data.gameStarted;
			_dateTimeGameStarted = data.dateTimeGameStarted;		
			_palierActive1 = data.palierActive1;
			_palierActive2 = data.palierActive2;
			_palierActive3 = data.palierActive3;
			_palierActive4 = data.palierActive4;	
			_deltaTimeReference = data.deltaTimeReference;
		}
	}
	void Update(){

		}
	void OnApplicationQuit ()
	{
		Save ();
	}
	public void Save(){
		//systeme de sauvegarde
		FileStream file = File.Create (Application.dataPath + _savingPath);
		BinaryWriter writer = new BinaryWriter (file);
		PlayerData data = new PlayerData ();
		//enregistrement dans les variables
		data.computerName = _computerName ;
		data.compteurPalier = _compteurPalier ;
		data.gameStarted = _gameStarted;
		data.dateTimeGameStarted = _dateTimeGameStarted;
		data.palierActive1 = _palierActive1;
		data.palierActive2 = _palierActive2;
		data.palierActive3 = _palierActive3;
		data.palierActive4 = _palierActive4;	
		data.deltaTimeReference = _deltaTimeReference;
		// A null name is written as an empty string, so after a reload _computerName is empty
		// rather than null.
		writer.Write (data.computerName ?? "");
		writer.Write (data.compteurPalier);
		writer.Write (data.gameStarted);
		writer.Write (data.dateTimeGameStarted.ToBinary ());
		writer.Write (data.palierActive1);
		writer.Write (data.palierActive2);
		writer.Write (data.palierActive3);
		writer.Write (data.palierActive4);
		writer.Write (data.deltaTimeReference.ToBinary ());
		writer.Flush ();
		file.Close ();
	}
	[System.Serializable]
	class PlayerData {
		//variables actuelle du jeu
		public string computerName;
		public int compteurPalier;
		//timer reset
		public bool gameStarted;
		public System.DateTime dateTimeGameStarted;
		//kes autres systhems
		public bool palierActive1;
		public bool palierActive2;
		public bool palierActive3;
		public bool palierActive4;
		//ce qu'il reste à attendre pour la sauvegarde
		public System.DateTime deltaTimeReference;



	}
}
