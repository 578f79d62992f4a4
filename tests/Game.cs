using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts with fresh saved data and the defaults the game ships with, then plays through the start.
public abstract class GameTest : IDisposable {
	protected GameTest () {
		Application.persistentDataPath = Directory.CreateTempSubdirectory ().FullName;
		Base.isMusic = Base.isAudio = true;
		Base.HighScore = 0;
		Base.getAds = Base.Game_Run = false;
		MapData0.ClearCoin = 30;
		MapData0.SecToNewCar = 5;
		MapData0.Touch_Type = false;
		Everyplay.recording = Everyplay.recorded = false;
		Everyplay.metadata.Clear ();
		Advertisement.result = ShowResult.Skipped;
		Engine.touches.Clear ();
		UnityEngine.Random.source = new System.Random (7);
		Engine.time = 0;
		Scenes.Register ();
	}

	public void Dispose () {
		Directory.Delete (Application.persistentDataPath, true);
	}

	protected static string Do (string command) {
		return Program.Do (command);
	}

	protected static void Open (string scene) {
		Program.Play (scene);
	}

	// Plays frames until the condition holds, failing after the given seconds of game time.
	protected static void Until (Func<bool> done, float seconds = 30) {
		double end = Engine.time + seconds;
		while (!done ()) {
			Assert.True (Engine.time < end, "timed out");
			Engine.Frame ();
		}
	}

	// From the title screen into a round, until the Go banner has gone and play runs.
	protected static void Round () {
		Open ("logo");
		Do ("click img_Start");
		Until (() => Base.Game_Run);
	}

	// Down the centre column to row 31, then left along it to the first coin, at 31:2.
	protected static void DriveToFirstCoin () {
		Until (() => Base.Player.transform.position.z < -44.6f);
		Do ("swipe -200 0");
		Until (() => Base.Score > 0);
	}

	protected static GameControl Game () {
		return GameObject.Find ("GameControl").GetComponent<GameControl> ();
	}

	protected static Player_Control Player () {
		return Base.Player.GetComponent<Player_Control> ();
	}

	protected static GameObject[] Tagged (string tag) {
		return GameObject.FindGameObjectsWithTag (tag);
	}
}
