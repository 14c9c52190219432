// Stand-in for the Facebook plugin's result dumper: writes a result (tables and lists nested) to the log.
using System.Collections;
using System.Collections.Generic;

public static class ResultLogger
{
	public static void logObject(object result)
	{
		GeneratedPlugin.DebugLog(Format(result));
	}

	static string Format(object result)
	{
		List<string> parts = new List<string>();
		if (result is IDictionary)
		{
			foreach (DictionaryEntry entry in (IDictionary)result)
			{
				parts.Add(entry.Key + ": " + Format(entry.Value));
			}
			return "{" + string.Join(", ", parts) + "}";
		}
		if (result is IList)
		{
			foreach (object item in (IList)result)
			{
				parts.Add(Format(item));
			}
			return "[" + string.Join(", ", parts) + "]";
		}
		return result == null ? "null" : result.ToString();
	}
}
