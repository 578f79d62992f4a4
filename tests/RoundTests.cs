/*
 * Checks the start of a round and what runs during it: the 33 × 33 tile grid built from the map,
 * the player at tile 16:16 with heading 3 and full HP, the first coin at FPoint 930, the camera
 * views, the plane's cycle of 5 of Play_Time, and effects that remove themselves.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest {
	[Fact]
	public void RoundStartsOnTheGridBuiltFromTheMap () {
		Round ();
		GameObject[] tiles = Tagged ("fpoint");
		Assert.Equal (33 * 33, tiles.Length);
		// Each mapData value fixes a tile's open sides, as U, R, D and L: 23 opens right and down,
		// as at the corner tile 0:0.
		var exits = new System.Collections.Generic.Dictionary<int, string> {
			{ 1, "URDL" }, { 99, "URDL" }, { 6, "URD" }, { 7, "URL" }, { 8, "UDL" }, { 9, "RDL" }, { 12, "UR" }, { 14, "UL" }, { 23, "RD" }, { 34, "DL" }
		};
		foreach (GameObject tile in tiles) {
			FPoint f = tile.GetComponent<FPoint> ();
			Assert.Equal (exits [f.mapData], (f.isUp ? "U" : "") + (f.isRight ? "R" : "") + (f.isDown ? "D" : "") + (f.isLeft ? "L" : ""));
		}
		Assert.Equal (23, GameObject.Find ("0:0").GetComponent<FPoint> ().mapData);
		// Tile 32:32 lies at x 48 and z -48, which is 1.5 per step with rows running toward -z.
		Assert.Equal (48, GameObject.Find ("32:32").transform.position.x, 3);
		Assert.Equal (-48, GameObject.Find ("32:32").transform.position.z, 3);
		Assert.Same (GameObject.Find ("16:16"), Base.Birth_Point);

		Player_Control player = Base.Player.GetComponent<Player_Control> ();
		Assert.Equal (3, player.now_dir);
		Assert.InRange (Vector3.Distance (Base.Player.transform.position, Base.Birth_Point.transform.position), 0, 0.5f);
		Assert.Contains ("img_HP1, img_HP2, img_HP3", Do ("show"));
		Assert.Contains ("txtCoin \"0\"", Do ("show"));
		GameObject coin = Tagged ("gift") [0];
		Assert.Equal (((GameObject)Base.FPoint [930]).transform.position.x, coin.transform.position.x);
		Assert.Equal (((GameObject)Base.FPoint [930]).transform.position.z, coin.transform.position.z);

		int time = Base.Play_Time;
		Do ("wait 2");
		Assert.True (Base.Play_Time >= time + 2);
	}

	[Fact]
	public void CameraFollowsFromAboveAndTurnsToTheFrontViewInACrash () {
		MapData0.SecToNewCar = 1000;
		Round ();
		Do ("wait 2");
		Transform camera = Camera.main.transform;
		// The top view is TopPos raised 26 and moved back 11, with a pitch of 63.
		Vector3 above = GameObject.Find ("TopPos").transform.position + new Vector3 (0, 26, -11);
		Assert.InRange (Vector3.Distance (camera.position, above), 0, 1.5f);
		Assert.Equal (63, camera.eulerAngles.x, 1);
		Until (() => Player ().isBoom);
		Do ("wait 2");
		Assert.InRange (Vector3.Distance (camera.position, GameObject.Find ("FrontPos").transform.position), 0, 0.5f);
	}

	[Fact]
	public void WithTouchTypeTheCameraTakesTheNormalViewBehindTheCar () {
		MapData0.Touch_Type = true;
		MapData0.SecToNewCar = 1000;
		Round ();
		Do ("wait 3");
		Transform camera = Camera.main.transform, view = GameObject.Find ("CamPos").transform;
		Assert.InRange (Vector3.Distance (camera.position, view.position), 0, 1.5f);
		Assert.InRange (Vector3.Distance (camera.forward, view.forward), 0, 0.1f);
	}

	[Fact]
	public void PlaneFliesEveryFiveSecondsOfPlayWithSound () {
		Round ();
		airObj plane = GameObject.Find ("plane").GetComponent<airObj> ();
		Until (() => plane.transform.position.x > plane.start.x);
		Assert.Equal (5, Base.Play_Time);
		Assert.True (plane.GetComponent<AudioSource> ().isPlaying);
		Do ("wait 9.9");
		// 9.9 later the plane is at end.x to the nearest unit, and within 0.2 it is back at
		// start.x.
		Assert.Equal (plane.end.x, plane.transform.position.x, 0);
		Until (() => plane.transform.position.x == plane.start.x, 0.2f);
		int landed = Base.Play_Time;
		Until (() => plane.transform.position.x > plane.start.x);
		// The next flight starts 5 of Play_Time after the plane returned.
		Assert.Equal (landed + 5, Base.Play_Time);
	}

	[Fact]
	public void EffectsRemoveThemselvesAfterTheirDelay () {
		Round ();
		GameObject[] before = Tagged ("eff");
		Until (() => Tagged ("eff").Except (before).Any ());
		GameObject effect = Tagged ("eff").Except (before).First ();
		double born = Engine.time;
		float delay = effect.GetComponent<AutoDestroy> ().delTime;
		Until (() => effect == null);
		// The time to removal matches delTime to one decimal place.
		Assert.Equal (delay, Engine.time - born, 1);
	}
}
