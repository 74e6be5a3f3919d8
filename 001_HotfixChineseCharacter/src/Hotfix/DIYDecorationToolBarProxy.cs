/*
 * Keeps the DIY decoration toolbar's data for four categories (brush, stamp, decal, spray). The
 * show-order item lists come from DIYWorkshopProxy.GetPropShowOrder, filled by UpdateData; the
 * brush list is also filled on first use by the two brush getters. Separate "need show unlock"
 * lists are read from SaveDataProxy by the Init methods. The matching SetShowed methods clear them
 * in memory and in the save. DecorationToolLockStateInfoProxy reads these unlock lists when it
 * builds its lock info, so each Init call has to come before that build to have any effect.
 */
namespace Hotfix.VehicleWorld
{
	using System.Collections.Generic;
	

	//装点工具栏
		public class DIYDecorationToolBarProxy : BaseProxy
	{
		public new const string NAME = "DIYDecorationToolBarProxy";
		public bool isOneFinger;

		/// <summary>
		/// Show-order items per category. Stamp, decal and spray stay null until UpdateData is
		/// called for them; brush is also loaded by the brush getters.
		/// </summary>
		public List<DIYWorkshopProxy.UIItemData<LoadAssetsDataProxy.BrushType>> brushDataList;
		public List<DIYWorkshopProxy.UIItemData<LoadAssetsDataProxy.StampType>> stampDataList;
		public List<DIYWorkshopProxy.UIItemData<LoadAssetsDataProxy.DecalType>>  decalDataList;
		public List<DIYWorkshopProxy.UIItemData<LoadAssetsDataProxy.SprayType>> sprayDataList;
		/// <summary>
		/// Types SaveDataProxy reports as still needing their unlock shown. Each is null until its
		/// Init method runs and is set back to null by its SetShowed method.
		/// </summary>
		public List<LoadAssetsDataProxy.BrushType> needShowUnlockBrushList;
		public List<LoadAssetsDataProxy.StampType> needShowUnlockStampList;
		public List<LoadAssetsDataProxy.DecalType> needShowUnlockDecalList;
		public List<LoadAssetsDataProxy.SprayType> needShowUnlockSprayList;
		public readonly float itemSpacing = 0.41062f;
		/// <summary>
		/// Per-category values, 10 apart, descending from brush 3040 to spray 3010.
		/// </summary>
		public readonly int brushItemQueue = 3040;
		public readonly int stampItemQueue = 3030;
		public readonly int decalItemQueue = 3020;
		public readonly int sprayItemQueue = 3010;
		public readonly float barOpenLength = 2.27f;

		public DIYDecorationToolBarProxy() : base("DIYDecorationToolBarProxy")
		{
			
		}


		protected override void OnRegistered()
		{
			
		}

		protected override void OnRemoved()
		{

		}

		public void InitNeedShowUnlockBrush()
		{
			// Replaces any earlier list. A second call discards the first result.
			needShowUnlockBrushList = SaveDataProxy.GetNeedShowUnlockList<LoadAssetsDataProxy.BrushType>();
		}

		public void InitNeedShowUnlockSpray()
		{
			needShowUnlockSprayList = SaveDataProxy.GetNeedShowUnlockList<LoadAssetsDataProxy.SprayType>();
		}

		public void InitNeedShowUnlockStamp()
		{
			needShowUnlockStampList = SaveDataProxy.GetNeedShowUnlockList<LoadAssetsDataProxy.StampType>();
		}

		public void InitNeedShowUnlockDecal()
		{
			needShowUnlockDecalList = SaveDataProxy.GetNeedShowUnlockList<LoadAssetsDataProxy.DecalType>();
		}

		/// <summary>
		/// The null guard means the save is only touched if Init ran and the list wasn't already
		/// consumed. A repeat call does nothing.
		/// </summary>
		public void SetShowedUnlockBrush()
		{
			if (needShowUnlockBrushList != null)
			{
				needShowUnlockBrushList.Clear();
				needShowUnlockBrushList = null;
				SaveDataProxy.RemoveNeedShowUnlockProp<LoadAssetsDataProxy.BrushType>();
			}
		}

		public void SetShowedUnlockSpray()
		{
			if (needShowUnlockSprayList != null)
			{
				needShowUnlockSprayList.Clear();
				needShowUnlockSprayList = null;
				SaveDataProxy.RemoveNeedShowUnlockProp<LoadAssetsDataProxy.SprayType>();
			}
		}

		public void SetShowedUnlockStamp()
		{
			if (needShowUnlockStampList != null)
			{
				needShowUnlockStampList.Clear();
				needShowUnlockStampList = null;
				SaveDataProxy.RemoveNeedShowUnlockProp<LoadAssetsDataProxy.StampType>();
			}
		}

		public void SetShowedUnlockDecal()
		{
			if (needShowUnlockDecalList != null)
			{
				needShowUnlockDecalList.Clear();
				needShowUnlockDecalList = null;
				SaveDataProxy.RemoveNeedShowUnlockProp<LoadAssetsDataProxy.DecalType>();
			}
		}

		/// <summary>
		/// Reuses the cached brush list until UpdateData(Brush) replaces it. It returns the enum
		/// values as ints in show order; an empty list gives an empty array.
		/// </summary>
		public int[] GetBrushUITypes()
		{
			if (brushDataList == null)
			{
				DIYWorkshopProxy workshopProxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>("DIYWorkshopProxy");
				brushDataList = workshopProxy.GetPropShowOrder<LoadAssetsDataProxy.BrushType>(MapItemProxy.AllPropType.刷子);
			}
		
			int length = brushDataList.Count;
			int[] temp = new int[length];
			for (int i = 0; i < length; i++)
			{
				temp[i] = (int)brushDataList[i].type;
			}

			return temp;
		}

		/// <summary>
		/// Output is index-aligned with GetBrushUITypes. An unlocked item gives -1, a locked one
		/// its cost. For example, [unlocked, locked costing 30] becomes [-1, 30].
		/// </summary>
		public int[] GetBrushLockStateInfo()
		{
			if (brushDataList == null)
			{
				DIYWorkshopProxy workshopProxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>("DIYWorkshopProxy");
				brushDataList = workshopProxy.GetPropShowOrder<LoadAssetsDataProxy.BrushType>(MapItemProxy.AllPropType.刷子);
			}
		
			int length = brushDataList.Count;
			int[] temp = new int[length];
			for (int i = 0; i < length; i++)
			{
				if (brushDataList[i].isUnlock)
				{
					temp[i] = -1;
				}
				else
				{
					temp[i] = brushDataList[i].cost;
				}
			}

			return temp;

		}


		/// <summary>
		/// The explicit values 0–3 also serve as the keys of
		/// DecorationToolLockStateInfoProxy.typeInfoDic.
		/// </summary>
		public enum DecorationType
		{
			Brush = 0,
			Stamp = 1,
			Decal = 2,
			Spray = 3
		}

		/// <summary>
		/// Always refetches, even if the list is already loaded, so the show order and lock state
		/// are current afterwards. A value outside the four cases changes nothing.
		/// </summary>
		public void UpdateData(DecorationType t)
		{
			DIYWorkshopProxy workshopProxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>("DIYWorkshopProxy");
			switch (t)
			{
				case DIYDecorationToolBarProxy.DecorationType.Brush:
					brushDataList = workshopProxy.GetPropShowOrder<LoadAssetsDataProxy.BrushType>(MapItemProxy.AllPropType.刷子);
					break;
				case DIYDecorationToolBarProxy.DecorationType.Spray:
					sprayDataList = workshopProxy.GetPropShowOrder<LoadAssetsDataProxy.SprayType>(MapItemProxy.AllPropType.喷漆);
					break;
				case DIYDecorationToolBarProxy.DecorationType.Stamp:
					stampDataList = workshopProxy.GetPropShowOrder<LoadAssetsDataProxy.StampType>(MapItemProxy.AllPropType.印章);
					break;
				case DIYDecorationToolBarProxy.DecorationType.Decal:
					decalDataList = workshopProxy.GetPropShowOrder<LoadAssetsDataProxy.DecalType>(MapItemProxy.AllPropType.贴纸);
					break;
			}
		}
	}
}
