/*
 * Attribute naming a required Type and repeatable on a member. GetRequiredTypes collects the type
 * from every RequireType on a field and returns an empty list when there are none.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Collections.Generic;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
public class RequireType : Attribute
{
	public Type type;
	
	public RequireType(Type t)
	{
		type = t;
	}
	
	public static List<Type> GetRequiredTypes(FieldInfo field)
	{
		List<Type> l = new List<Type>();
		
		Attribute[] attrs = System.Attribute.GetCustomAttributes(field, true);
		foreach (Attribute attr in attrs)
		{
			if (attr is RequireType)
			{
				RequireType r = (RequireType)attr;
				l.Add(r.type);
			}
		}
		return l;
	}
}
