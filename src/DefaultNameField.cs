/*
 * Marker attribute for one field or property, carrying no data.
 */
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
public class DefaultNameField : Attribute
{
	public DefaultNameField()
	{
	}
}
