/*
 * Checks crashes of the player and enemy cars. A crash, from the wall or forced with setBoom, sets
 * isBoom for 3 of Play_Time. The vehicle then lands on a tile of mapData 1 and stays isStop for a
 * short while before driving on. HP drops by one per crash, except when the crash follows the last
 * one within UD_Time. TileUnder turns a world position into the tile named row:column and asserts
 * that the vehicle sits on that tile's centre.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CrashTests : GameTest {
	static FPoint TileUnder (Transform t) {
		// Tiles are 1.5 apart, with rows running toward negative z: position (3, 0, -4.5) gives
		// row 3 and column 2, so the name "3:2".
		GameObject tile = GameObject.Find (Mathf.RoundToInt (-t.position.z / 1.5f) + ":" + Mathf.RoundToInt (t.position.x / 1.5f));
		Assert.Equal (tile.transform.position.x, t.position.x, 3);
		Assert.Equal (tile.transform.position.z, t.position.z, 3);
		return tile.GetComponent<FPoint> ();
	}

	[Fact]
	public void PlayerHittingTheWallTumblesThenLandsOnTheNearestFreeTileAndLosesOneHP () {
		MapData0.SecToNewCar = 1000;
		Round ();
		Until (() => Player ().isBoom);
		// The last row lies at z -48 (32 × 1.5), so z below -48.5 means the player drove past it
		// into the wall.
		Assert.True (Base.Player.transform.position.z < -48.5f);
		Assert.True (Base.camera_me);
		Quaternion tumble = Base.Player.transform.rotation;
		Do ("wait 0.5");
		Assert.NotEqual (tumble, Base.Player.transform.rotation);
		Assert.Equal (3, Base.Player_HP);
		int crashed = Base.Play_Time;
		Until (() => !Player ().isBoom);
		// The tumble lasts exactly 3 of Play_Time.
		Assert.Equal (3, Base.Play_Time - crashed);
		Assert.False (Base.camera_me);
		Until (() => !Player ().isStop, 2);
		FPoint tile = TileUnder (Base.Player.transform);
		Assert.Equal (1, tile.mapData);
		// The landing is on row 31, next to the wall, facing now_dir 1.
		Assert.StartsWith ("31:", tile.gameObject.name);
		Assert.Equal (1, Player ().now_dir);
		Assert.Equal (2, Base.Player_HP);
		Assert.NotNull (GameObject.Find ("img_HP2"));
		Assert.Null (GameObject.Find ("img_HP3"));
	}

	// Well inside the map the heading after a landing is random.
	[Fact]
	public void LandingSkipsTheBirthTileForTheNearestTileOfValueOneWithARandomHeading () {
		MapData0.SecToNewCar = 1000;
		Round ();
		var headings = new System.Collections.Generic.HashSet<int> ();
		for (int i = 0; i < 4; i++) {
			Vector3 crash = Base.Player.transform.position;
			Player ().setBoom ();
			Until (() => !Player ().isStop);
			FPoint tile = TileUnder (Base.Player.transform);
			Assert.Equal (1, tile.mapData);
			// 2.2 allows a tile one step away, straight (1.5) or diagonal (about 2.12).
			Assert.InRange (Vector3.Distance (tile.transform.position, crash), 0, 2.2f);
			headings.Add (Player ().now_dir);
		}
		// Four landings that all kept one heading would fail this check.
		Assert.True (headings.Count > 1);
	}

	[Fact]
	public void SecondCrashWithinUDTimeCostsNoHP () {
		MapData0.SecToNewCar = 1000;
		Round ();
		Player ().setBoom ();
		Until (() => !Player ().isStop);
		Assert.Equal (2, Base.Player_HP);
		Player ().setBoom ();
		Until (() => !Player ().isStop);
		// The second landing comes before UD_Time has passed since UD_Now, which is why HP stays
		// at 2.
		Assert.True (Base.Play_Time - Player ().UD_Now < Player ().UD_Time);
		Assert.Equal (2, Base.Player_HP);
		// Hit again in its landing turn, it stays stopped until the next landing's turn ends.
		Player ().setBoom ();
		Until (() => !Player ().isBoom);
		Do ("wait 0.5");
		Player ().setBoom ();
		Until (() => !Player ().isBoom);
		Assert.True (Player ().isStop);
		Until (() => !Player ().isStop, 2);
	}

	[Fact]
	public void EnemyCarCrashesAndLandsOnATileThenDrivesOn () {
		Round ();
		Until (() => Tagged ("car").Length == 1);
		Car_Control car = Tagged ("car") [0].GetComponent<Car_Control> ();
		car.setBoom ();
		int crashed = Base.Play_Time;
		Until (() => !car.isBoom);
		Assert.Equal (3, Base.Play_Time - crashed);
		Until (() => !car.isStop, 2);
		Assert.Equal (1, TileUnder (car.transform).mapData);
		// myDir 1 to 4 maps to yaw 0, 90, 180 and 270.
		Assert.Equal ((car.myDir - 1) * 90, car.transform.eulerAngles.y, 1);
		Vector3 landed = car.transform.position;
		Do ("wait 1");
		// Positions are compared as two-decimal strings, so a move under 0.005 would not count as
		// driving on.
		Assert.NotEqual (landed.ToString (), car.transform.position.ToString ());
		// Hit again in its landing turn, it stays stopped until it has landed once more.
		car.setBoom ();
		Until (() => !car.isBoom);
		Do ("wait 0.5");
		car.setBoom ();
		Do ("wait 1");
		Assert.True (car.isStop);
		Until (() => !car.isStop, 5);
	}
}
