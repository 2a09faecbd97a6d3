using System.IO;
using UnityEngine;

// The example program started as a player starts it, with settings kept in a fresh file, driven by typed commands.
public class Session
{
	public readonly StringWriter Output = new StringWriter ();
	public readonly Commands Commands;

	// keepSettings: start again with the settings file of the last session, as after a restart of the program
	public Session (bool keepSettings = false)
	{
		if (!keepSettings || null == Host.PrefsPath) {
			Host.PrefsPath = Path.Combine (Path.GetTempPath (), "pinball-test-prefs");
			PlayerPrefs.DeleteAll ();
		} else
			Host.PrefsPath = Host.PrefsPath;
		Commands = Commands.Start (Output);
	}

	public Session Do (params string[] lines)
	{
		foreach (string line in lines)
			Commands.Execute (line);
		return this;
	}

	public string Printed {
		get { return Output.ToString (); }
	}
}
