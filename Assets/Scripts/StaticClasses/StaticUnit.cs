/*
 * Plain serializable data holders for a unit and its class entries, with no logic; each UnitClass
 * points back to its unit through unit_id.
 */
using UnityEngine;

namespace StaticClasses
{
	[System.Serializable]
	public class StaticUnit
	{
		public int id;

		public string name;
		public string description;

		public int primary_stat_id;
		public int secondary_stat_id;

		public UnitClass[] unit_class;
		public UnitLevel[] level;
		public UnitRareness[] rareness;
	}

	[System.Serializable]
	public class UnitClass
	{
		public int id;
		public int unit_id;

		public string name;
		public string description;

		public int condition_unit_level;
		public int condition_gems;

		public Bonus[] bonus;
	}
}
