/*
 * Named choice values; the explicit 4 on HasNewMessages equals its implicit position.
 */
using UnityEngine;

public enum FlowchartChoice
{
	AlwaysYes,
	AlwaysNo,
	FirstTimePlayed,
	FirstTimeToday,
	HasNewMessages = 4
}
