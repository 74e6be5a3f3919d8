/*
 * Builds and caches lock information for the decoration toolbar, one array per category in
 * typeInfoDic. The first Get*ToolInfo(length) call for a category takes that category's show order
 * from DIYWorkshopProxy and builds `length` ToolItemInfo entries. An unlocked item gets -1, or 0
 * if it is among the first five and listed in DIYDecorationToolBarProxy's need-show-unlock list; a
 * locked item gets its cost. Later calls only read the cached types. Stamps are first reordered so
 * that types in MapItemProxy.gameUseStampType lead. SetItemInfo copies one cached array into
 * currentItemInfoList, and OnRegistered must run before any of these since it creates both
 * collections.
 */
namespace Hotfix.VehicleWorld
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	
	//记录工具栏中钥匙信息代理
		public class DecorationToolLockStateInfoProxy : BaseProxy
	{
		public new const string NAME = "DecorationToolLockStateInfoProxy";
		//后端给到当前展示的钥匙状态的信息
		public List<DIYWorkshopProxy.ToolItemInfo> currentItemInfoList;
		//装点信息字典
		public Dictionary<DIYDecorationToolBarProxy.DecorationType, DIYWorkshopProxy.ToolItemInfo[]> typeInfoDic;
		
		public DecorationToolLockStateInfoProxy(): base("DecorationToolLockStateInfoProxy")
		{

		}

		protected override void OnRegistered()
		{
			// Both are created only here, so every other method throws if called before
			// registration.
			typeInfoDic = new Dictionary<DIYDecorationToolBarProxy.DecorationType, DIYWorkshopProxy.ToolItemInfo[]>();
			currentItemInfoList = new List<DIYWorkshopProxy.ToolItemInfo>();
		}
		
		
		protected override void OnRemoved()
		{

		}

		/// <summary>
		/// length must not exceed the number of brushes in show order, or indexing temList throws.
		/// The lock info is built and cached in typeInfoDic only on the first call for this type.
		/// Later calls skip that block and return the types read from the cached info.
		/// </summary>
		public int[] GetBrushToolInfo(int length)
		{
			// temp always has `length` slots. On the cached path, slots past the cached array's
			// length stay 0.
			int[] temp = new int [length];
			//如果大字典里面没有这种类型的，添加工具类型
			if (!typeInfoDic.ContainsKey(DIYDecorationToolBarProxy.DecorationType.Brush))
			{
				DIYWorkshopProxy workshopProxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>("DIYWorkshopProxy");
				DIYDecorationToolBarProxy decorationProxy = AppCore.Facade.GetProxy<DIYDecorationToolBarProxy>("DIYDecorationToolBarProxy");
				List<DIYWorkshopProxy.UIItemData<LoadAssetsDataProxy.BrushType>> temList = workshopProxy.GetPropShowOrder<LoadAssetsDataProxy.BrushType>(MapItemProxy.AllPropType.刷子);
				DIYWorkshopProxy.ToolItemInfo[] arr = new DIYWorkshopProxy.ToolItemInfo[length];
				
				for (int i = 0; i < length; i++)
				{
					temp[i] = (int)temList[i].type;
					arr[i] = new DIYWorkshopProxy.ToolItemInfo();
					if (temList[i].isUnlock)
					{
						arr[i].lockInfo = -1;
						// For example, if the list holds type 5 and the unlocked item at index 2
						// is type 5, it gets 0. The same type at index 6 would keep -1, because
						// only positions 0–4 are checked.
						if (decorationProxy.needShowUnlockBrushList!=null &&decorationProxy.needShowUnlockBrushList.Count>0)
						{
							arr[i].lockInfo = -1;
							for (int j = 0; j < decorationProxy.needShowUnlockBrushList.Count; j++)
							{ 
								if (i < 5 && temp[i] == (int)decorationProxy.needShowUnlockBrushList[j])
								{
									arr[i].lockInfo = 0;
									break;
								}
							}
						}
					}
					else
					{
						arr[i].lockInfo = temList[i].cost;
					}

					// Stored so ReadCachedTypes can rebuild the type array on later calls.
					arr[i].type = temp[i];
				}
				// Nothing shown removes entries, so this array is what later calls and SetItemInfo
				// read.
				typeInfoDic.Add(DIYDecorationToolBarProxy.DecorationType.Brush, arr);
			}
			else
			{
				ReadCachedTypes(DIYDecorationToolBarProxy.DecorationType.Brush, temp);
			}
			return temp;
		}
		
		/// <summary>
		/// Same steps as the brush version, using the spray show order and needShowUnlockSprayList.
		/// </summary>
		public int[] GetSprayToolInfo(int length)
		{
			int[] temp = new int [length];
			if (!typeInfoDic.ContainsKey(DIYDecorationToolBarProxy.DecorationType.Spray))
			{
				DIYWorkshopProxy workshopProxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>("DIYWorkshopProxy");
				DIYDecorationToolBarProxy decorationProxy = AppCore.Facade.GetProxy<DIYDecorationToolBarProxy>("DIYDecorationToolBarProxy");
				List<DIYWorkshopProxy.UIItemData<LoadAssetsDataProxy.SprayType>> temList = workshopProxy.GetPropShowOrder<LoadAssetsDataProxy.SprayType>(MapItemProxy.AllPropType.喷漆);
				DIYWorkshopProxy.ToolItemInfo[] arr = new DIYWorkshopProxy.ToolItemInfo[length];

				for (int i = 0; i < length; i++)
				{
					temp[i] = (int)temList[i].type;
					arr[i] = new DIYWorkshopProxy.ToolItemInfo();
					if (temList[i].isUnlock)
					{
						arr[i].lockInfo = -1;
						if (decorationProxy.needShowUnlockSprayList!=null &&decorationProxy.needShowUnlockSprayList.Count>0)
						{
							arr[i].lockInfo = -1;
							for (int j = 0; j < decorationProxy.needShowUnlockSprayList.Count; j++)
							{ 
								if (i < 5 && temp[i] == (int)decorationProxy.needShowUnlockSprayList[j])
								{
									arr[i].lockInfo = 0;
									break;
								}
							}
						}
						
					}
					else
					{
						arr[i].lockInfo = temList[i].cost;
					}
					arr[i].type = temp[i];
				}
				typeInfoDic.Add(DIYDecorationToolBarProxy.DecorationType.Spray, arr);
			}
			else
			{
				ReadCachedTypes(DIYDecorationToolBarProxy.DecorationType.Spray, temp);
			}
			
			return temp;
		}
	
		
		/// <summary>
		/// Same pattern, but the stamp show order is reordered before indexing.
		/// </summary>
		public int[] GetStampToolInfo(int length)
		{
			int[] temp = new int [length];

			if (!typeInfoDic.ContainsKey(DIYDecorationToolBarProxy.DecorationType.Stamp))
			{
				MapItemProxy mapItemProxy = AppCore.Facade.GetProxy<MapItemProxy>("MapItemProxy");
				DIYWorkshopProxy workshopProxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>("DIYWorkshopProxy");
				DIYDecorationToolBarProxy decorationProxy = AppCore.Facade.GetProxy<DIYDecorationToolBarProxy>("DIYDecorationToolBarProxy");
				
				List<DIYWorkshopProxy.UIItemData<LoadAssetsDataProxy.StampType>> temList = 
					workshopProxy.GetPropShowOrder<LoadAssetsDataProxy.StampType>(MapItemProxy.AllPropType.印章);
				

				// Keeps show order among stamps whose type is in gameUseStampType. finalList then
				// appends what Utility.GetExpect returns for the full and used arrays.
				List<DIYWorkshopProxy.UIItemData<LoadAssetsDataProxy.StampType>> useList = new List<DIYWorkshopProxy.UIItemData<LoadAssetsDataProxy.StampType>>();
				for (int i = 0; i < temList.Count; i++)
				{
					if (mapItemProxy.gameUseStampType.Contains(temList[i].type))
					{
						useList.Add(temList[i]);
					}
				}

				List<DIYWorkshopProxy.UIItemData<LoadAssetsDataProxy.StampType>> finalList =
					new List<DIYWorkshopProxy.UIItemData<LoadAssetsDataProxy.StampType>>();
				finalList.AddRange(useList);
				finalList.AddRange(Utility.GetExpect(temList.ToArray(), useList.ToArray()));

				DIYWorkshopProxy.ToolItemInfo[] arr = new DIYWorkshopProxy.ToolItemInfo[length];
				// Indexes finalList, so the i < 5 check applies to the reordered positions.
				// `length` must not exceed finalList.Count.
				for (int i = 0; i < length; i++)
				{
					temp[i] = (int)finalList[i].type;
					arr[i] = new DIYWorkshopProxy.ToolItemInfo();
					if (finalList[i].isUnlock)
					{
						arr[i].lockInfo = -1;
						if (decorationProxy.needShowUnlockStampList!=null &&decorationProxy.needShowUnlockStampList.Count>0)
						{
							for (int j = 0; j < decorationProxy.needShowUnlockStampList.Count; j++)
							{ 
								if (i < 5 && temp[i] == (int)decorationProxy.needShowUnlockStampList[j])
								{
									arr[i].lockInfo = 0;
									break;
								}
							}
						}
					}
					else
					{
						arr[i].lockInfo = finalList[i].cost;
					}
					arr[i].type = temp[i];
				}
				typeInfoDic.Add(DIYDecorationToolBarProxy.DecorationType.Stamp, arr);
			}
			else
			{
				ReadCachedTypes(DIYDecorationToolBarProxy.DecorationType.Stamp, temp);
			}
			return temp;
		}
		
		/// <summary>
		/// Same steps as the brush version, using the decal show order and needShowUnlockDecalList.
		/// </summary>
		public int[] GetDecalToolInfo(int length)
		{
			int[] temp = new int [length];
			if (!typeInfoDic.ContainsKey(DIYDecorationToolBarProxy.DecorationType.Decal))
			{
				DIYWorkshopProxy workshopProxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>("DIYWorkshopProxy");
				DIYDecorationToolBarProxy decorationProxy = AppCore.Facade.GetProxy<DIYDecorationToolBarProxy>("DIYDecorationToolBarProxy");
				List<DIYWorkshopProxy.UIItemData<LoadAssetsDataProxy.DecalType>> temList = workshopProxy.GetPropShowOrder<LoadAssetsDataProxy.DecalType>(MapItemProxy.AllPropType.贴纸);
				DIYWorkshopProxy.ToolItemInfo[] arr = new DIYWorkshopProxy.ToolItemInfo[length];

				for (int i = 0; i < length; i++)
				{
					temp[i] = (int)temList[i].type;
					arr[i] = new DIYWorkshopProxy.ToolItemInfo();
					if (temList[i].isUnlock)
					{
						arr[i].lockInfo = -1;
						if (decorationProxy.needShowUnlockDecalList!=null &&decorationProxy.needShowUnlockDecalList.Count>0)
						{
							for (int j = 0; j < decorationProxy.needShowUnlockDecalList.Count; j++)
							{ 
								if (i < 5 && temp[i] == (int)decorationProxy.needShowUnlockDecalList[j])
								{
									arr[i].lockInfo = 0;
									break;
								}
							}
						}
					}
					else
					{
						arr[i].lockInfo = temList[i].cost;
					}
					arr[i].type = temp[i];
				}
				typeInfoDic.Add(DIYDecorationToolBarProxy.DecorationType.Decal, arr);
			}
			else
			{
				ReadCachedTypes(DIYDecorationToolBarProxy.DecorationType.Decal, temp);
			}
			
			return temp;
		}

		/// <summary>
		/// Fills temp with the tool types cached for this type by an earlier call.
		/// </summary>
		private void ReadCachedTypes(DIYDecorationToolBarProxy.DecorationType type, int[] temp)
		{
			// Only called after ContainsKey succeeded, so the key is present. The loop stops at
			// the shorter of the two arrays.
			DIYWorkshopProxy.ToolItemInfo[] cached = typeInfoDic[type];
			for (int i = 0; i < temp.Length && i < cached.Length; i++)
			{
				temp[i] = cached[i].type;
			}
		}

		//前端点击显示
		public void SetItemInfo(DIYDecorationToolBarProxy.DecorationType type)
		{
			// The old list object is emptied before being replaced by a fresh copy. Throws
			// KeyNotFoundException if no Get*ToolInfo call has cached this type yet.
			currentItemInfoList.Clear();
			currentItemInfoList = typeInfoDic[type].ToList();
		}

	}
}
