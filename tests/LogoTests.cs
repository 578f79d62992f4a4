/*
 * Checks the title scene: the attract loop with taxis and police, the settings box, music and
 * sound toggles saved to data.ini, and the start button loading MapTest. Title opens the logo
 * scene and keeps its Logo component in logo for the test that calls it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LogoTests : GameTest {
	Logo logo;

	void Title () {
		Open ("logo");
		logo = GameObject.Find ("Logo").GetComponent<Logo> ();
	}

	string Saved () {
		return File.ReadAllText (Path.Combine (Application.persistentDataPath, "data.ini"));
	}

	bool Shown (GameObject go) {
		return go.activeInHierarchy;
	}

	[Fact]
	public void AttractLoopDrivesBothLegsWhileTaxisCrashAwayAndTheDecorationStartsAtRandom () {
		Engine.Load ("logo");
		logo = GameObject.Find ("Logo").GetComponent<Logo> ();
		Vector3 home = logo.Player.transform.position;
		Engine.Frame ();
		// After one Frame, run by hand, the decoration animator's normalizedTime must lie in (0,
		// 1].
		float start = GameObject.Find ("decoration").GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).normalizedTime;
		Assert.True (start > 0 && start <= 1);
		LogoCar[] taxis = Tagged ("car").Select (go => go.GetComponent<LogoCar> ()).Where (t => t != null).ToArray ();
		Assert.Equal (2, taxis.Length);
		Until (() => taxis.All (t => t.isboom));
		LogoCar left = taxis.Single (t => t.isLeft), right = taxis.Single (t => !t.isLeft);
		// Both taxis crash and fly apart on x, and the left one is thrown upward.
		Assert.True (left.GetComponent<Rigidbody> ().velocity.x < 0 && right.GetComponent<Rigidbody> ().velocity.x > 0);
		Assert.True (left.GetComponent<Rigidbody> ().velocity.y > 0);
		Quaternion spin = left.transform.rotation;
		Do ("wait 0.2");
		Assert.NotEqual (spin, left.transform.rotation);
		// Both taxis are removed within the limit of 5, while Police2 is still hidden.
		Until (() => left == null && right == null, 5);
		Assert.False (Shown (logo.Police2));

		Until (() => logo.step == 2);
		// At step 2 the player is 20 along x from home, faces 180, and both police cars are shown.
		Assert.Equal (home.x + 20, logo.Player.transform.position.x, 3);
		Assert.Equal (180, logo.Player.transform.eulerAngles.y, 3);
		Assert.True (Shown (logo.Police2) && Shown (logo.Police3));
		Do ("wait 3");
		Assert.True (logo.Player.transform.position.x < home.x);
		Until (() => logo.step == 0);
		// Back at step 0 the player is home, facing 0, with the police cars hidden.
		Assert.Equal (home.x, logo.Player.transform.position.x, 3);
		Assert.Equal (0, logo.Player.transform.eulerAngles.y, 3);
		Assert.False (Shown (logo.Police2) || Shown (logo.Police3));
	}

	[Fact]
	public void SettingsBoxOpensOverStartAndCloses () {
		Title ();
		Do ("click img_Setting");
		Assert.True (Shown (logo.img_SettingBox));
		Assert.False (Shown (logo.img_Start));
		// With the box open img_Start is inactive, so the click only reports that and the scene
		// stays logo.
		Assert.Equal ("no active img_Start\n", Do ("click img_Start"));
		Assert.Equal ("logo", Engine.scene);
		Do ("click img_SettingOff");
		Assert.False (Shown (logo.img_SettingBox));
		Assert.True (Shown (logo.img_Start));
	}

	[Fact]
	public void MusicToggleMarksStopsAndSavesAtOnceBothWays () {
		Title ();
		Assert.True (logo.mainAudio.isPlaying);
		Do ("click img_Setting");
		Do ("click img_MusicCmd");
		Assert.True (Shown (logo.img_Music));
		Assert.False (logo.mainAudio.isPlaying);
		Assert.Contains ("isMusic=0", Saved ());
		Do ("click img_MusicCmd");
		Assert.False (Shown (logo.img_Music));
		Assert.True (logo.mainAudio.isPlaying);
		Assert.Contains ("isMusic=1", Saved ());
	}

	[Fact]
	public void SoundToggleSilencesTheEffects () {
		Title ();
		Do ("click img_Setting");
		Do ("click img_AudioCmd");
		Assert.True (Shown (logo.img_Audio));
		Assert.Contains ("isAudio=0", Saved ());
		Do ("click img_SettingOff");
		AudioSource click = logo.GetComponent<AudioSource> ();
		Do ("click img_Start");
		Assert.False (click.isPlaying);
		Until (() => Base.Player != null);
		Do ("wait 0.1");
		Assert.False (Base.Player.GetComponent<AudioSource> ().isPlaying);
	}

	[Fact]
	public void SettingSurvivesANewStartOfTheTitle () {
		Title ();
		Do ("click img_Setting");
		Do ("click img_MusicCmd");
		// isMusic is set true only in memory, so reopening the title must read the saved isMusic=0
		// back.
		Base.isMusic = true;
		Title ();
		Assert.False (Base.isMusic);
		Assert.False (logo.mainAudio.isPlaying);
		Assert.True (logo.img_Music.activeSelf);
	}

	[Fact]
	public void PlayShowsLoadingStopsMusicClicksAndLoadsTheRound () {
		Title ();
		AudioSource click = logo.GetComponent<AudioSource> ();
		Do ("click img_Start");
		Assert.Equal ("Loading", logo.txt.text);
		Assert.True (logo.img_Loading.activeSelf);
		Assert.False (logo.mainAudio.isPlaying);
		// The click sound plays even though the music has stopped.
		Assert.True (click.isPlaying);
		Assert.Equal ("MapTest", Engine.scene);
		Assert.NotNull (GameObject.Find ("GameControl"));
	}
}
