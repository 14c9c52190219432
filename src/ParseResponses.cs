/*
 * Holds results of server calls. The base class records whether a reply arrived and succeeded,
 * plus an error message and timestamp. Subclasses add the created id, a retrieved object, or query
 * results with a count.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Collections;
using Hashtable = System.Collections.Hashtable;
using ArrayList = System.Collections.ArrayList;

public class ParseResponse
{
	public bool ready;
	public bool success;
    public String errorMessage = "unknown error";
	public string timeStamp = String.Empty;
}

public class CreateResponse : ParseResponse
{
	public string id = String.Empty;
}

public class RetreiveResponse : ParseResponse
{
    public Hashtable obj;
}

public class QueryResponse : ParseResponse
{
	public long count = 0;
	public ArrayList results;
}
