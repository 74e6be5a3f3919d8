/*
 * Holds the queued course play reports, keeping one entry per course number and type pair. Adding
 * a report whose pair already exists updates that entry through SetValue instead of appending.
 * RemoveData deletes every entry with the given pair, walking backwards so removals do not skip
 * items.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter
{
	public class PlaySaveData
	{
		public List<CoursePlayData> Datas { get; private set; }

		public PlaySaveData()
		{
			Datas = new List<CoursePlayData>();
		}

		public void AddPlayData(CoursePlayData data)
		{         
			if (data == null)
            {
				return;
            }

			if (Datas == null)
            {
				Datas = new List<CoursePlayData>();
			}

			CoursePlayData oldData = null;
			for (int i = 0; i < Datas.Count; i++)
			{
				if (Datas[i].CourseNo == data.CourseNo && Datas[i].CourseType == data.CourseType)
				{
					oldData = Datas[i];
					break;
				}
			}

			if (oldData == null)
            {
				Datas.Add(data);
				return;
			}

			oldData.SetValue(data);
		}
        
		public void RemoveData(int checkpoint, int courseType)
		{
			if (Datas == null)
            {
				return;
			}

			for (int i = Datas.Count - 1; i >= 0; i--)
			{
				if (Datas[i].CourseNo == checkpoint && Datas[i].CourseType == courseType)
				{
					Datas.RemoveAt(i);
				}
			}
		}
	}
}
