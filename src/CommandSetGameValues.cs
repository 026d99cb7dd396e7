/*
 * Public setter that replaces GameValues' three per-level unit generation rates.
 */
using UnityEngine;

public class CommandSetGameValues : GameValues
{
	static public void SetUnitGenerationRates(float lvl1, float lvl2, float lvl3)
	{
		UnitGenerationRateBaseByLvl = new float[] { lvl1, lvl2, lvl3 };
	}
}
