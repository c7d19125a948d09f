/*
 * Person kinds; the value of COUNT, 3, equals the number of kinds listed before it.
 */
using UnityEngine;

public enum EPersonType
{
	Nervous,
	Walker,
	OverEager,
	COUNT
}
