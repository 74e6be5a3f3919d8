/*
 * Holds the item sizes of one layout column: either a single big item or up to two small ones.
 * IsFull tells the typesetter when a new column must start.
 */
using System.Collections.Generic;

namespace Hotfix
{
	public class ItemGroupData
	{
		public List<ItemSize> GroupData { get; private set; }

		public bool IsFull(ItemSize willAdd)
		{
			if (GroupData == null || GroupData.Count == 0)
			{
				return false;
			}

			return GroupData[0] == ItemSize.Big || willAdd == ItemSize.Big || GroupData.Count >= 2;
		}

		public bool IsEmpty()
		{
			return GroupData.Count == 0;
		}

		public void AddItem(ItemSize itemSize)
		{
			if (GroupData == null)
			{
				GroupData = new List<ItemSize>();
			}
			GroupData.Add(itemSize);
		}

		public void RemoveItem()
		{
			if (GroupData.Count > 0)
			{
				GroupData.RemoveAt(GroupData.Count - 1);
			}
		}
	}
}
