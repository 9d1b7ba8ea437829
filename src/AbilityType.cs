/*
 * Names five ability kinds; Last follows them with value five.
 */
using UnityEngine;

public enum AbilityType
{
	Breathe,

	Difficulty,
	Speed,
			 
	Score,
	Combo,
		 
	Last
}
