/*
 * Drives the score panel after a round. Each test reaches the panel through ToScore, presses one
 * of its buttons (share, restart, home or ad), then checks the button's scale animation, a fresh
 * round, the title scene, the Everyplay recording and upload text, or the gift vehicles the ad
 * grants. MapData0 values are set before Round or Open, so the spawn delay and coin target apply
 * to the round being started.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AfterRoundTests : GameTest {
	// The quickest way to the score panel: with ClearCoin 0 the finish vehicle waits at the birth tile.
	static void ToScore () {
		MapData0.ClearCoin = 0;
		// SecToNewCar 1000 keeps enemy cars from spawning in this short run, and the 15 given to
		// Until sets a longer limit for the panel to appear.
		MapData0.SecToNewCar = 1000;
		Round ();
		Until (() => GameObject.Find ("img_GameoverRestart") != null, 15);
	}

	[Fact]
	public void ButtonGrowsWhilePressedAndShrinksBack () {
		ToScore ();
		Transform button = GameObject.Find ("img_GameShare").transform;
		Do ("click img_GameShare");
		Do ("wait 0.45");
		// 0.45 into the press the button must be between 1.4 and 1.5 times its size, and 0.2 later
		// it must be back at 1 to three decimal places.
		Assert.InRange (button.localScale.x, 1.4f, 1.5f);
		Do ("wait 0.2");
		Assert.Equal (1, button.localScale.x, 3);
	}

	[Fact]
	public void RestartStartsAFreshRoundWithNothingLeftOver () {
		ToScore ();
		GameObject[] old = Tagged ("fpoint").Concat (Tagged ("Player")).Concat (Tagged ("car")).Concat (Tagged ("gift")).Concat (Tagged ("gift_car")).ToArray ();
		Do ("click img_GameoverRestart");
		// Every object held from the old round must compare equal to null after the restart click,
		// so nothing carries over.
		Assert.True (old.All (go => go == null));
		// 33 * 33 tiles means the whole grid is rebuilt.
		Assert.Equal (33 * 33, Tagged ("fpoint").Length);
		Assert.Empty (Tagged ("Player").Concat (Tagged ("car")).Concat (Tagged ("gift")).Concat (Tagged ("gift_car")).Concat (Tagged ("boom")));
		Assert.False (Base.Game_Over);
		Assert.Equal (0, Base.Play_Time);
		Until (() => Base.Game_Run);
		Assert.Equal (0, Base.Score);
		Assert.Equal (3, Base.Player_HP);
		Assert.Contains ("img_HP1, img_HP2, img_HP3", Do ("show"));
	}

	[Fact]
	public void HomeLoadsTheTitleScreen () {
		ToScore ();
		Do ("click img_GameoverHome");
		Assert.Equal ("logo", Engine.scene);
		Assert.NotNull (GameObject.Find ("Logo"));
	}

	[Fact]
	public void RecordingRunsFromGoToTheScoreAndShareUploadsItWithLevelAndScore () {
		MapData0.ClearCoin = 0;
		MapData0.SecToNewCar = 1000;
		Open ("logo");
		Do ("click img_Start");
		Until (() => Base.Player != null);
		// Recording is off while the player exists but the round is not yet running, and it turns
		// on only once Game_Run is set.
		Assert.False (Everyplay.recording);
		Until (() => Base.Game_Run);
		Assert.True (Everyplay.recording);
		Until (() => GameObject.Find ("img_GameShare") != null, 15);
		Assert.False (Everyplay.recording);
		Do ("click img_GameShare");
		Assert.Equal (0, Everyplay.metadata ["level"]);
		Assert.Equal (Game ().txtShowAll.text, Everyplay.metadata ["score"].ToString ());
		Assert.Matches ("^Upload [0-9]+ completed.$", Game ().txtUpload.text);
		Do ("wait 2.1");
		Assert.Equal ("Not uploading", Game ().txtUpload.text);
	}

	[Theory]
	[InlineData (ShowResult.Finished, 3)]
	[InlineData (ShowResult.Skipped, 2)]
	[InlineData (ShowResult.Failed, 2)]
	public void AdRestartsTheRoundWithAnExtraGiftOnlyWhenWatchedToTheEnd (ShowResult result, int gifts) {
		ToScore ();
		Advertisement.result = result;
		Do ("click img_GameAds");
		Until (() => Base.Game_Run);
		// Index 3 is the finish vehicle, so it is left out: a finished ad gives 3 gift vehicles, a
		// skipped or failed one gives 2.
		GameObject[] vehicles = Tagged ("gift_car").Where (g => g.GetComponent<Gift_Control> ().Gift_Index != 3).ToArray ();
		Assert.Equal (gifts, vehicles.Length);
		// The extra gift from a finished ad is one of Gifts[2] to Gifts[6], standing at the x of
		// tile 722.
		if (result == ShowResult.Finished)
			Assert.Contains (vehicles, g => new [] { "Gifts[2]", "Gifts[3]", "Gifts[4]", "Gifts[5]", "Gifts[6]" }.Contains (g.name)
				&& g.transform.position.x == ((GameObject)Base.FPoint [722]).transform.position.x);
		Assert.False (Base.getAds);
	}
}
