/*
 * Checks swipe steering. A sideways swipe of 200 sets next_dir, which becomes now_dir only at the
 * next tile, while short or straight back-and-forth swipes leave heading 3. With Touch_Type set,
 * sideways swipes instead step the heading round one place each.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DrivingTests : GameTest {
	[Fact]
	public void SwipeAcrossTheHeadingTurnsAtTheNextTile () {
		Round ();
		Do ("swipe 200 0");
		Assert.Equal (2, Player ().next_dir);
		Assert.Equal (3, Player ().now_dir);
		Until (() => Player ().now_dir == 2, 1);
		Do ("wait 1");
		// After turning to heading 2 the yaw is 90, and x is past 25, beyond the birth tile at 24
		// (16 × 1.5).
		Assert.Equal (90, Base.Player.transform.eulerAngles.y, 3);
		Assert.True (Base.Player.transform.position.x > 25);
	}

	[Fact]
	public void ShortOrReversingSwipesAreIgnored () {
		Round ();
		Do ("swipe 100 0");
		Do ("swipe 0 300");
		Do ("swipe 0 -300");
		Assert.Equal (3, Player ().next_dir);
		Do ("wait 1");
		Assert.Equal (3, Player ().now_dir);
	}

	[Fact]
	public void WithTouchTypeSidewaysSwipesStepTheHeadingRoundAtTheNextTile () {
		MapData0.Touch_Type = true;
		Round ();
		Do ("swipe 200 0");
		Assert.Equal (4, Player ().next_dir);
		Assert.Equal (3, Player ().now_dir);
		// The car still faces 180 for heading 3 until it reaches the tile.
		Assert.Equal (180, Base.Player.transform.eulerAngles.y, 3);
		Until (() => Player ().now_dir == 4, 1);
		Do ("swipe 200 0");
		Assert.Equal (1, Player ().next_dir);
		Until (() => Player ().now_dir == 1, 1);
		Do ("swipe -200 0");
		Assert.Equal (4, Player ().next_dir);
		Until (() => Player ().now_dir == 4, 1);
		// Right swipes stepped 3 to 4 to 1 and left swipes step back, 1 to 4 and then 4 to 3.
		Do ("swipe -200 0");
		Assert.Equal (3, Player ().next_dir);
		Assert.Equal (4, Player ().now_dir);
	}
}
