/*
 * Builds the fresh-food area of the supermarket and drives its two-door fridge. InitArea lets the
 * base create an empty furniture list. It then attaches three furniture widgets, found by path
 * under this transform, and initializes each with the same unlocked-tool lists. The fridge widget
 * splits its tools into a left and a right group and keeps them unclickable until their door has
 * slid. Its press and release handlers share flags so that only one door animation runs at a time.
 */
using System;
using System.Collections.Generic;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland {
	public class HlSuperMarketFreshFoodArea : HlSupermarketAreaBaseWidget
	{
		protected HlSuperMarketFreshFoodArea(Transform transform)
			: base(transform)
		{
		}

		public override async UniTask InitArea(HlSuperMarketProxy.SuperMarketAreaType areaType,
			List<string> newShowUnlockTool, List<string> unlockTool)
		{
			await base.InitArea(areaType, newShowUnlockTool, unlockTool);
			// The base may have returned early, or the widget may have been disposed during the
			// await; either way nothing below should touch the transform.
			if (this.IsDisposed)
			{
				return;
			}

			var tHlSuperMarketFurnitureCarb =
				this.AddWidget<HlSuperMarketFurnitureCarb>(BaseView.FindObject("主食区/冷鲜_家具_主食架", this.transform).transform);
			// The order of adding sets the order GetTargetFurniture searches in: Carb, then
			// Fridge, then Freezer.
			this._furnitureWidgets.Add(tHlSuperMarketFurnitureCarb);
			var tHlSuperMarketFurnitureFridge =
				this.AddWidget<HlSuperMarketFurnitureFridge>(BaseView.FindObject("冰箱区/冷鲜_家具_冰箱", this.transform).transform);
			this._furnitureWidgets.Add(tHlSuperMarketFurnitureFridge);
			var tHlSuperMarketFurnitureFreezer =
				this.AddWidget<HlSuperMarketFurnitureFreezer>(BaseView.FindObject("冰柜区/冷鲜_家具_冰柜", this.transform).transform);
			this._furnitureWidgets.Add(tHlSuperMarketFurnitureFreezer);
			// Init runs only after all three widgets are in the list, and each receives the same
			// two tool lists.
			for (int i = 0; i < this._furnitureWidgets.Count; i++)
			{
				this._furnitureWidgets[i].Init(newShowUnlockTool, unlockTool);
			}
		}
	}

	public class HlSuperMarketFurnitureCarb : HlSuperMarketFurnitureBaseWidget {
		protected HlSuperMarketFurnitureCarb(Transform trans)
			: base(trans)
		{
		}
	}

	public class HlSuperMarketFurnitureFreezer : HlSuperMarketFurnitureBaseWidget {
		protected HlSuperMarketFurnitureFreezer(Transform trans)
			: base(trans)
		{
		}
	}

	public class HlSuperMarketFurnitureFridge : HlSuperMarketFurnitureBaseWidget {
		private Transform _rightDoor;

		private Transform _leftDoor;

		private BoxCollider _leftBox;

		private BoxCollider _rightBox;

		private List<HlSuperMarketMultiToolBaseWidget> _rightToolList;

		private List<HlSuperMarketMultiToolBaseWidget> _leftToolList;

		protected Ray _ray;

		protected RaycastHit[] _hits;

		/// <summary>
		/// The fridge starts as 全关, the only state from which a release opens a side; a release in
		/// any other state goes back to 全关.
		/// </summary>
		private FridgeState _currenFridgeState = FridgeState.全关;

		private bool _isClicking;

		private bool _isClickRight;

		/// <summary>
		/// This is cleared on press and set again only in a door tween's OnComplete, so presses
		/// during a 0.3 s slide are ignored.
		/// </summary>
		private bool _isCanClick = true;

		protected HlSuperMarketFurnitureFridge(Transform trans)
			: base(trans)
		{
		}

		private enum FridgeState {
			开左侧,
			全关,
			开右侧,
		}

		public override void Init(List<string> newShowUnlockTool, List<string> unlockTool)
		{
			base.Init(newShowUnlockTool, unlockTool);
			this._rightDoor = BaseView.FindObject(
				"汉字主版本_精灵岛_超市_冷鲜区_冷藏柜/汉字主版本_精灵岛_超市_冷鲜区_冷藏柜门-后",
				this._handleGo.transform).transform;
			this._leftDoor = BaseView.FindObject(
				"汉字主版本_精灵岛_超市_冷鲜区_冷藏柜/汉字主版本_精灵岛_超市_冷鲜区_冷藏柜门-前",
				this._handleGo.transform).transform;
			// This relies on the prefab's child order: the first child's fifth and sixth children
			// hold the right and left door colliders.
			this._rightBox = this._handleGo.transform.GetChild(0).GetChild(4).GetComponent<BoxCollider>();
			this._leftBox = this._handleGo.transform.GetChild(0).GetChild(5).GetComponent<BoxCollider>();
			this._rightToolList = new List<HlSuperMarketMultiToolBaseWidget>();
			this._leftToolList = new List<HlSuperMarketMultiToolBaseWidget>();
			// Tools 0–2 go to the left group and tools 3–6 to the right, so _tools must hold at
			// least seven entries.
			for (int i = 0; i < 3; i++)
			{
				this._leftToolList.Add(this._tools[i]);
			}

			for (int i = 3; i < 7; i++)
			{
				this._rightToolList.Add(this._tools[i]);
			}

			// Every tool starts unclickable; only the group behind a door that has just slid gets
			// its colliders back.
			for (int i = 0; i < this._tools.Count; i++)
			{
				this._tools[i]._tempTool.BoxCollider.enabled = false;
			}
		}

		protected override void ClickDown(PointerEventData data)
		{
			base.ClickDown(data);
			// A press during an animation returns before _isClicking is set, so the matching
			// release also does nothing.
			if (!this._isCanClick)
			{
				return;
			}

			this._isCanClick = false;
			this._ray = this._superMarketProxy.mainCamera.ScreenPointToRay(Input.mousePosition);
			// All hits along the ray are checked, not only the nearest, so a collider whose name
			// contains "Right" anywhere on the ray marks the press as right-side.
			this._hits = Physics.RaycastAll(this._ray);
			this._isClickRight = false;
			if (null != this._hits && this._hits.Length > 0)
			{
				for (int i = 0; i < this._hits.Length; i++)
				{
					if (null != this._hits[i].collider && this._hits[i].collider.name.Contains("Right"))
					{
						this._isClickRight = true;
						break;
					}
				}
			}

			this._isClicking = true;
		}

		protected override void ClickUp(PointerEventData data) {
			base.ClickUp(data);
			if (!this._isClicking) {
				return;
			}

			this._isClicking = false;
			if (this._isClickRight) {
				// A right press while 全关 moves to 开右侧: it disables the right door's collider,
				// slides the right door to local X -0.053, then re-enables presses and the right
				// tools.
				if (this._currenFridgeState == FridgeState.全关) {
					this._currenFridgeState = FridgeState.开右侧;
					this._rightBox.enabled = false;
					// DOKill stops any running tween on the door first, so two moves never fight
					// over its position.
					this._rightDoor.DOKill();
					this._rightDoor.DOLocalMoveX(-0.053f, 0.3f).SetEase(Ease.Linear).SetLink(this._rightDoor.gameObject).OnComplete(delegate {
						this._isCanClick = true;
						for (int j = 0; j < this._rightToolList.Count; j++) {
							this._rightToolList[j]._tempTool.BoxCollider.enabled = true;
						}
					});
				}
				else {
					// A right press in any other state returns to 全关 by ending input on the left
					// tools, disabling their colliders and sliding the left door to -0.032 before
					// restoring its collider.
					this._currenFridgeState = FridgeState.全关;
					for (int i = 0; i < this._leftToolList.Count; i++) {
						this._leftToolList[i]._tempTool.ForceEndInput();
						this._leftToolList[i]._tempTool.BoxCollider.enabled = false;
					}

					this._leftDoor.DOKill();
					this._leftDoor.DOLocalMoveX(-0.032f, 0.3f).SetEase(Ease.Linear).SetLink(this._leftDoor.gameObject).OnComplete(delegate {
						this._isCanClick = true;
						this._leftBox.enabled = true;
					});
				}
			}
			else if (this._currenFridgeState == FridgeState.全关) {
				// A non-right press while 全关 moves to 开左侧 by sliding the left door to -1.283 and
				// then enabling the left tools.
				this._currenFridgeState = FridgeState.开左侧;
				this._leftBox.enabled = false;
				this._leftDoor.DOKill();
				this._leftDoor.DOLocalMoveX(-1.283f, 0.3f).SetEase(Ease.Linear).SetLink(this._leftDoor.gameObject).OnComplete(delegate {
					this._isCanClick = true;
					for (int j = 0; j < this._leftToolList.Count; j++) {
						this._leftToolList[j]._tempTool.BoxCollider.enabled = true;
					}
				});
			}
			else {
				// A non-right press in any other state returns to 全关 through the right tools and
				// the right door, the same way the right-press branch does with the left side.
				this._currenFridgeState = FridgeState.全关;
				for (int i = 0; i < this._rightToolList.Count; i++) {
					this._rightToolList[i]._tempTool.ForceEndInput();
					this._rightToolList[i]._tempTool.BoxCollider.enabled = false;
				}

				this._rightDoor.DOKill();
				this._rightDoor.DOLocalMoveX(-1.314f, 0.3f).SetEase(Ease.Linear).SetLink(this._rightDoor.gameObject).OnComplete(delegate {
					this._isCanClick = true;
					this._rightBox.enabled = true;
				});
			}
		}
	}
}
