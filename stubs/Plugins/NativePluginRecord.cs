// Stand-in for the native SDK plugins (shared part): every call the game makes into a native plugin stand-in is kept here in order and logged.
using System.Collections.Generic;
using UnityEngine;

public static class NativePluginRecord
{
	public static readonly List<string> Calls = new List<string>();

	public static void Record(string plugin, string call)
	{
		string line = plugin + "." + call;
		Calls.Add(line);
		Debug.Log("[native plugin] " + line);
	}
}
