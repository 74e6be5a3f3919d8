/*
 * A table row of four string columns, parsed by SetValues in column order into two float arrays
 * and two ints.
 */
using System;
using System.Collections.Generic;

namespace Hotfix.Table
{
	/// <summary>
	/// 基础表格定义
	/// </summary>
	public class Config : BaseSheet
	{
		public override int PropertyCount()
		{
			// This count must match the values read in SetValues, which indexes 0 to 3.
			return 4;
		}

		/// <summary>
		/// 获取值
		/// </summary>
		/// <param name="values"></param>
		public override void SetValues(IReadOnlyList<string> values)
		{
			// Columns map by position: 0 and 1 to the brush arrays, 2 to MapCount and 3 to
			// FreeLessonCount. Both arrays stay empty until this method runs.
			BrushDefault = Finder.ToFloatArray(values[0], false);
			BrushOther = Finder.ToFloatArray(values[1], false);
			MapCount = Finder.ToInt(values[2]);
			FreeLessonCount = Finder.ToInt(values[3]);
		}

		public float[] BrushDefault { get; private set; } = Array.Empty<float>();

		public float[] BrushOther { get; private set; } = Array.Empty<float>();

		public int MapCount { get; private set; }

		public int FreeLessonCount { get; private set; }
	}
}
