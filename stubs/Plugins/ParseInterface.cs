// Stand-in for the Parse REST back end behind ParseInterface: it can't be reached from here, so every call ends, on a
// later frame, in an error response, as on a device that is offline.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class ParseInterface
{
	public static ParseInterface instance = new ParseInterface();
	public static string parseAccessToken;
	public static Hashtable ACL = new Hashtable();

	public QueryResponse Query(string className, ParseQuery query, ParseOperationType type = ParseOperationType.Normal)
	{
		return Offline(new QueryResponse(), "query " + className);
	}

	public RetreiveResponse Retrieve(string className, string objectId, ParseOperationType type = ParseOperationType.Normal, object user = null)
	{
		return Offline(new RetreiveResponse(), "retrieve " + className + " " + objectId);
	}

	public CreateResponse Create(object obj, ParseOperationType type)
	{
		return Offline(new CreateResponse(), "create " + obj.GetType().Name);
	}

	public CreateResponse CreateOrModify(string className, Hashtable data, string objectId)
	{
		return Offline(new CreateResponse(), "save " + className + " " + objectId);
	}

	static T Offline<T>(T response, string request) where T : ParseResponse
	{
		GeneratedPlugin.DebugLog("ParseInterface: " + request + ", offline");
		response.errorMessage = "the back end can't be reached";
		PluginCallbacks.Later(delegate
		{
			response.ready = true;
		});
		return response;
	}

	// Copies each result's values into the fields of the same name.
	public static List<T> ConvertArrayListToObjectList<T>(ArrayList results) where T : new()
	{
		List<T> objects = new List<T>();
		foreach (Hashtable result in results)
		{
			T obj = new T();
			foreach (DictionaryEntry entry in result)
			{
				FieldInfo field = typeof(T).GetField((string)entry.Key);
				if (field != null)
				{
					field.SetValue(obj, entry.Value);
				}
			}
			objects.Add(obj);
		}
		return objects;
	}
}
