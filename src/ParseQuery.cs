/*
 * Collects field constraints and optional limit, order and count settings, then turns them into
 * nested Hashtables that use the $-operator keys of Parse REST queries. Callers add constraints
 * with AddConstraint, set the public fields, and call GenerateHash. Nothing is validated or sent
 * here.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Hashtable = System.Collections.Hashtable;

public class ParseQueryConstraint
{
	public string variable;
	public ParseQueryComparison comparison;
	public object value;
}

public class ParseQuery
{
     
    public List<ParseQueryConstraint> constraints = new List<ParseQueryConstraint>();
    public bool count = false;
	public string order = String.Empty;
	/// <summary>
	/// A negative limit leaves limit out of the hash; 0 is still sent.
	/// </summary>
	public int limit = -1;
	
	public void AddConstraint(string variable, ParseQueryComparison comparison, object value)
	{
		ParseQueryConstraint constraint = new ParseQueryConstraint();
		constraint.variable = variable;
		constraint.comparison = comparison;
		constraint.value = value;
		constraints.Add(constraint);
	}
	
	public Hashtable GenerateHash()
	{
		Hashtable queryHash = new Hashtable();

		if (limit >= 0)
		{
			queryHash["limit"] = limit;
		}

		if (!String.IsNullOrEmpty(order))
		{
			queryHash["order"] = order;
		}
		
		if (count)
		{
			// count is sent as the number 1, not a bool.
			queryHash["count"] = 1;
		}
		
		// The where key is added only when at least one constraint exists.
		if (constraints.Count > 0)
		{
			Hashtable whereHash = new Hashtable();
			queryHash["where"] = whereHash;
		
			foreach (ParseQueryConstraint constraint in constraints)
			{
				string compare = String.Empty;
				// Equal, and any comparison not listed, maps to an empty operator, so the value is
				// stored directly under the field.
				switch (constraint.comparison) 
				{
					case ParseQueryComparison.Equal: compare = String.Empty; break;
					case ParseQueryComparison.NotEqual: compare = "$ne"; break;
					case ParseQueryComparison.LessThan: compare = "$lt"; break;
					case ParseQueryComparison.LessThanOrEqual: compare = "$lte"; break;
					case ParseQueryComparison.GreaterThan: compare = "$gt"; break;
					case ParseQueryComparison.GreaterThanOrEqual: compare = "$gte"; break;
					case ParseQueryComparison.In: compare = "$in"; break;
					case ParseQueryComparison.NotIn: compare = "$nin"; break;
					case ParseQueryComparison.Exists: compare = "$exists"; break;
				}
				
				if (String.IsNullOrEmpty(compare))
				{
					whereHash[constraint.variable] = constraint.value;
				}
				else
				{
					// Operator constraints on one field merge into a single hash: GreaterThan 5
					// then LessThan 10 on score gives where.score = {$gt:5, $lt:10}. A later Equal
					// replaces that hash with the plain value. An operator after an Equal starts a
					// new hash, which drops the plain value.
					Hashtable compareHash = whereHash[constraint.variable] as Hashtable ?? new Hashtable();
					whereHash[constraint.variable] = compareHash;
					compareHash[compare] = constraint.value;
				}
			}
		}
		
		return queryHash;
	}
}
