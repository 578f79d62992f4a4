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
		Base.getAds = false;
		MapData0.ClearCoin = 30;
		MapData0.SecToNewCar = 5;
		MapData0.Touch_Type = false;
		Everyplay.recording = Everyplay.recorded = false;
		Everyplay.metadata.Clear ();
		Advertisement.result = ShowResult.Skipped;
		Engine.touches.Clear ();
		Scenes.Register ();
	}

	public void Dispose () {
		Directory.Delete (Application.persistentDataPath, true);
	}

	protected static string Do (string command) {
		return Program.Do (command);
	}

	protected static void Open (string scene) {
		Engine.Load (scene);
		Engine.Frame ();
	}

	// Plays frames until the condition holds, failing after the given seconds of game time.
	protected static void Until (Func<bool> done, float seconds = 30) {
		float end = Engine.time + seconds;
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

	protected static GameObject[] Tagged (string tag) {
		return GameObject.FindGameObjectsWithTag (tag);
	}
}
