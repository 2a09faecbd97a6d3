using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

// The example program started as a player starts it, with settings kept in a fresh file, driven by typed commands.
public class Session
{
	public readonly StringWriter Output = new StringWriter ();
	public readonly Commands Commands;

	// The game's static fields as the program starts with them: each session is a new start of the program
	static readonly List<(FieldInfo, object)> firstValues = new List<(FieldInfo, object)> ();

	// This test run's settings file, gone when the run ends
	static readonly string prefsPath = Path.Combine (Path.GetTempPath (), "pinball-test-prefs-" + Environment.ProcessId);

	/// <summary>
	/// Every class constructor is run before the values are recorded, so the recorded values are
	/// those after static initialisation. Open generic types are skipped because they cannot be
	/// initialised.
	/// </summary>
	static Session ()
	{
		// The settings file lives only as long as the test process.
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete (prefsPath);
		foreach (Type t in typeof(LevelDirector).Assembly.GetTypes ()) {
			if (t.ContainsGenericParameters)
				continue;
			RuntimeHelpers.RunClassConstructor (t.TypeHandle);
			foreach (FieldInfo f in t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly)
					firstValues.Add ((f, Copy (f.GetValue (null))));
		}
	}

	/// <summary>
	/// Arrays and lists are copied one level deep, so a session's changes to their contents never
	/// reach the recorded values. Other references are shared as they are.
	/// </summary>
	static object Copy (object value)
	{
		if (value is Array)
			return ((Array)value).Clone ();
		return value is IList ? Activator.CreateInstance (value.GetType (), value) : value;
	}

	// keepSettings: start again with the settings file of the last session, as after a restart of the program
	public Session (bool keepSettings = false)
	{
		foreach ((FieldInfo field, object value) in firstValues)
			field.SetValue (null, Copy (value));
		// Settings are cleared for a fresh start, or when there is no earlier file to keep.
		if (!keepSettings || null == Host.PrefsPath) {
			Host.PrefsPath = prefsPath;
			PlayerPrefs.DeleteAll ();
		} else
			Host.PrefsPath = Host.PrefsPath;
		// The same rolls of the dice every run
		UnityEngine.Random.seed = 1;
		Commands = Commands.Start (Output);
	}

	public Session Do (params string[] lines)
	{
		// Commands run in the order given. Returning the session lets calls be chained.
		foreach (string line in lines)
			Commands.Execute (line);
		return this;
	}

	public string Printed {
		get { return Output.ToString (); }
	}
}
