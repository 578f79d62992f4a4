/*
 * Checks coin pickup. Driving to the first coin raises Score and the coin label, moves the next
 * coin to tile 940 and puts a car spawn spot at tile 920. Once ClearCoin coins are taken, the
 * multiplier goes from x100 to x200 and the finish gift appears at the birth tile.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CoinTests : GameTest {
	[Fact]
	public void CoinAddsToTheCountAndBringsTheNextCoinAndACar () {
		MapData0.SecToNewCar = 1000;
		Round ();
		DriveToFirstCoin ();
		Do ("wait 0.1");
		Assert.Equal (1, Base.Score);
		Assert.Contains ("txtCoin \"1\"", Do ("show"));
		GameObject coin = Tagged ("gift").Single ();
		Assert.Equal (((GameObject)Base.FPoint [940]).transform.position.x, coin.transform.position.x);
		GameObject spot = Engine.objects.Single (go => go.GetComponent<Car_Init> () != null);
		Assert.Equal (((GameObject)Base.FPoint [920]).transform.position.x, spot.transform.position.x);
		Assert.True (GameObject.Find ("img_previou") != null);
		// The img_previou hint is shown after the pickup and is gone 3.5 later.
		Do ("wait 3.5");
		Assert.Null (GameObject.Find ("img_previou"));
	}

	[Fact]
	public void AfterClearCoinCoinsTheFinishGiftAppearsAtBirthAndTheMultiplierDoubles () {
		MapData0.ClearCoin = 1;
		MapData0.SecToNewCar = 1000;
		Round ();
		Assert.Contains ("txtCoinScore \"x100\"", Do ("show"));
		Assert.Null (GameObject.Find ("img_finish"));
		DriveToFirstCoin ();
		Do ("wait 0.1");
		Assert.Equal (200, Base.CoinScore);
		Assert.Contains ("txtCoinScore \"x200\"", Do ("show"));
		Assert.NotNull (GameObject.Find ("img_finish"));
		GameObject finish = Tagged ("gift_car").Single (g => g.GetComponent<Gift_Control> ().Gift_Index == 3);
		Assert.Equal (Base.Birth_Point.transform.position.x, finish.transform.position.x);
		Assert.Equal (Base.Birth_Point.transform.position.z, finish.transform.position.z);
	}
}
