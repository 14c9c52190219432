/*
 * Attribute with no members, usable more than once on classes, constructors, fields, properties
 * and methods.
 */
using System;

[AttributeUsage( AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method, AllowMultiple=true )]
public class LockedInEditor : Attribute
{
}
