/*
 * Computes the horizontal layout for the item panels. Items are packed in order into columns of
 * one big or up to two small, with sizes taken from the subclass's Typesetting array. An x
 * position is a sum over earlier columns, and a y value is chosen by size and row. bigItemWidth
 * and smallItemWidth must be set before positions are read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix
{
	public abstract class SubPanelTypesettingProxyBase : BaseProxy
	{
		public int ItemCount { get; private set; }
		
		public float bigItemWidth;
		public float smallItemWidth;
		List<ItemGroupData> _itemGroupDatas;

		protected SubPanelTypesettingProxyBase(string proxyName) : base(proxyName)
		{
		}

		#region 抽象属性

		public abstract float OneItemY { get; }
		public abstract float TwoItemFirstY { get; }
		public abstract float TwoItemSecondY { get; }
		public abstract float FirstItemOffset { get; }
		public abstract float Spacing { get; }
		public abstract float LastItemOffset { get; }
		
		public abstract ItemSize[] Typesetting { get; }
		
		#endregion

		public void Init(int itemCount)
		{
			//默认加两个
			for (int i = 0; i < itemCount + 2; i++)
			{
				AddItem();
			}
		}
		
		public void AddItem()
		{
			ItemCount++;
			AddToGroupDatas();
		}

		public void RemoveItem()
		{
			ItemCount--;
			RemoveFromGroupDatas();
		}
		
		public float GetLength()
		{
			// This is the x of the last item's column, minus the trailing spacing, plus the end
			// offset.
			return GetLength(ItemCount - 1) - Spacing + LastItemOffset;
		}

		public Vector2 GetPos(int index)
		{
			Vector2 pos = Vector2.zero;
			ItemSize itemSize = GetItemSize(index);
			Vector2 ids = GetIndex(index);
			pos.x = GetLength(index);
			if (itemSize == ItemSize.Big)
			{
				pos.y = OneItemY;
			}
			else if (ids.y == 0)
			{
				pos.y = TwoItemFirstY;
			}
			else if (ids.y == 1)
			{
				pos.y = TwoItemSecondY;
			}

			return pos;
		}

		public ItemSize GetItemSize(int index)
		{
			// Indices past the Typesetting array are laid out as small items.
			if (index >= Typesetting.Length)
			{
				return ItemSize.Small;
			}
			return Typesetting[index];
		}
		
		#region 私有方法
		
		/// <summary>
		/// Example: Typesetting of Big, Small, Small with big width 300, spacing 20 and
		/// FirstItemOffset 50 gives columns [Big] and [Small, Small]. Index 2 is in column 1, so x
		/// = 50 + 300 + 20 = 370, and its y is TwoItemSecondY.
		/// </summary>
		float GetLength(int targetIndex)
		{
			float sum = 0;

			sum += FirstItemOffset;
			
			int count = (int) GetIndex(targetIndex).x;
			for (int i = 0; i < count; i++)
			{
				if (_itemGroupDatas[i].GroupData[0] == ItemSize.Big)
				{
					sum += bigItemWidth;
				}
				else if(_itemGroupDatas[i].GroupData[0] == ItemSize.Small)
				{
					sum += smallItemWidth;
				}
			}
			sum += count * Spacing;

			return sum;
		}
		
		/// <summary>
		/// Returns the (column, row) of the index-th item, or (-1, -1) when out of range. In that
		/// case GetLength skips its loop and yields FirstItemOffset minus Spacing.
		/// </summary>
		Vector2 GetIndex(int index)
		{
			int count = 0;
			for (int i = 0; i < _itemGroupDatas.Count; i++)
			{
				for (int j = 0; j < _itemGroupDatas[i].GroupData.Count; j++)
				{
					count++;
					if (count - 1 == index)
					{
						return new Vector2(i, j);
					}
				}
			}

			return -Vector2.one;
		}

		void AddToGroupDatas()
		{
			// ItemCount has already been incremented, so ItemCount - 1 is the index of the item
			// being added.
			ItemSize itemSize = GetItemSize(ItemCount - 1);
			if (_itemGroupDatas == null)
			{
				_itemGroupDatas = new List<ItemGroupData>();
				CreateNewGroupAddToData(itemSize);
				return;
			}

			if (_itemGroupDatas[_itemGroupDatas.Count - 1].IsFull(itemSize))
			{
				CreateNewGroupAddToData(itemSize);
				return;
			}
			_itemGroupDatas[_itemGroupDatas.Count - 1].AddItem(itemSize);
		}

		void RemoveFromGroupDatas()
		{
			if (_itemGroupDatas == null || _itemGroupDatas.Count == 0)
			{
				return;
			}

			// Removal undoes the last AddItem: it drops the last item, and the column too if it
			// becomes empty.
			ItemGroupData itemGroupData = _itemGroupDatas[_itemGroupDatas.Count - 1];
			itemGroupData.RemoveItem();
			if (itemGroupData.IsEmpty())
			{
				_itemGroupDatas.RemoveAt(_itemGroupDatas.Count - 1);
			}
		}

		void CreateNewGroupAddToData(ItemSize size)
		{
			ItemGroupData data = new ItemGroupData();
			data.AddItem(size);
			_itemGroupDatas.Add(data);
		}

		#endregion

	}
}
