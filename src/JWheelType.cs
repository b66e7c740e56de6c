/*
 * Names wheel groups as enum values: front, back, or both.
 */
using UnityEngine;

public enum JWheelType
{
	Front = 1,
	Back = 2,
	/// <summary>
	/// 3 equals Front | Back (1 | 2) if combined bitwise.
	/// </summary>
	All = 3,
};
