// The host's part that Unity's scenes and player would do: builds each scene's objects in code,
// runs frames and relays typed button presses to the active scene's MenuScript.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
	static readonly MethodInfo [] _buttons = typeof (MenuScript).GetMethods (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);

	static void Main () {
		Start ();
		string line;
		while (!Engine.Closed && (line = Console.ReadLine ()) != null)
			Step (line);
		if (!Engine.Closed)
			Application.Quit ();
	}

	public static void Start () {
		Engine.Scenes ["Menu"] = () => {
			GameObject saving = new GameObject ("SavingSysthem");
			saving.AddComponent<SavingSysthem> ()._savingPath = "/SavingSysthem.dat";
			saving.AddComponent<TimerGame> ();
			Inspector (saving.AddComponent<AudioMusic> ());
			Canvas ();
		};
		Engine.Scenes ["Share"] = Canvas;
		foreach (string scene in new [] { "GameOver", "Win", "Credits" })
			Engine.Scenes [scene] = () => new GameObject ("Buttons").AddComponent<MenuScript> ();
		SceneManager.LoadScene ("Menu");
		Step ("");
	}

	/// <summary>
	/// A button name presses it, an empty line lets time pass; then frames run until no load is
	/// pending and the screen is drawn.
	/// </summary>
	public static void Step (string line) {
		MethodInfo button = _buttons.FirstOrDefault (b => b.Name == line);
		if (button != null) {
			MenuScript menu = Engine.Objects.Select (o => o.GetComponent<MenuScript> ()).First (m => m != null);
			button.Invoke (menu, BindingFlags.DoNotWrapExceptions, null, new object [button.GetParameters ().Length], null);
		} else if (line != "")
			Console.WriteLine ("buttons: " + string.Join (", ", _buttons.Select (b => b.Name)));
		do
			Engine.Frame ();
		while (Engine.Loading);
		Console.Write (Engine.Draw ());
	}

	static void Canvas () {
		new GameObject ("Timer").AddComponent<Text> ();
		new GameObject ("Palier").AddComponent<Text> ();
		new GameObject ("WallLeft").AddComponent<RectTransform> ();
		new GameObject ("WallRight").AddComponent<RectTransform> ();
		new GameObject ("Buttons").AddComponent<MenuScript> ();
		GameObject pet = new GameObject ("Pet");
		pet.AddComponent<Animator> ();
		pet.AddComponent<AnimatorCharacter> ();
		Inspector (new GameObject ("SwitchRunes").AddComponent<SwitchRunes> ());
	}

	// Sets a script's inspector fields: sounds as persistent objects, blank sprites, rune and wall
	// images and arms, each named after its field.
	static void Inspector (MonoBehaviour script) {
		foreach (FieldInfo field in script.GetType ().GetFields ()) {
			if (field.FieldType == typeof (AudioSource)) {
				GameObject sound = new GameObject (field.Name);
				UnityEngine.Object.DontDestroyOnLoad (sound);
				field.SetValue (script, sound.AddComponent<AudioSource> ());
			} else if (field.FieldType == typeof (Sprite))
				field.SetValue (script, new Sprite { name = field.Name });
			else if (field.Name.StartsWith ("_G_")) {
				GameObject image = new GameObject (field.Name);
				image.AddComponent<Image> ();
				field.SetValue (script, image);
			} else if (field.Name.StartsWith ("_bras"))
				field.SetValue (script, new GameObject (field.Name));
		}
	}
}
