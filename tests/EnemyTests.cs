/*
 * Checks enemy cars. Car_Init objects are spawn spots that each give a car, Car_Type picks its
 * kind (1 fires shells, 2 drops bombs, in these tests), and the tests follow spawning, lane
 * keeping, bombs and lobbed shells through Play_Time and Engine.time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest {
	static Car_Control[] Cars () {
		return Tagged ("car").Select (go => go.GetComponent<Car_Control> ()).ToArray ();
	}

	static int Spots () {
		return Engine.objects.Count (go => go.GetComponent<Car_Init> () != null);
	}

	[Fact]
	public void SpawnSpotGivesACarThreeSecondsLaterAndMoreFollow () {
		Round ();
		// The first spot is at tile 123, and its car appears at Play_Time 3 with the same z.
		GameObject spot = Engine.objects.Single (go => go.GetComponent<Car_Init> () != null);
		Assert.Equal (((GameObject)Base.FPoint [123]).transform.position.x, spot.transform.position.x);
		Assert.Empty (Cars ());
		Until (() => Cars ().Length == 1);
		Assert.Equal (3, Base.Play_Time);
		Assert.Equal (spot.transform.position.z, Cars () [0].transform.position.z, 3);
		Assert.InRange (Cars () [0].myDir, 1, 4);
		// The next spot appears when Play_Time reaches SecToNewCar.
		Until (() => Spots () == 1);
		Assert.Equal (Base.SecToNewCar, Base.Play_Time);
		Until (() => Cars ().Length == 2);
	}

	// Driving cars keep to the lanes of the grid and never leave it, whatever heading each tile gives them.
	[Fact]
	public void CarsDriveAlongTheGridTurningAtTiles () {
		MapData0.SecToNewCar = 2;
		Round ();
		var headings = new System.Collections.Generic.HashSet<(Car_Control, int)> ();
		// 40 of Engine.time, stepped one Frame at a time, so the position is checked on every
		// frame.
		double end = Engine.time + 40;
		while (Engine.time < end) {
			Engine.Frame ();
			// Stopped, crashed and kinematic cars are skipped, since their positions may leave the
			// lanes.
			foreach (Car_Control car in Cars ().Where (c => !c.isStop && !c.isBoom && !c.rb.isKinematic)) {
				Vector3 p = car.transform.position;
				Assert.InRange (p.x, -0.6f, 48.6f);
				Assert.InRange (p.z, -48.6f, 0.6f);
				// Each car must be within 0.55 of a lane on x or on z: x 25.9 rounds to lane 17 at
				// 25.5, which is 0.4 away, so it passes.
				Assert.True (Mathf.Abs (p.x - Mathf.Round (p.x / 1.5f) * 1.5f) < 0.55f || Mathf.Abs (p.z - Mathf.Round (p.z / 1.5f) * 1.5f) < 0.55f);
				headings.Add ((car, car.myDir));
			}
		}
		// More (car, heading) pairs than cars means at least one car changed heading.
		Assert.True (headings.Count > Cars ().Length);
	}

	[Fact]
	public void BombCarDropsBombsThatGoAfterFiveSeconds () {
		MapData0.SecToNewCar = 1;
		Round ();
		Until (() => Cars ().Any (c => c.Car_Type == 2));
		Until (() => Tagged ("boom").Any (b => b.name == "bomb"), 4);
		GameObject bomb = Tagged ("boom").First (b => b.name == "bomb");
		int dropped = Base.Play_Time;
		Until (() => bomb == null, 7);
		// The bomb goes within 5 of Play_Time after its drop.
		Assert.InRange (Base.Play_Time - dropped, 0, 5);
	}

	[Fact]
	public void ShooterStopsNearThePlayerAndFiresAtIt () {
		MapData0.SecToNewCar = 1;
		Round ();
		Until (() => Cars ().Any (c => c.Car_Type == 1 && c.isFire), 60);
		Car_Control shooter = Cars ().First (c => c.Car_Type == 1 && c.isFire);
		Until (() => Tagged ("boom").Any (b => b.name == "shell"), 1);
		Assert.True (shooter.isStop);
		GameObject shell = Tagged ("boom").First (b => b.name == "shell");
		// The shot is lobbed: it rises, then comes down where the player was when it fired.
		Vector3 from = shell.transform.position, aim = Base.Player.transform.position;
		float top = from.y, nearest = float.MaxValue;
		Until (() => {
			if (shell == null || shell.transform.position.y < from.y)
				return true;
			Vector3 p = shell.transform.position;
			top = System.Math.Max (top, p.y);
			nearest = Mathf.Min (nearest, Vector3.Distance (new Vector3 (p.x, 0, p.z), new Vector3 (aim.x, 0, aim.z)));
			return false;
		}, 2);
		// Rising more than 0.5 above its launch height shows the shell was lobbed.
		Assert.True (top > from.y + 0.5f);
		// Its closest pass over the ground plane is within 1 of where the player stood when it
		// fired.
		Assert.InRange (nearest, 0, 1);
		// Crashed before its shot's stop ends, it stays stopped until it lands.
		Until (() => Base.Play_Time > shooter.fireTime);
		shooter.setBoom ();
		// The wait ends when either flag clears, and isBoom being false then shows that the crash
		// ended while the car was still stopped.
		Until (() => !shooter.isBoom || !shooter.isStop, 5);
		Assert.False (shooter.isBoom);
	}
}
