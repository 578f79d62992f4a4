/*
 * Checks data.ini, which holds HighScore, isMusic and isAudio as key=value lines under comment
 * lines starting with ";". loadData writes the defaults 0, 1 and 1 when it runs first, and
 * SaveData writes the current values back for the next loadData to read.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SavedDataTests : GameTest {
	string DataFile { get { return Path.Combine (Application.persistentDataPath, "data.ini"); } }

	[Fact]
	public void FirstStartWritesDefaultsAndLaterStartsReadWhatWasSaved () {
		Base.loadData ();
		string text = File.ReadAllText (DataFile);
		Assert.Contains ("HighScore=0", text);
		Assert.Contains ("isMusic=1", text);
		Assert.Contains ("isAudio=1", text);

		Base.isMusic = false;
		Base.HighScore = 250;
		Base.SaveData ();
		Base.isMusic = true;
		Base.HighScore = 0;
		Base.loadData ();
		Assert.False (Base.isMusic);
		Assert.True (Base.isAudio);
		Assert.Equal (250, Base.HighScore);
	}

	[Fact]
	public void StoredValueOtherThanOneReadsAsOff () {
		// isMusic=2 reads as off, since only 1 means on.
		File.WriteAllText (DataFile, "; High Score\nHighScore=7\n; Music on\nisMusic=2\n; Audio on\nisAudio=1\n");
		Base.loadData ();
		Assert.False (Base.isMusic);
		Assert.True (Base.isAudio);
		Assert.Equal (7, Base.HighScore);
	}
}
