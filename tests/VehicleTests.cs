/*
 * Plays scripted rounds through waits and swipes, checking that a gift car replaces the player
 * with that car's HP and later reverts to Player[0] with 3 HP, and that the finish vehicle rises
 * before the round clears.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class VehicleTests : GameTest {
	[Fact]
	public void PickupSwapsInTheVehicleWithItsOwnHPThenFallsBackToThePlainCar () {
		MapData0.SecToNewCar = 1000;
		Base.getAds = true;
		Round ();
		// Single throws unless exactly one gift car shares the x of FPoint[722].
		GameObject gift = Tagged ("gift_car").Single (g => g.transform.position.x == ((GameObject)Base.FPoint [722]).transform.position.x);
		int index = gift.GetComponent<Gift_Control> ().Gift_Index;
		Until (() => Base.Player.transform.position.z < -34.2f);
		Do ("swipe -200 0");
		Until (() => Base.Player_Car);
		Do ("wait 0.1");
		Assert.Equal ("Player[" + index + "]", Base.Player.name);
		// Precision 0 compares the z values rounded to whole units.
		Assert.Equal (gift.transform.position.z, Base.Player.transform.position.z, 0);
		Assert.Equal (Game ().Player [index].GetComponent<Player_Control> ().HP, Base.Player_Car_HP);
		Until (() => !Base.Player_Car, 90);
		Do ("wait 0.1");
		Assert.Equal ("Player[0]", Base.Player.name);
		Assert.Equal (3, Base.Player_HP);
		Assert.NotNull (GameObject.Find ("img_HP3"));
	}

	[Fact]
	public void FinishVehicleRisesAndClearsTheRound () {
		MapData0.ClearCoin = 0;
		MapData0.SecToNewCar = 1000;
		Round ();
		Until (() => Player ().Player_Type == 98, 1);
		Do ("wait 3");
		Assert.True (Base.Player.transform.position.y > 10);
		Until (() => Base.Game_Over, 10);
		Assert.True (Base.isClear);
		Assert.Equal ("GameClear", Game ().txtGameOver.text);
		Assert.NotNull (GameObject.Find ("PanScore"));
	}
}
