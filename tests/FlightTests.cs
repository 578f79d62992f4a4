using UnityEngine;
using Xunit;

public class FlightTests : GameTest {
	// Launched at 45 degrees with power 10 under gravity -10, the path is y = x - x * x / 10.
	[Fact]
	public void TestFliesABallisticArcWithItsNoseAlongThePath () {
		Open ("Test");
		Transform flier = GameObject.Find ("Test").transform;
		foreach (float wait in new [] { 0.5f, 1 }) {
			Do ("wait " + wait);
			float x = flier.position.x;
			Assert.Equal (x - x * x / 10, flier.position.y, 0.2);
			float nose = Mathf.Atan (1 - x / 5) * Mathf.Rad2Deg;
			Assert.Equal ((nose + 360) % 360, flier.eulerAngles.z, 1.0);
		}
	}
}
