/*
 * Checks game over at zero HP. The totals count up from 0, a tap skips to the final numbers and
 * shows the four panel buttons, and HighScore is changed and written to data.ini only when it is
 * beaten.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class GameOverTests : GameTest {
	string Saved () {
		return File.ReadAllText (Path.Combine (Application.persistentDataPath, "data.ini"));
	}

	[Fact]
	public void AtZeroHPTheScoreCountsUpATouchSkipsAndTheHighScoreIsSaved () {
		MapData0.SecToNewCar = 1000;
		Round ();
		DriveToFirstCoin ();
		Until (() => GameObject.Find ("img_Gameover") != null, 120);
		Assert.Equal (0, Base.Player_HP);
		Assert.Null (GameObject.Find ("img_HP1"));
		Assert.Equal ("GameOver", Game ().txtGameOver.text);
		Until (() => Base.Game_Over, 3);
		int time = Base.Play_Time;
		Assert.Equal ("0", Game ().txtShowAll.text);
		// One frame steps the shown coin count to 1.
		Engine.Frame ();
		Assert.Equal ("1", Game ().txtShowCoin.text);
		Assert.Null (GameObject.Find ("img_GameoverRestart"));
		Do ("tap");
		Assert.Equal (time, Base.Play_Time);
		Assert.Equal (time.ToString (), Game ().txtShowTime.text);
		// The total is the time plus 100 for the one coin: a time of 57 gives 157.
		Assert.Equal ((time + 100).ToString (), Game ().txtShowAll.text);
		Assert.Contains ("img_GameoverHome, img_GameoverRestart, img_GameShare, img_GameAds", Do ("show"));
		Assert.Equal (time + 100, Base.HighScore);
		Assert.Contains ("HighScore=" + (time + 100), Saved ());
	}

	[Fact]
	public void HighScoreIsKeptWhenNotBeaten () {
		MapData0.SecToNewCar = 1000;
		Base.HighScore = 100000;
		Round ();
		Until (() => Base.Game_Over, 120);
		Until (() => GameObject.Find ("img_GameoverRestart") != null, 5);
		Assert.Equal (Base.Play_Time.ToString (), Game ().txtShowAll.text);
		Assert.Equal (100000, Base.HighScore);
		Assert.Contains ("HighScore=100000", Saved ());
	}
}
