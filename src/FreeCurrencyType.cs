/*
 * Kinds of free-currency actions; None is the zero default and has no handler.
 */
using UnityEngine;

public enum FreeCurrencyType
{
	None,
	Facebook_Like,
	Facebook_Share,
	Twitter_Tweet,
	AppStore_Review
}
