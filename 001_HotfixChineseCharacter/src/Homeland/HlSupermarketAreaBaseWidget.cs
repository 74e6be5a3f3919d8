/*
 * Base class for supermarket areas. It records the area type and owns the furniture list that
 * subclasses fill after awaiting InitArea. Tool lookup and interactivity changes are passed on to
 * that furniture.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using XPI;
namespace Hotfix.ChineseCharacter.Homeland {
	public class HlSupermarketAreaBaseWidget : BaseWidget
	{
		protected HlSuperMarketProxy.SuperMarketAreaType _areaType;

		protected List<HlSuperMarketFurnitureBaseWidget> _furnitureWidgets;

		protected HlSupermarketAreaBaseWidget(UnityEngine.Transform transform)
			: base(transform)
		{
		}

		public virtual async UniTask InitArea(HlSuperMarketProxy.SuperMarketAreaType areaType,
			List<string> newShowUnlockTool, List<string> unlockTool)
		{
			// Awaiting an already-completed task keeps the method async, and the disposal check
			// still guards the subclasses.
			await UniTask.CompletedTask.SuppressCancellationThrow();
			if (this.IsDisposed)
			{
				return;
			}

			this._areaType = areaType;
			Log.Info($"初始化：{this._areaType}");
			// The list is recreated on every call; GetTargetFurniture and SetInteractive use it,
			// so they must run after InitArea.
			this._furnitureWidgets = new List<HlSuperMarketFurnitureBaseWidget>();
		}

		public virtual HlSuperMarketFurnitureBaseWidget GetTargetFurniture(string toolName)
		{
			// Both tests run on each furniture before moving on, so the first furniture in list
			// order that matches either test wins; the method returns null if none match.
			for (int i = 0; i < this._furnitureWidgets.Count; i++)
			{
				if (toolName.Contains(this._furnitureWidgets[i].transform.name))
				{
					return this._furnitureWidgets[i];
				}

				if (this._furnitureWidgets[i].CheckIsToolIn(toolName))
				{
					return this._furnitureWidgets[i];
				}
			}

			return null;
		}

		public virtual void SetInteractive(bool isInteractive)
		{
			for (int i = 0; i < this._furnitureWidgets.Count; i++)
			{
				this._furnitureWidgets[i].SetInteractive(isInteractive);
			}
		}
	}
}
