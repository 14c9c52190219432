/*
 * Query comparison operators, from Equal at 0 up to Exists at 8.
 */
using UnityEngine;

public enum ParseQueryComparison
{
	Equal = 0,
	NotEqual,
	LessThan,
	LessThanOrEqual,
	GreaterThan,
	GreaterThanOrEqual,
	In,
	NotIn,
	Exists,
}
