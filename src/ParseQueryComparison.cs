using UnityEngine;

public enum ParseQueryComparison
{
	/// <summary>
	/// Comparison operators for a query.
	/// </summary>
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
