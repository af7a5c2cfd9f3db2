/*
 * Drives the game through Program.Start and Program.Step inside a fresh temporary folder, with
 * console output captured, and checks saved fields, the drawn screen, scene names and printed
 * sound and address lines. Each test begins with Restart, which wipes the engine's object list and
 * SavingSysthem._saving but keeps the folder, so a save file written earlier in the same test is
 * read back. Join and LeftWithSeconds write fields directly to imitate another machine joining or
 * a chosen amount of time left. Tests in the class run one after another because the engine's
 * state is static.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class, so the tests run one at a time over the engine's static state.
public class GameTests : IDisposable {
	/// <summary>
	/// Collects everything the game prints (sound names, opened addresses and logged messages) so
	/// tests can search it.
	/// </summary>
	readonly StringWriter _output = new StringWriter ();
	readonly string _folder = Directory.CreateTempSubdirectory ().FullName;

	public GameTests () {
		// The temporary folder becomes the current directory, which makes Application.dataPath
		// point at it, so save files and screenshots land there.
		Directory.SetCurrentDirectory (_folder);
		Console.SetOut (_output);
	}

	public void Dispose () {
		// The current directory is moved off the folder before the folder is deleted along with
		// its save file and screenshots.
		Directory.SetCurrentDirectory (Path.GetTempPath ());
		Directory.Delete (_folder, true);
	}

	/// <summary>
	/// Both properties read the single object named SavingSysthem, which the Menu builder creates,
	/// and go through GameObject.Find, so they see only an active object.
	/// </summary>
	static SavingSysthem Saving => GameObject.Find ("SavingSysthem").GetComponent<SavingSysthem> ();
	static TimerGame Timer => GameObject.Find ("SavingSysthem").GetComponent<TimerGame> ();
	static string Screen => Engine.Draw ();

	// A new run of the game in the same folder.
	static void Restart () {
		// Clearing the list also drops objects kept by DontDestroyOnLoad, which a scene load alone
		// would leave in place.
		Engine.Objects.Clear ();
		SavingSysthem._saving = null;
		Program.Start ();
	}

	// Another machine joins, bringing the count to the given number.
	static void Join (int count) {
		// The different machine name is what allows the press to count again;
		// JoiningCountsAMachineOnce shows that a second press from the same machine leaves the
		// count unchanged.
		Saving._compteurPalier = count - 1;
		Saving._computerName = "another machine";
		Program.Step ("StartGame");
	}

	static void LeftWithSeconds (double seconds) {
		// Sets the deadline to now plus the given seconds, so a negative value means it has
		// already passed. The extra half second keeps the whole seconds steady while frames run:
		// 600.5 seconds still shows as 00:10:00.
		Timer._deltaDateTimeReference = DateTime.UtcNow.AddSeconds (seconds);
	}

	/// <summary>
	/// Joins the matching screen lines with spaces in object order; "_bras" matches both arm
	/// objects and gives "_bras _brass".
	/// </summary>
	static string Shown (string prefix) {
		return string.Join (" ", Screen.Split ('\n').Where (line => line.StartsWith (prefix)));
	}

	[Fact]
	public void SavedStateCarriesOnAfterARestart () {
		Restart ();
		Assert.Equal (0, Saving._compteurPalier);
		Assert.InRange (Saving._dateTimeGameStarted, DateTime.UtcNow.AddMinutes (-1), DateTime.UtcNow);
		Program.Step ("StartGame");
		DateTime start = Saving._dateTimeGameStarted, deadline = Saving._deltaTimeReference;
		// Quit runs OnApplicationQuit on every behaviour before the second Restart builds the
		// scene again from the saved file.
		Application.Quit ();
		Restart ();
		Assert.Equal (Environment.MachineName, Saving._computerName);
		Assert.Equal (1, Saving._compteurPalier);
		Assert.True (Saving._palierActive1);
		Assert.Equal (start, Timer._dateAtTheStartOfTheGame);
		Assert.Equal (deadline, Timer._deltaDateTimeReference);
	}

	[Fact]
	public void CountdownShowsTimeCountAndClosingWalls () {
		Restart ();
		LeftWithSeconds (600.5);
		Program.Step ("");
		Program.Step ("");
		Assert.Contains ("Timer \"00:10:00.", Screen);
		Assert.Contains ("Palier \"Summoners  0 / 3\"", Screen);
		Assert.Contains ("WallLeft (-590, 55)\nWallRight (590, 55)", Screen);
		LeftWithSeconds (3750.5);
		Program.Step ("");
		Program.Step ("");
		Assert.Contains ("WallLeft (-750, 55)\nWallRight (750, 55)", Screen);
	}

	[Fact]
	public void JoiningCountsAMachineOnce () {
		Restart ();
		Program.Step ("StartGame");
		Assert.Equal ("Share", Engine.Scene);
		Assert.Contains ("Palier \"Summoners  1 / 3\"", Screen);
		// The screenshot file name is expected to end with the current count of 1.
		Assert.Single (Directory.GetFiles (_folder, "Screenshot_*1.png"));
		Assert.Contains ("sound _pushButton", _output.ToString ());
		Program.Step ("StartGame");
		Assert.Equal (1, Saving._compteurPalier);
		Assert.Contains ("you can't play anymore", _output.ToString ());
		Assert.Equal ("Share", Engine.Scene);
	}

	[Fact]
	public void EachStageSetsItsDeadlineOnce () {
		Restart ();
		DateTime start = Timer._dateAtTheStartOfTheGame;
		// A new game starts with a deadline five minutes after the start time; counts of 3, 15 and
		// 40 move it to 120, 440 and 1000 minutes.
		Assert.Equal (start.AddMinutes (5), Timer._deltaDateTimeReference);
		foreach ((int count, int minutes) in new [] { (3, 120), (15, 440), (40, 1000) }) {
			Join (count);
			Assert.Equal (start.AddMinutes (minutes), Timer._deltaDateTimeReference);
			Assert.Equal (start.AddMinutes (minutes), Saving._deltaTimeReference);
		}
		// Moving the start time and then running a step checks that the deadline already set for
		// this stage is not recomputed.
		Timer._dateAtTheStartOfTheGame = DateTime.UtcNow;
		Program.Step ("");
		Assert.Equal (start.AddMinutes (1000), Timer._deltaDateTimeReference);
	}

	[Fact]
	public void PassedDeadlineIsGameOverWithOneDeathSound () {
		Restart ();
		LeftWithSeconds (-1);
		Program.Step ("");
		// Several frames run past the deadline, yet only one death sound may be printed.
		Program.Step ("");
		Assert.Equal ("GameOver", Engine.Scene);
		Assert.Single (Regex.Matches (_output.ToString (), "sound _deathGameOver"));
	}

	[Fact]
	public void NinetyJoinsWinEvenPastTheDeadline () {
		Restart ();
		LeftWithSeconds (-1);
		Join (90);
		Assert.Equal ("Win", Engine.Scene);
		Assert.Contains ("sound _winSound", _output.ToString ());
	}

	[Fact]
	public void ReachingAStageOnShareEvolvesOnce () {
		Restart ();
		Join (3);
		Program.Step ("");
		Assert.Single (Regex.Matches (_output.ToString (), "sound _evolveSound"));
	}

	[Fact]
	public void AJoinedMachineReturnsToShare () {
		Restart ();
		// With this machine's own name already saved, the next step is expected to move from Menu
		// to Share.
		Saving._computerName = Environment.MachineName;
		Program.Step ("");
		Assert.Equal ("Share", Engine.Scene);
	}

	[Fact]
	public void ShareToTwitterOpensTheTweet () {
		Restart ();
		Program.Step ("ShareToTwitter");
		// The count in the tweet is 0, and the time left may be 4 or 5 minutes because a fresh
		// game's deadline is five minutes away.
		Assert.Matches (@"open http://twitter\.com/intent/tweet\?text=Clock\+is\+ticking!\+Join\+the\+0\+summoners\+who\+have\+begun\+the\+invocation\+for\+00:0[45]:\d\d\.\d+\.\+%23ID001\+%23\w+\+%23GGJ16&lang=en\n", _output.ToString ());
		Assert.Contains ("sound _TwitterButton", _output.ToString ());
	}

	[Fact]
	public void GoToTwitterOpensTheHashtag () {
		Restart ();
		Program.Step ("GoToTwitter");
		Assert.Matches (@"open https://twitter\.com/hashtag/\w+\?src=hash", _output.ToString ());
		Assert.Contains ("sound _TwitterButton", _output.ToString ());
	}

	[Fact]
	public void GoToGlobalOpensTheJamPageAndStaysOnCredits () {
		Restart ();
		Program.Step ("StartGame");
		Program.Step ("GoToGlobal");
		Program.Step ("");
		Assert.Matches (@"open http://globalgamejam\.org/2016/games/", _output.ToString ());
		Assert.Equal ("Credits", Engine.Scene);
		Assert.Contains ("sound _teamButton", _output.ToString ());
	}

	[Fact]
	public void GoToSharingFindsShareCanvasAgain () {
		Restart ();
		Program.Step ("StartGame");
		Program.Step ("GoToGlobal");
		Program.Step ("GoTOSharing");
		Assert.Equal ("Share", Engine.Scene);
		Assert.Contains ("Palier \"Summoners  1 / 3\"", Screen);
	}

	[Fact]
	public void CloseApplicationQuitsAndSaves () {
		Restart ();
		Program.Step ("StartGame");
		Program.Step ("CloseApplication");
		Assert.True (Engine.Closed);
		Restart ();
		Assert.Equal (1, Saving._compteurPalier);
	}

	[Fact]
	public void PetMoodFollowsTheWalls () {
		Restart ();
		foreach ((double seconds, string mood) in new [] { (3750.5, "Happy1"), (300.5, "Iddle1"), (60.5, "Sad1") }) {
			LeftWithSeconds (seconds);
			Program.Step ("");
			Assert.Contains ("Pet [" + mood + "]", Screen);
		}
	}

	[Fact]
	public void RunesWallsAndArmsFollowTheStage () {
		Restart ();
		Assert.Equal ("_G_rune1 <> _G_rune2 <> _G_rune3 <> _G_rune4 <> _G_mur1 <_mur1> _G_mur2 <_mur11>", Shown ("_G_"));
		Assert.Equal ("_bras _brass", Shown ("_bras"));
		Saving._compteurPalier = 15;
		// Calling Frame directly runs only the Awake, Start and Update calls; a pending load is
		// handled at the start of a frame, so a load requested during this frame stays pending and
		// the current objects stay on screen.
		Engine.Frame ();
		Assert.Equal ("_G_rune1 <_rune1> _G_rune2 <_rune2> _G_rune3 <> _G_rune4 <> _G_mur1 <_mur3> _G_mur2 <_mur33>", Shown ("_G_"));
		Assert.Equal ("_bras3 _bras4", Shown ("_bras"));
		Saving._compteurPalier = 40;
		Engine.Frame ();
		Saving._compteurPalier = 90;
		Engine.Frame ();
		Assert.Equal ("_G_rune1 <_rune1> _G_rune2 <_rune2> _G_rune3 <_rune3> _G_rune4 <_rune4> _G_mur1 <_mur4> _G_mur2 <_mur44>", Shown ("_G_"));
		Assert.Equal ("_bras5 _bras6", Shown ("_bras"));
	}

	[Fact]
	public void StageBandsChangeAtTheirThresholds () {
		Restart ();
		LeftWithSeconds (7200);
		foreach ((int count, string tag, string goal, string clip) in new [] {
			(2, "ID001", "2 / 3", "Happy1"), (3, "ID002", "3 / 15", "Happy2"), (14, "ID002", "14 / 15", "Happy2"),
			(15, "ID003", "15 / 40", "Happy3"), (39, "ID003", "39 / 40", "Happy3"), (40, "ID004", "40 / 90", "Happy4"),
			(89, "ID004", "89 / 90", "Happy4"), (90, "ID004", "89 / 90", "Happy4") }) {
			Saving._compteurPalier = count;
			// Frame is called instead of Step, so a scene load requested on reaching 90 stays
			// pending and Buttons, Palier and Pet can still be read.
			Engine.Frame ();
			Assert.Equal (tag, GameObject.Find ("Buttons").GetComponent<MenuScript> ()._namePet);
			Assert.Contains ("Palier \"Summoners  " + goal + "\"", Screen);
			Assert.Contains ("Pet [" + clip + "]", Screen);
		}
	}

	[Fact]
	public void SaveWritesWhatLoadReads () {
		Restart ();
		SavingSysthem saving = Saving;
		saving._computerName = "another machine";
		saving._compteurPalier = 41;
		saving._palierActive3 = true;
		saving._deltaTimeReference = DateTime.UtcNow.AddHours (3);
		saving.Save ();
		SavingSysthem copy = new GameObject ("copy").AddComponent<SavingSysthem> ();
		copy._savingPath = saving._savingPath;
		copy.Load ();
		// Every public instance field is compared, so a public field that Save does not write and
		// Load does not read makes this test fail.
		foreach (FieldInfo field in typeof (SavingSysthem).GetFields (BindingFlags.Public | BindingFlags.Instance))
			Assert.Equal (field.GetValue (saving), field.GetValue (copy));
	}

	[Fact]
	public void ASecondSavingSysthemDestroysItself () {
		Restart ();
		SavingSysthem first = Saving;
		// Loading Menu again runs its builder, which creates a second SavingSysthem object; the
		// assertions expect only the first one to remain.
		SceneManager.LoadScene ("Menu");
		Program.Step ("");
		Assert.Single (Engine.Objects, o => o.name == "SavingSysthem");
		Assert.Same (first, Saving);
		Assert.Equal ("Menu", Engine.Scene);
	}
}
