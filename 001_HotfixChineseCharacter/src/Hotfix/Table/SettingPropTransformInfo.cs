/*
 * Holds one row of a sheet that gives a prop's name plus two sets of position, rotation and scale
 * arrays, one set prefixed InBox and one prefixed BoxShow. SetValues reads an int key and the
 * name, then parses six cells into float arrays through Finder, in a fixed column order.
 */
using System;
using System.Collections.Generic;
// ReSharper disable InconsistentNaming


namespace Hotfix.Table
{
	public class SettingPropTransformInfo : BaseSheet
	{
		public const string k1 = "1";
		public const string k2 = "2";
		public const string k3 = "3";
		public const string k4 = "4";
		public const string k5 = "5";
		public const string k6 = "6";
		public const string k7 = "7";
		public const string k8 = "8";
		public const string k9 = "9";
		public const string k10 = "10";
		public const string k11 = "11";
		public const string k12 = "12";
		public const string k13 = "13";
		public const string k14 = "14";
		public const string k15 = "15";
		public const string k16 = "16";
		public const string k17 = "17";
		/// <summary>
		/// KEY is an int, while the k constants are the strings "1" to "17". Comparing the two
		/// needs a conversion. RowCount (17) matches the number of constants.
		/// </summary>
		public int KEY { get; private set; }

		public int RowCount() => 17;
		public override int PropertyCount() => 8;

		/// <summary>
		/// values needs at least PropertyCount (8) cells in the order shown, or indexing throws.
		/// </summary>
		public override void SetValues(IReadOnlyList<string> values)
		{
			KEY = Finder.ToInt(values[0]);
			PropName = Finder.ToString(values[1]);
			InBoxPos = Finder.ToFloatArray(values[2]);
			InBoxRot = Finder.ToFloatArray(values[3]);
			InBoxScale = Finder.ToFloatArray(values[4]);
			BoxShowPos = Finder.ToFloatArray(values[5]);
			BoxShowRot = Finder.ToFloatArray(values[6]);
			BoxShowScale = Finder.ToFloatArray(values[7]);
		}

		public string PropName { get; private set; } = "";

		/// <summary>
		/// The arrays start empty rather than null. Their length is whatever Finder produces from
		/// the cell, and nothing here checks it.
		/// </summary>
		public float[] InBoxPos { get; private set; } = Array.Empty<float>();

		public float[] InBoxRot { get; private set; } = Array.Empty<float>();

		public float[] InBoxScale { get; private set; } = Array.Empty<float>();

		public float[] BoxShowPos { get; private set; } = Array.Empty<float>();

		public float[] BoxShowRot { get; private set; } = Array.Empty<float>();

		public float[] BoxShowScale { get; private set; } = Array.Empty<float>();
	} // class end
} // namespace end
