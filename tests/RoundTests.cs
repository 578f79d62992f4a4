using System;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest {
	[Fact]
	public void RoundStartsOnTheGridBuiltFromTheMap () {
		Round ();
		GameObject[] tiles = Tagged ("fpoint");
		Assert.Equal (33 * 33, tiles.Length);
		FPoint corner = GameObject.Find ("0:0").GetComponent<FPoint> ();
		Assert.Equal (23, corner.mapData);
		Assert.True (corner.isRight && corner.isDown && !corner.isUp && !corner.isLeft);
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
}
