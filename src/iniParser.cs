using System.Collections.Generic;
using System.IO;

/// <summary>
/// A key=value text file. Each key is written under its comment line, which starts with ";".
/// </summary>
public class iniParser {

	private List<string> keys = new List<string> ();
	private Dictionary<string, string> values = new Dictionary<string, string> ();
	private Dictionary<string, string> comments = new Dictionary<string, string> ();

	public bool DoesExist (string path) {
		return File.Exists (path);
	}

	public void load (string path) {
		RemoveAllKeys ();
		string comment = "";
		foreach (string line in File.ReadAllLines (path)) {
			int eq = line.IndexOf ('=');
			if (line.StartsWith (";")) {
				comment = line.Substring (1).Trim ();
			} else if (eq > 0) {
				Set (line.Substring (0, eq).Trim (), line.Substring (eq + 1).Trim (), comment);
				comment = "";
			}
		}
	}

	public void save (string path) {
		List<string> lines = new List<string> ();
		foreach (string key in keys) {
			lines.Add ("; " + comments [key]);
			lines.Add (key + "=" + values [key]);
		}
		File.WriteAllLines (path, lines);
	}

	public string Get (string key) {
		string value;
		values.TryGetValue (key, out value);
		return value;
	}

	public void Set (string key, string value, string comment) {
		if (!values.ContainsKey (key)) {
			keys.Add (key);
		}
		values [key] = value;
		comments [key] = comment;
	}

	public void RemoveAllKeys () {
		keys.Clear ();
		values.Clear ();
		comments.Clear ();
	}
}
