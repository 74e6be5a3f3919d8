/*
 * Runs a horizontal picker of seven vehicle-type items for the DIY workshop. InitUI loads one item
 * prefab and clones it into seven fixed slots 365 apart; if some unlocked types still wait for
 * their unlock display, it swaps the last of them into the center slot. A show notification starts
 * ShowUI, which plays that center item's animation when needed, scales in the sure button and only
 * then wires the drag and click handlers. Dragging shifts every item by a clamped offset kept in
 * _dragSum, and releasing snaps to the nearest slot. ConfirmSelect removes the handlers and tweens
 * the panel away, then announces the chosen type if it is unlocked.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using App.Main;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_DIYChoiceVehicleTypeMediator : ViewMediator
    {
        #region componentDefine

        public const string NAME = "UI_Wnd_DIYChoiceVehicleTypeMediator";

        private readonly UI_Wnd_DIYChoiceVehicleTypeView _view;
        /// <summary>
        /// Seven slot positions one cell apart, with index 3 at x = 0; InitUI builds one item per
        /// entry, so this length sets the item count.
        /// </summary>
        private readonly Vector2[] _itemPositions =
        {
            new Vector2(-1095,  45),
            new Vector2( -730,  45),
            new Vector2( -365,  45),
            new Vector2(    0,  45),
            new Vector2(  365,  45),
            new Vector2(  730,  45),
            new Vector2( 1095,  45),
        };

        /// <summary>
        /// Index of the middle slot, whose item is the selection at rest; Snap and ItemOnClick turn
        /// offsets into item indices relative to it.
        /// </summary>
        private readonly int _centerIndex = 3;
        private readonly float _cellInterval = 365;  //两个选项之间的间距
        /// <summary>
        /// The limits equal the outer slot positions, so _dragSum stays within three cells either
        /// side and any index derived from it stays between 0 and 6.
        /// </summary>
        private readonly float _minLimted = -1095;    //最小滚动限制
        private readonly float _maxLimted = 1095;     //最大滚动限制

        private ResManagerProxy _resProxy;
        /// <summary>
        /// Total horizontal offset applied to all items; zero is the initial layout, and dividing
        /// by _cellInterval gives how many slots the row has moved.
        /// </summary>
        private float _dragSum;
        private DIYChoiceTypeItemWidget[] _items;
        private Tweener _snapTween;
        private LoadAssetsDataProxy.VehicleType _selectedVehicle;  //当前选择的车型
        private RectTransform _sureBtnRT;
        /// <summary>
        /// Set once a selection is confirmed; it blocks drag handling, clicks and repeat
        /// confirmations until ShowSureButton clears it.
        /// </summary>
        private bool _isConfire;
        private Button _sureBtn;
        private SArea _area;
        private CoroutineID _coroutine;
        private CoroutineID _hideCor;
        private List<LoadAssetsDataProxy.VehicleType> _needShowVehicleList; //需要展示解锁感叹号的车辆
        /// <summary>
        /// True from the start of a drag until a snap tween completes; Snap does nothing without it
        /// and ItemOnClick ignores clicks while it is set.
        /// </summary>
        private bool _isDrag;

        #endregion

        public UI_Wnd_DIYChoiceVehicleTypeMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_DIYChoiceVehicleTypeView;
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
            // Stops the sure button and panel tweens before the coroutines, the listener and the
            // operation shielding are torn down.
            if (_sureBtnRT != null) _sureBtnRT.DOKill();
            if (_view.OptionsPanel != null) _view.OptionsPanel.transform.DOKill();
            RemoveAllOperator();
        }

        /// <summary>
        /// Removes the show and hide coroutines if they were started, detaches the sure-button
        /// listener and sends the notification that lifts operation shielding; ConfirmSelect also
        /// calls it, so it can run twice.
        /// </summary>
        private void RemoveAllOperator()
        {
            if (_hideCor != null) _area.Coroutine.Remove(_hideCor);
            if (_coroutine != null) _area.Coroutine.Remove(_coroutine);
            _sureBtn.onClick.RemoveListener(ConfirmSelect);
            AppCore.Facade.SendNotification("appcmd_cancel_shielding_all_operation");

        }

        public override List<string> ListenNotices()
        {
            var list = new List<string>
            {
                "diyworkshopcmds_set_show_sure_btn",
                "diyworkshopcmds_choice_vehicle_ui_show"
            };
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "diyworkshopcmds_set_show_sure_btn":
                    // args[0] must be a bool; this only toggles the button's GameObject and is
                    // independent of its scale animation.
                    ShowSureBtn((bool) args[0]);
                    break;
                case "diyworkshopcmds_choice_vehicle_ui_show":
                    // Keeps the coroutine id so RemoveAllOperator can stop it. ShowUI reads
                    // _needShowVehicleList and _items, which InitUI fills only after its prefab
                    // load finishes.
                    _coroutine = _area.Coroutine.Add(_area, ShowUI());
                    break;
            }
        }

        private System.Collections.IEnumerator ShowUI()
        {
            // Resumes the panel animator that InitUI left at speed 0.
            _view.OptionsPanel_Animator.speed = 1;
            Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903021.ogg");

            var vehicleCount = _needShowVehicleList.Count;
            // With a pending unlock, the center item (placed there by InitUI) plays its animation
            // for 1.4 s before SetShowOverUnlockStatus is called; otherwise the panel only
            // animates for 0.5 s.
            if (vehicleCount > 0)
            {
                yield return Coro.Wait(0.2f);
                _items[_centerIndex].Content_Animator.enabled = true;
                Sound.Play("vehicleworld/audio/sound/diy/sfxs6903022.ogg");
                yield return Coro.Wait(1.4f);
                _items[_centerIndex].Content_Animator.enabled = false;
                _view.OptionsPanel_Animator.enabled = false;
                _items[_centerIndex].SetShowOverUnlockStatus();
                ShowSureButton();
            }
            else
            {
                yield return Coro.Wait(0.5f);
                _view.OptionsPanel_Animator.enabled = false;
                ShowSureButton();
            }
        }

        private void ShowSureButton()
        {
            // Scales the button up from the zero scale set in OnInitData; the drag and click
            // handlers are attached only in the completion callback, so input during the intro has
            // no effect.
            _sureBtnRT.DOScale(1, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                _isConfire = false;
                _sureBtn.onClick.AddListener(ConfirmSelect);
                
                // The background and every item share the same drag handlers, so a drag starting
                // anywhere moves the whole row.
                _view.Bg.OnDrag2D(AppCore.UI.uiCanvas, null, DragItem, null).OnBeginDrag(BeginDragItem).OnDragEnd(EndDragItem).SetUpdatePositionState(false);

                for (int i = 0; i < _items.Length; i++)
                {
                    _items[i].SetClickCallback(ItemOnClick);
                    _items[i].gameObject.OnDrag2D(AppCore.UI.uiCanvas, null, DragItem, null).OnBeginDrag(BeginDragItem).OnDragEnd(EndDragItem).SetUpdatePositionState(false);
                }
            });
        }

        private void BeginDragItem(DragEvent2D dragEvent)
        {
            if (_isConfire) return;
            _isDrag = true;
            // Kills a running snap or click tween so it no longer moves the items while the
            // pointer does.
            _snapTween?.Kill();
        }

        private void DragItem(DragEvent2D dragEvent)
        {
            if (_isConfire) return;
            // Only the horizontal pointer delta is used, scaled by the global UI drag scale.
            TranslateItem(dragEvent.PointerEventData.delta.x * GlobalConfigProxy.UIDragScale.x);
        }

        private void EndDragItem(DragEvent2D dragEvent)
        {
            if (_isConfire) return;
            Snap();
        }

        public override void OnInitData()
        {
            _sureBtnRT = _view.SureBtn.GetComponent<RectTransform>();
            _sureBtn = _view.SureBtn.GetComponent<Button>();
            // Zero scale keeps the sure button invisible until ShowSureButton scales it in.
            _sureBtnRT.localScale = Vector3.zero;
            _area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
        }

        public override void OnInitWidget()
        {
            InitUI();
        }

        /// <summary>
        /// The caller does not wait for this async method, so _items stays null until the item
        /// prefab has loaded.
        /// </summary>
        private async void InitUI()
        {
            var item = await LoadItem();

            _items = new DIYChoiceTypeItemWidget[_itemPositions.Length];

            // Default order of the seven types, one per slot; index 3 is the initial center.
            var typeList = new List<LoadAssetsDataProxy.VehicleType>
            {
                LoadAssetsDataProxy.VehicleType.武装车,
                LoadAssetsDataProxy.VehicleType.火车头,
                LoadAssetsDataProxy.VehicleType.工程车,
                LoadAssetsDataProxy.VehicleType.小汽车,
                LoadAssetsDataProxy.VehicleType.卡车,
                LoadAssetsDataProxy.VehicleType.面包车,
                LoadAssetsDataProxy.VehicleType.赛车,
            };

            _needShowVehicleList = new List<LoadAssetsDataProxy.VehicleType>();
            var unlockList = SaveDataProxy.GetUnlockVehicleTypes();
            var overType = SaveDataProxy.GetShowOverUnlockVehicleType();
            // Taken from Utility.GetExpect over the unlocked types and the types already shown as
            // unlocked; this class uses only its count and its last element.
            _needShowVehicleList = Utility.GetExpect(unlockList.ToArray(), overType.ToArray());

            //需要滚动到目标车辆
            if (_needShowVehicleList.Count > 0)
            {
                // The last pending type swaps places with the type in the center, so it starts
                // selected. Example: if it sits at index 6, the old center type moves to 6 and it
                // moves to 3.
                var targetType = _needShowVehicleList[_needShowVehicleList.Count - 1];
                
                var positionIndex = 0;
                for (int i = 0; i < typeList.Count; i++)
                {
                    if (typeList[i] == targetType)
                    {
                        positionIndex = i;
                    }
                }

                var value = typeList[_centerIndex];
                typeList[_centerIndex] = targetType;
                typeList[positionIndex] = value;
            }
            
            for (int i = 0; i < _items.Length; i++)
            {
                // Each clone is parented to the options panel and named with a 1-based suffix.
                var go = Object.Instantiate(item, _view.OptionsPanel.transform);
                go.name += (i + 1).ToString();
                _items[i] = AddWidget<DIYChoiceTypeItemWidget>(go.transform);
                var rect = go.GetComponent<RectTransform>();
                rect.anchoredPosition = _itemPositions[i];
                _items[i].InitType(typeList[i]);
            }

            // The initial selection is the center item, which matches a _dragSum of 0.
            _selectedVehicle = _items[_centerIndex].Type;
            // Enabling the animator at speed 0 holds the panel animation until ShowUI sets the
            // speed back to 1.
            _view.OptionsPanel_Animator.enabled = true;
            _view.OptionsPanel_Animator.SetFloat("Speed", 1);
            _view.OptionsPanel_Animator.speed = 0;

        }

        private void ShowSureBtn(bool isShow)
        {
            _view.SureBtn.gameObject.SetActive(isShow);
        }

        private async Task<GameObject> LoadItem()
        {
            var res = await _resProxy.diyResManager.LoadAsync<GameObject>("vehicleworld/prefab/diyworkshop/assembly/diychoicetypeitem.prefab",releasePolicy: XPI.Res.ReleasePolicy.Standard);
            // Null when the load returns no result object.
            return res?.Result;
        }

        /// <summary>
        /// Clamps the step so _dragSum stays within the limits, then moves every item by the same
        /// clamped amount. Example: with _dragSum at 1000 and delta 200, the step becomes 95 and
        /// _dragSum ends at 1095.
        /// </summary>
        private void TranslateItem(float delta)
        {
            if (_dragSum + delta > _maxLimted)
            {
                delta = _maxLimted - _dragSum;
            }
            else if (_dragSum + delta < _minLimted)
            {
                delta = _minLimted - _dragSum;
            }

            _dragSum += delta;

            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].TranslateItem(delta);
            }
        }
        
        private void Snap()
        {
            // Only a drag that went through BeginDragItem ends in a snap.
            if (_isDrag == false) return;
            Sound.Play("vehicleworld/audio/sound/diy/sfxs6903023.ogg", XPI.Aud.PlayPolicy.StopThis);
            // Example: _dragSum 500 gives 500 / 365 ≈ 1.37, which rounds to 1, so the target is
            // 365 and the selected item is index 3 − 1 = 2.
            var index = Mathf.RoundToInt(_dragSum / _cellInterval);
            var targetPos = index * _cellInterval;
            index = _centerIndex - index;

            // The selection is fixed now, before the tween moves the row into place.
            _selectedVehicle = _items[index].Type;
            _snapTween = DOVirtual.Float(_dragSum, targetPos, 0.3f, value =>
            {
                // TranslateItem updates _dragSum, so subtracting it each frame moves the row by
                // the change since the last update and ends exactly at targetPos.
                TranslateItem(value - _dragSum);
            }).OnComplete(() =>
            {
                _isDrag = false;
            });
        }

        private void ItemOnClick(DIYChoiceTypeItemWidget item)
        {
            // Clicks are ignored during a drag or snap and after confirmation.
            if (_isDrag) return;
            if (_isConfire) return;

            //屏蔽车选择其他UI的操作
            if (item.isUnlocked)
            {
                // Only a click on an unlocked item leads to confirmation below, so only then is
                // other UI shielded; RemoveAllOperator, called from ConfirmSelect, sends the
                // matching cancel.
                AppCore.Facade.SendNotification("appcmd_shielding_all_operation");
            }
            Sound.Play("vehicleworld/audio/sound/diy/sfxs6903023.ogg", XPI.Aud.PlayPolicy.StopThis);
            _snapTween?.Kill();
            // Turns the clicked slot into the offset that brings it to the center: item 5 gives 3
            // − 5 = −2, so the target is −730, the reverse of Snap's mapping.
            var index = Array.IndexOf(_items, item);
            _selectedVehicle = _items[index].Type;
            index = _centerIndex - index;
            var targetPos = index * _cellInterval;
            // Holds the last tweened value locally so each update moves the row by the change
            // since the previous one.
            var sumValue = _dragSum;
            _snapTween = DOVirtual.Float(_dragSum, targetPos, 0.3f, value =>
            {
                TranslateItem(value - sumValue);
                sumValue = value;
                
                //滚动的时候才确认选择
                if (item.isUnlocked)
                {
                    // This runs on the first tween update, and _isConfire makes later updates
                    // return at once, so hiding starts while the row is still scrolling.
                    ConfirmSelect();
                }
            });
        }

        /// <summary>
        /// Reached from the sure button or from a click on an unlocked item; the flag lets it run
        /// only once until ShowSureButton resets it.
        /// </summary>
        private void ConfirmSelect()
        {
            if (_isConfire) return;
            _isConfire = true;
            Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900006.ogg");
            RemoveAllOperator();
            // RemoveAllOperator has already removed any earlier hide coroutine, so only this one
            // runs.
            _hideCor = _area.Coroutine.Add(_area, HidePanel());
        }

        private System.Collections.IEnumerator HidePanel()
        {
            yield return Coro.Wait(0.2f);
            Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903026.ogg");
            // Over 0.8 s the button moves down and the options panel moves up by 1000 units;
            // SetLink ties each tween to its GameObject, so destroying that object stops the
            // tween.
            _sureBtnRT.DOLocalMoveY(-1000, 0.8f).SetLink(_sureBtnRT.gameObject).SetEase(Ease.InOutBack);
            _view.OptionsPanel.transform.DOLocalMoveY(1000, 0.8f).SetLink(_view.OptionsPanel).SetEase(Ease.InOutBack).OnComplete(() =>
            {
                // A locked selection ends here with no further notification; an unlocked type is
                // sent on after the gold bar is requested.
                if (SaveDataProxy.IsVehicleTypeUnlocked(_selectedVehicle))
                {
                    SendNotification("appcmd_show_gold_bar");
                    SendNotification("diyworkshopcmds_select_vehicle_type", _selectedVehicle);
                }
            });
        }
    }
}
