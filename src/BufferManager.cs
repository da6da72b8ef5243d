using System.Collections.Generic;

/// <summary>
/// Values handed from one scene to the next; static, so they outlive scene loads.
/// </summary>
public static class BufferManager
{
	public enum Vars { PersonageType, ThreatType, IntroSkipButtons }

	static Dictionary<Vars, object> vars = new Dictionary<Vars, object>();

	public static void SetVar(Vars key, object value)
	{
		vars[key] = value;
	}

	/// <summary>
	/// Null when the value was never set.
	/// </summary>
	public static object GetVar(Vars key)
	{
		object value;
		return vars.TryGetValue(key, out value) ? value : null;
	}
}
